/*
 * Adapts the untyped ReadItemFrom entry point to a typed ReadFrom hook by casting the target item
 * to TItem and the source to TItemFrom; subclasses override ReadFrom, which does nothing by
 * default.
 */
using System.IO.Compression;
using GalriVo.Core.Types;

namespace GalriVo.RW.Catia3dXml
{
    public abstract class Catia3dXmlItemFromMapper<TItem, TItemFrom> : Catia3dXmlItemMapper<TItem>
        where TItem : class, new()
        where TItemFrom : class, new()
    {
        public override void ReadItemFrom(ZipArchive inArchive, Catia3dXmlFile inFile, object inItem, ICatia3dXmlBinder inBinder, object inItemFrom, bool inOnlySyntaxData)
        {
            // A non-null object of the wrong type makes the cast throw. ReadFrom takes the source
            // before the target, the reverse of the public signature.
            ReadFrom(inArchive, inFile, inBinder, (TItemFrom)inItemFrom, (TItem)inItem, inOnlySyntaxData);
        }

        protected virtual void ReadFrom(ZipArchive inArchive, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, TItemFrom inItemFrom, TItem inItem, bool inOnlySyntaxData)
        {
        }
    }
}
