/*
 * Macro action for removing a plane. It holds no state of its own, so the target identifier, along
 * with its copying, equality and serialization, all come from the generic identifier-based base
 * class. The class adds its own type identifier and instantiate delegates so that the known-object
 * factory can recreate it, plus a fixed ToString.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Planes
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RemovePlaneMacroAction : SceneObjectIdentifierMacroAction<IPlaneReferenceable>, IEquatable<RemovePlaneMacroAction>
    {
        private static readonly Guid TypeIdentifier = new Guid("9799920F-65E2-4F53-B5D1-854E3475B53A");

        public RemovePlaneMacroAction() : base()
        {
        }

        public RemovePlaneMacroAction(IPlaneReferenceable inPlane) : base(inPlane)
        {
        }

        /// <summary>
        /// Private, yet still reachable for deserialization through the reader delegate returned by
        /// GetInstanciateWithReaderKnownObjectDelegate.
        /// </summary>
        private RemovePlaneMacroAction(IReader inReader) : base(inReader)
        {
        }

        public RemovePlaneMacroAction(RemovePlaneMacroAction inRemovePlaneMacroAction) : this(inRemovePlaneMacroAction, null)
        {
        }

        public RemovePlaneMacroAction(RemovePlaneMacroAction inRemovePlaneMacroAction, CopyingInfos inInfos) : base(inRemovePlaneMacroAction, inInfos)
        {
        }

        public override string ToString()
        {
            return "RemovePlaneMacroAction";
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RemovePlaneMacroAction);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Yields the base items unchanged; no references of its own are added.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable editable in base.GetReferencedItems()) yield return editable;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// With no fields of its own, equality is entirely the base comparison once null is ruled
        /// out.
        /// </summary>
        public bool Equals(RemovePlaneMacroAction other)
        {
            if (other == null) return false;
            return base.Equals(other);
        }


        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new RemovePlaneMacroAction();
        }

        /// <summary>
        /// The lambda can call the private reader constructor because it is declared inside the
        /// class.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new RemovePlaneMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(RemovePlaneMacroAction) };
        }

        public override object Clone()
        {
            return new RemovePlaneMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new RemovePlaneMacroAction(this, inInfos);
        }
    }
}
