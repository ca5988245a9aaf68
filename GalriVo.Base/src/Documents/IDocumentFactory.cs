/*
 * Factory that lists the available documents and returns one by runtime type or by generic type
 * parameter.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Properties;
using GalriVo.Core.Types;

namespace GalriVo.Base.Documents {
	public interface IDocumentFactory : IInstancesFactory<IDocument>, IFactory {
		List<IDocument> GetAllDocuments();
		IDocument GetDocument(Type inType);
		TDocument GetDocument<TDocument>() where TDocument : IDocument;
	}
}
