/*
 * Builds the top ImportedFileAssembly of a 3DXML model. The header title becomes its user name,
 * each non-null root entity is added as a child assembly, and visibility is copied.
 */
using GalriVo.Geometry.Assemblies;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Catia3dXml.ItemMappers;

namespace GalriVo.RW.Geometry.Catia3dXml.Mappers
{
    internal sealed class Model_3dxmlMapper : Model_3dxmlBaseMapper<ImportedFileAssembly, IAssembly>
    {
        protected override void SetTitle(ImportedFileAssembly inItem, string inTitle)
        {
            inItem.SetUserNameRaw(inTitle);
        }

        protected override void AddRoot(ImportedFileAssembly inItem, IAssembly inEntity)
        {
            // A null root is skipped instead of being added as a child.
            if (inEntity != null)
                inItem.AddAssemblyRaw(inEntity);
        }

        protected override void SetGeneralAttributesTyped(ImportedFileAssembly inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable)
        {
            inItem.SetIsVisibleRaw(inVisible);
        }
    }
}
