using System.IO.Compression;

namespace GalriVo.RW.Catia3dXml
{
    public abstract partial class Catia3dXmlItemMapper<TItem>
    {
        /// <summary>
        /// Reads inItem from an already deserialized schema object (inItemFrom). Does nothing by
        /// default; Catia3dXmlItemFromMapper casts both objects and calls its ReadFrom.
        /// </summary>
        public virtual void ReadItemFrom(ZipArchive inArchive, Catia3dXmlFile inFile, object inItem, ICatia3dXmlBinder inBinder, object inItemFrom, bool inOnlySyntaxData)
        {
        }
    }
}
