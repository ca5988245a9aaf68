/*
 * Macro action type that carries a curve-providing scene object (ICurveReferenceable) through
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

namespace GalriVo.Geometry.Curves
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RemoveCurveMacroAction : SceneObjectIdentifierMacroAction<ICurveReferenceable>, IEquatable<RemoveCurveMacroAction>
    {
        #region Fields

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier to tell this type apart among known
        /// objects.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid(0xe1b97b44, 0x67b3, 0x463a, 0x80, 0xbf, 0x37, 0x17, 0x3f, 0x6e, 0x4a, 0x58);

        #endregion

        #region Constructors

        public RemoveCurveMacroAction()
            : base()
        {
        }

        public RemoveCurveMacroAction(ICurveReferenceable inCurve)
            : base(inCurve)
        {
        }

        /// <summary>
        /// Private; it is reached only through the reader factory delegate.
        /// </summary>
        RemoveCurveMacroAction(IReader inReader)
            : base(inReader)
        {
        }

        /// <summary>
        /// Passes null infos to the two-argument copy constructor.
        /// </summary>
        public RemoveCurveMacroAction(RemoveCurveMacroAction inRemoveCurveMacroAction)
            : this(inRemoveCurveMacroAction, null)
        {
        }

        public RemoveCurveMacroAction(RemoveCurveMacroAction inRemoveCurveMacroAction, CopyingInfos inInfos)
            : base(inRemoveCurveMacroAction, inInfos)
        {
        }

        #endregion

        public override string ToString()
        {
            // Returns a fixed name with no information about the target.
            return "RemoveCurveMacroAction";
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as RemoveCurveMacroAction);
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

        #region IEquatable<RemoveCurveMacroAction> Members

        public bool Equals(RemoveCurveMacroAction other)
        {
            // The class is sealed, so Equals(object) passes null for any other type, including
            // other macro action types. Beyond that, equality is the base's.
            if(other == null)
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
                return new RemoveCurveMacroAction();
            };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Reader-based factory delegate that calls the private reader constructor.
            return delegate(IReader reader)
            {
                return new RemoveCurveMacroAction(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RemoveCurveMacroAction) };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // Clones through the copy constructor, which passes null copy infos.
            return new RemoveCurveMacroAction(this);
        }

        #endregion

        #region ICopyable Members

        public override object Copy(CopyingInfos inInfos)
        {
            return new RemoveCurveMacroAction(this, inInfos);
        }

        #endregion
    }
}
