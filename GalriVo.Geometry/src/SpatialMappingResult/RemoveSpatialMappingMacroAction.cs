/*
 * A macro action marks the removal of a spatial mapping result. All identifying state lives in the
 * SceneObjectIdentifierMacroAction base, and this class adds no fields. It supplies what the
 * known-object and DataContract machinery need: a fixed type GUID, factory delegates for the
 * parameterless and reader constructors, and clone/copy constructors. Equality defers to the base
 * after a null check, while the hash is identity-based.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.SpatialMappingResult
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RemoveSpatialMappingMacroAction : SceneObjectIdentifierMacroAction<ISpatialMappingResult>, IEquatable<RemoveSpatialMappingMacroAction>
    {
        #region Constructor

        public RemoveSpatialMappingMacroAction()
        {
        }

        /// <summary>
        /// The target scene object is handed to the base, which holds its identity.
        /// </summary>
        public RemoveSpatialMappingMacroAction(ISpatialMappingResult inSceneObject) : base(inSceneObject)
        {
        }

        /// <summary>
        /// Private; reachable only through GetInstanciateWithReaderKnownObjectDelegate during
        /// deserialization.
        /// </summary>
        private RemoveSpatialMappingMacroAction(IReader inReader) : base(inReader)
        {
        }
        #endregion

        #region Copy from to clone and copy

        /// <summary>
        /// Clone path: copies with null copying infos.
        /// </summary>
        public RemoveSpatialMappingMacroAction(RemoveSpatialMappingMacroAction inRemoveSpatialMappingMacroAction) : this(inRemoveSpatialMappingMacroAction, null)
        { }

        public RemoveSpatialMappingMacroAction(RemoveSpatialMappingMacroAction inRemoveSpatialMappingMacroAction, CopyingInfos inInfos) : base(inRemoveSpatialMappingMacroAction, inInfos)
        {}
        #endregion

        #region base overrides and implementations

        public override string ToString()
        {
            return "RemoveSpatialMappingMacroAction";
        }

        /// <summary>
        /// Non-matching types become null, and the typed Equals then returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as RemoveSpatialMappingMacroAction);
        }

        /// <summary>
        /// Identity hash, independent of the base equality.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Adds no referenced items of its own; it only forwards the base sequence.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable referencedItem in base.GetReferencedItems())
                yield return referencedItem;
        }
        #endregion

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for this action type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AAA9492F-2923-4D80-A815-FB123F0729E0");

        /// <summary>
        /// Named by the KnownType attribute above, so DataContract serialization calls it to learn
        /// every type the application factory knows.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region Equality

        public bool Equals(RemoveSpatialMappingMacroAction other)
        {
            // Check whether the compared object is null. 
            if (ReferenceEquals(other, null))
                return false;
            // With no fields of its own, equality is entirely the base comparison.
            return base.Equals(other);
        }
        #endregion

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Builds an empty instance for the known-object factory.
            return delegate { return new RemoveSpatialMappingMacroAction(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Rebuilds an instance from a reader via the private reader constructor.
            return reader => new RemoveSpatialMappingMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(RemoveSpatialMappingMacroAction) };
        }

        public override object Clone()
        {
            return new RemoveSpatialMappingMacroAction(this);
        }

        /// <summary>
        /// Unlike Clone, this forwards the copying infos to the base copy constructor.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new RemoveSpatialMappingMacroAction(this, inInfos);
        }
    }
}
