/*
 * Marks the loading of a scene document as a serializable macro action. It adds no fields of its
 * own: every constructor passes straight through to LoadDocumentMacroAction<ISceneDocument>, and
 * reading and writing are left to that base. What this type supplies is its own identifier, its
 * factory delegates, its known-type list, and Clone and Copy methods that keep the concrete type.
 */
using GalriVo.Geometry.Documents;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Macros
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class LoadSceneDocumentMacroAction : LoadDocumentMacroAction<ISceneDocument>, IEquatable<LoadSceneDocumentMacroAction>
    {
        #region Fields
        /// <summary>
        /// Fixed identifier that GetTypeIdentifier reports, which is what separates this action
        /// from other load actions built on the same base.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7876BE2C-CC9B-41D9-B649-6E39B94588BA");
        #endregion

        #region Constructors
        public LoadSceneDocumentMacroAction() : base()
        {
        }
        public LoadSceneDocumentMacroAction(ISceneDocument inDocument) : base(inDocument)
        {
        }
        public LoadSceneDocumentMacroAction(LoadSceneDocumentMacroAction inLoadSceneDocumentMacroAction) : this(inLoadSceneDocumentMacroAction, null)
        {
        }
        public LoadSceneDocumentMacroAction(LoadSceneDocumentMacroAction inLoadSceneDocumentMacroAction, CopyingInfos inInfos) : base(inLoadSceneDocumentMacroAction, inInfos)
        {
        }
        /// <summary>
        /// Private, so it is reached only through the reader delegate below; all fields are read by
        /// the base.
        /// </summary>
        private LoadSceneDocumentMacroAction(IReader inReader) : base(inReader)
        {
        }
        #endregion

        #region Public methods
        public override bool Equals(object obj)
        {
            // Any object that is not this type, and null, becomes null through "as" and compares
            // false.
            return Equals(obj as LoadSceneDocumentMacroAction);
        }
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Found by name through the KnownType attribute; it returns every type in the
        /// application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region Implementation of IEquatable    <LoadSceneDocumentMacroAction>
        /// <summary>
        /// The type has no state of its own, so after the null check the whole result comes from
        /// the base comparison.
        /// </summary>
        public bool Equals(LoadSceneDocumentMacroAction other)
        {
            if (other is null) return false;

            return base.Equals(other);
        }
        #endregion

        #region Implementation of IKnownObject
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new LoadSceneDocumentMacroAction(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => { return new LoadSceneDocumentMacroAction(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(LoadSceneDocumentMacroAction) };
        }
        #endregion

        #region Implementation of ICloneable
        public override object Clone()
        {
            // Clone goes through the copy constructor with a null CopyingInfos, so the result is
            // again a LoadSceneDocumentMacroAction.
            return new LoadSceneDocumentMacroAction(this);
        }
        #endregion

        #region Implementation of ICopyable
        public override object Copy(CopyingInfos inInfos)
        {
            return new LoadSceneDocumentMacroAction(this, inInfos);
        }
        #endregion
    }
}
