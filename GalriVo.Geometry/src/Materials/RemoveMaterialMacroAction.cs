/*
 * Records the removal of a material in a macro. The class adds no state of its own beyond
 * SceneObjectIdentifierMacroAction<IMaterial>: every constructor passes straight through to the
 * base. It supplies the known-object plumbing the serializer needs (type identifier, factory
 * delegates, known types), along with cloning, copying and type-checked equality.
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

namespace GalriVo.Geometry.Materials
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RemoveMaterialMacroAction : SceneObjectIdentifierMacroAction<IMaterial>, IEquatable<RemoveMaterialMacroAction>
    {
        #region Builders

        public RemoveMaterialMacroAction()
            : base()
        { }

        public RemoveMaterialMacroAction(IMaterial inMaterial)
            : base(inMaterial)
        { }

        #endregion
        
        #region Internal Builders

        private RemoveMaterialMacroAction(IReader inReader)
            : base(inReader)
        { }

        public RemoveMaterialMacroAction(RemoveMaterialMacroAction inRemoveMaterialMacroAction)
            : this(inRemoveMaterialMacroAction, null)
        { }

        public RemoveMaterialMacroAction(RemoveMaterialMacroAction inRemoveMaterialMacroAction, CopyingInfos inInfos)
            : base(inRemoveMaterialMacroAction, inInfos)
        { }

		#endregion
		
        #region IEditable Members

        /// <summary>
        /// Returns the same fixed text for every instance, whatever material was removed.
        /// </summary>
        public override String ToString()
        {
            return "RemoveMaterialMacroAction";
        }

        #endregion
        
        #region object Members

        /// <summary>
        /// A non-RemoveMaterialMacroAction becomes null here and compares as unequal.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return this.Equals(obj as RemoveMaterialMacroAction);
        }

        /// <summary>
        /// Uses the object-identity hash, so the value depends on the instance and not on any
        /// field.
        /// </summary>
        public override Int32 GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Backs the KnownType attribute with every type registered in the known-object factory.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region Protected IEditable Members

        /// <summary>
        /// Yields exactly the base's referenced items, lazily and in the same order; this class
        /// adds none of its own.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var lEditable in base.GetReferencedItems())
            {
                yield return lEditable;
            }
        }

        #endregion

        #region IEquatable<RemoveMaterialMacroAction> Members

        /// <summary>
        /// After the null check, equality rests entirely on the base comparison.
        /// </summary>
        public bool Equals(RemoveMaterialMacroAction other)
        {
            if (other == null) return false;
            return base.Equals(other);
        }

        #endregion

        #region IKnownObject Implementation
		
        /// <summary>
        /// Static unique identifier type of the class (specific to each class)
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(0x71a5ad17, 0x5550, 0x41da, 0x8b, 0xdf, 0x40, 0xa6, 0xa6, 0x45, 0xf7, 0x3d);

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
		
        /// <summary>
        /// The parameterless delegate builds an empty action; the reader delegate reaches the
        /// private reader constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new RemoveMaterialMacroAction();
        }
		
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new RemoveMaterialMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RemoveMaterialMacroAction) };
        }

        #endregion

        /// <summary>
        /// Cloning is copying with null copying infos.
        /// </summary>
        public override Object Clone()
        {
            return new RemoveMaterialMacroAction(this);
        }

        public override Object Copy(CopyingInfos inInfos)
        {
            return new RemoveMaterialMacroAction(this, inInfos);
        }
    }
}
