/*
 * Maps a deserialized ReferenceRepType onto TItem. After the base read it sets the name and finds
 * the zip entry named by associatedFile; if that entry exists, it streams the shape file with an
 * XmlTextReader. Each Rep element typed PolygonalRepType is read by the mapper registered for that
 * syntax. Each result is added to the file's solids and to the item through AddShape.
 */
namespace GalriVo.RW.Catia3dXml.ItemMappers
{
    using System.IO.Compression;
    using System.Xml;
    using GalriVo.RW.Catia3dXml.v42;

    public abstract class ReferenceRepBaseMapper<TItem, TShape> : Catia3dXmlItemFromMapper<TItem, ReferenceRepType>
        where TItem : class, new()
        where TShape : class
    {
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract void AddShape(TItem inItem, TShape inShape);

        public override string GetSyntax()
        {
            return "ReferenceRepType";
        }

        protected override void ReadFrom(ZipArchive inArchive, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, ReferenceRepType inItemFrom, TItem inItem, bool inOnlySyntaxData)
        {
            base.ReadFrom(inArchive, inFile, inBinder, inItemFrom, inItem, inOnlySyntaxData);

            SetName(inItem, inItemFrom.name);

            ZipArchiveEntry zipArchiveEntry = SearchEntry(inArchive, inItemFrom.associatedFile);
            // A missing entry leaves the item with a name and no shapes.
            if (zipArchiveEntry != null)
            {
                LoadShapeFile(zipArchiveEntry, inFile, inBinder, inItem, inItemFrom.associatedFile);
            }
        }

        ZipArchiveEntry SearchEntry(ZipArchive inArchive, string inName)
        {
            // Only the text after the last colon names the entry: "a:b:c" looks up "c", and a name
            // without colons is used whole.
            string[] partitions = inName.Split(':');
            string localName = partitions[partitions.Length - 1];
            return inArchive.GetEntry(localName);
        }

        void LoadShapeFile(ZipArchiveEntry inZipArchiveEntry, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, TItem inItem, string inName)
        {
            using (var stream = inZipArchiveEntry.Open())
            {
                XmlTextReader reader = new XmlTextReader(stream);
                // With no resolver, external DTDs and entities are not fetched.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    // The polygonal mapper reads on from this reader up to the closing Rep, and
                    // this loop then resumes after it, so several Rep elements in one file each
                    // become a shape.
                    if (reader.IsStartElement("XMLRepresentation") == false && reader.IsStartElement("Root") == false)
                    {
                        if (reader.IsStartElement("Rep"))
                        {
                            var value = reader.GetAttribute("xsi:type");
                            if (value == "PolygonalRepType")
                            {
                                ICatia3dXmlItemMapper mapper = Catia3dXmlItemMapperStore.Current.GetItemMapperFromSyntax(inBinder.Version, "PolygonalRepType");
                                if (mapper != null)
                                {
                                    object item = mapper.InstanciateAndReadItem("PolygonalRepType", inBinder, reader);
                                    if (item != null)
                                    {
                                        inFile.Solids.Add(item);
                                        // When the shape is not a TShape the cast gives null, and
                                        // the item has already been added to the solids.
                                        AddShape(inItem, item as TShape);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
