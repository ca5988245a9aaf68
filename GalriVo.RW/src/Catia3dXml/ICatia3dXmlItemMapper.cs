/*
 * Declares the two contracts the 3DXML reader is built on. The binder exposes the schema version,
 * reader options and an optional progress sink, and it records items under numeric ids or takes
 * binding actions keyed by id. An item mapper answers to one syntax string. It creates items and
 * reads them either from an XML text reader or from an already deserialized object inside a zip
 * archive, then applies units, post-read steps and visibility attributes.
 */
namespace GalriVo.RW.Catia3dXml
{
	using System;
	using System.Collections.Generic;
	using System.IO.Compression;
	using System.Xml;
	using GalriVo.Core.Types;

	public interface ICatia3dXmlBinder
	{
		Catia3dXmlShemaVersion Version { get; }
		Catia3dXmlFileReaderOptions ReaderOptions { get; }
		IProgress<ProgressValue> Progress { get; }

		void AddItem(uint inId, object inItem);
		void BindItem(uint inId, Action<ICatia3dXmlBinder, object> inBindAction);
	}

	public interface ICatia3dXmlItemMapper
	{
		Type GetItemType();
		string GetSyntax();
		IEnumerable<object> GetReferencedItems(object inItem);
		object InstanciateItem(string inSyntax);
		void ReadItem(object inItem, string inSyntax, ICatia3dXmlBinder inBinder, XmlTextReader inReader, bool inOnlySyntaxData);
		void ApplyUnits(int inId, object inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile);
		void AfterReadingFile(int inId, object inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile);
		/// <summary>
		/// ReferenceRepBaseMapper calls this with a reader positioned on a Rep start element, and
		/// Model_3dxmlBaseMapper uses the From variant for each entity.
		/// </summary>
		object InstanciateAndReadItem(string inSyntax, ICatia3dXmlBinder inBinder, XmlTextReader inReader);
		void ReadItemFrom(ZipArchive inArchive, Catia3dXmlFile inFile, object inItem, ICatia3dXmlBinder inBinder, object inItemFrom, bool inOnlySyntaxData);
		object InstanciateAndReadItemFrom(ZipArchive inArchive, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, object inItemFrom);
		void SetGeneralAttributes(object inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable);
	}
}
