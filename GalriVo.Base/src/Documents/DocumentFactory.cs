/*
 * Exposes document instances through the document factory interface by forwarding each call to a
 * member inherited from the instance factory base (ItemList, Get, Get<T>), adding no lookup or
 * caching logic of its own.
 */
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Documents
{
    ///////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Class DocumentFactory.
    /// Implements the <see cref="GalriVo.Base.Types.InstancesFactory{GalriVo.Base.Documents.IDocument}" />
    /// Implements the <see cref="GalriVo.Base.Documents.IDocumentFactory" />
    /// </summary>
    /// <seealso cref="GalriVo.Base.Types.InstancesFactory{GalriVo.Base.Documents.IDocument}" />
    /// <seealso cref="GalriVo.Base.Documents.IDocumentFactory" />
    ///////////////////////////////////////////////////////////////////////////
    public class DocumentFactory : InstancesFactory<IDocument>, IDocumentFactory
    {
        public DocumentFactory()
            : base()
        {
        }

        #region Public methods

        public virtual List<IDocument> GetAllDocuments()
        {
            return this.ItemList;
        }

        /// <summary>
        /// Lookup by runtime Type, for callers that only know the document type at run time; the
        /// generic overload below serves callers that know it at compile time.
        /// </summary>
        public virtual IDocument GetDocument(Type inType)
        {
            return Get(inType);
        }

        public virtual TDocument GetDocument<TDocument>() where TDocument : IDocument
        {
            return Get<TDocument>();
        }

        #endregion // Public methods
    } // End of class DocumentFactory
}
