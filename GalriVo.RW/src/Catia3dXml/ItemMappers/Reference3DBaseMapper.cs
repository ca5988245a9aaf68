/*
 * Maps a deserialized Reference3DType onto TItem: after the base read, only its name is copied
 * through SetName. The syntax matches the class name that Model_3dxmlBaseMapper uses for lookup.
 */
namespace GalriVo.RW.Catia3dXml.ItemMappers
{
    using System.IO.Compression;
    using GalriVo.RW.Catia3dXml.v42;

    public abstract class Reference3DBaseMapper<TItem> : Catia3dXmlItemFromMapper<TItem, Reference3DType>
        where TItem : class, new()
    {
        protected abstract void SetName(TItem inItem, string inName);

        public override string GetSyntax()
        {
            return "Reference3DType";
        }

        protected override void ReadFrom(ZipArchive inArchive, Catia3dXmlFile inFile, ICatia3dXmlBinder inBinder, Reference3DType inItemFrom, TItem inItem, bool inOnlySyntaxData)
        {
            base.ReadFrom(inArchive, inFile, inBinder, inItemFrom, inItem, inOnlySyntaxData);

            SetName(inItem, inItemFrom.name);
        }
    }
}
