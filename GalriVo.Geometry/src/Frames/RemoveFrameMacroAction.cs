/*
 * Macro action type that carries a frame-providing scene object (IFrameReferenceable) through
 * SceneObjectIdentifierMacroAction. All identification, referencing and equality logic comes from
 * that base; this sealed class adds only its own type identity. Constructors pass straight to the
 * base. The known-object members let the factory create an instance either empty or from a reader,
 * and clone and copy go through the copy constructors.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Frames
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RemoveFrameMacroAction : SceneObjectIdentifierMacroAction<IFrameReferenceable>, IEquatable<RemoveFrameMacroAction>
    {
        #region Fields

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier to tell this type apart among known
        /// objects.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid(0x446ec62b, 0x2bf3, 0x482d, 0xb5, 0xef, 0xdd, 0xb1, 0x24, 0x78, 0xec, 0x75);

        #endregion

        #region Constructors

        public RemoveFrameMacroAction()
            : base()
        {
        }

        public RemoveFrameMacroAction(IFrameReferenceable inFrame)
            : base(inFrame)
        {
        }

        /// <summary>
        /// Private; it is reached only through the reader factory delegate.
        /// </summary>
        RemoveFrameMacroAction(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Passes null infos to the two-argument copy constructor.
        /// </summary>
        public RemoveFrameMacroAction(RemoveFrameMacroAction inRemoveFrameMacroAction)
            : this(inRemoveFrameMacroAction, null)
        {
        }

        public RemoveFrameMacroAction(RemoveFrameMacroAction inRemoveFrameMacroAction, CopyingInfos inInfos)
            : base(inRemoveFrameMacroAction, inInfos)
        {
        }

        #endregion

        public override string ToString()
        {
            // Returns a fixed name with no information about the target.
            return "RemoveFrameMacroAction";
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as RemoveFrameMacroAction);
        }

        public override int GetHashCode()
        {
            // Hashes only the base, which matches Equals, since it adds nothing beyond a type
            // check.
            return base.GetHashCode();
        }

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Yields exactly the base items and adds none of its own.
            IEnumerable<IEditable> anIterator = base.GetReferencedItems();
            foreach(IEditable aEditable in anIterator)
                yield return aEditable;
        }

        [Preserve()]
        static IEnumerable<Type> GetKnownType()
        {
            // Returns every type registered with the known-object factory, for the data contract
            // serializer.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable<RemoveFrameMacroAction> Members

        public bool Equals(RemoveFrameMacroAction other)
        {
            // The class is sealed, so Equals(object) passes null for any other type, including
            // RemoveCurveMacroAction. Beyond that, equality is the base's.
            if (other == null)
                return false;

            return base.Equals(other);
        }

        #endregion

        #region IKnownObject Members

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate()
            {
                return new RemoveFrameMacroAction();
            };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Reader-based factory delegate that calls the private reader constructor.
            return delegate(IReader reader)
            {
                return new RemoveFrameMacroAction(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RemoveFrameMacroAction) };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // Clones through the copy constructor, which passes null copy infos.
            return new RemoveFrameMacroAction(this);
        }

        #endregion

        #region ICopyable Members

        public override object Copy(CopyingInfos inInfos)
        {
            return new RemoveFrameMacroAction(this, inInfos);
        }

        #endregion
    }
}
