/*
 * Defines a macro action that records which document to load. It keeps that document as a
 * reference and writes it to storage by reference rather than inline. The reader constructor and
 * ReadRaw both restore the reference through a callback. GetReferencedItems and
 * GetByReferenceItems expose the document to the base class's reference handling.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Macros
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class LoadDocumentMacroAction<TDocument> : MacroAction, IEquatable<LoadDocumentMacroAction<TDocument>>
        where TDocument : class, IDocument
    {
        #region Fields and Properties

        private TDocument documentToLoad;

        public TDocument DocumentToLoad
        {
            get => documentToLoad;
            set
            {
                // TDocument is only constrained to class, so == here compares references, not
                // document contents.
                if (documentToLoad == value)
                    return;
                documentToLoad = value;
            }
        }

        /// <summary>
        /// Always true for this type, whatever document is set, including null.
        /// </summary>
        public override bool ContainsFile => true;

        #endregion

        #region Constructors

        protected LoadDocumentMacroAction() : base() { }

        protected LoadDocumentMacroAction(TDocument inDocument) : base()
        {
            documentToLoad = inDocument;
        }

        protected LoadDocumentMacroAction(IReader inReader) : base(inReader)
        {
            // The document is assigned through the callback rather than returned, so the field is
            // set when the reader resolves the reference.
            inReader.ReadByReference<TDocument>(nameof(DocumentToLoad), this, r => documentToLoad = r, PropertyModifications.Document);
        }

        protected LoadDocumentMacroAction(LoadDocumentMacroAction<TDocument> inSceneObjectMacroAction ) : this(inSceneObjectMacroAction, null)
        {
        }

        /// <summary>
        /// The copy points to the same document instance; inInfos is passed only to the base
        /// constructor.
        /// </summary>
        protected LoadDocumentMacroAction(LoadDocumentMacroAction<TDocument> inLoadDocumentMacroAction, CopyingInfos inInfos) : base(inLoadDocumentMacroAction, inInfos)
        {
            documentToLoad = inLoadDocumentMacroAction.documentToLoad;
        }
        #endregion

        #region Equality

        public override bool Equals(object obj)
        {
            return Equals(obj as LoadDocumentMacroAction<TDocument>);
        }

        /// <summary>
        /// Uses object identity, so the hash stays the same when DocumentToLoad changes.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion

        #region Methods

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable t in base.GetReferencedItems())
                yield return t;

            // The document is listed after the base items and is left out when null.
            if (documentToLoad != null)
                yield return documentToLoad;
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference t in base.GetByReferenceItems())
                yield return t;
            // Uses the same name and modification flag as the ReadByReference calls, so written
            // and read entries match.
            if (documentToLoad != null)
                yield return new ByReference(documentToLoad, nameof(DocumentToLoad), PropertyModifications.Document);
        }

        public bool Equals(LoadDocumentMacroAction<TDocument> other)
        {
            if (other == null)
                return false;

            // Only the document reference is compared; base class state plays no part in Equals.
            if (documentToLoad != other.documentToLoad)
                return false;

            return true;
        }

        public override bool IsSimilar(object inOther)
        {
            LoadDocumentMacroAction<TDocument> other = inOther as LoadDocumentMacroAction<TDocument>;

            if (other == null)
                return false;

            // Looser than Equals: the two documents need only be similar, and then the base must
            // also judge the actions similar.
            if (!Editable.AreSimilar(documentToLoad, other.documentToLoad))
                return false;

            return base.IsSimilar(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            // The name key must match the one passed to ReadByReference, or the reference is not
            // restored on read.
            size += inWriter.WriteByReference(nameof(DocumentToLoad), documentToLoad);
            return size;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReference<TDocument>(nameof(DocumentToLoad), this, r => documentToLoad = r, PropertyModifications.Document);
        }

        #endregion
    }
}
