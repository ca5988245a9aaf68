/*
 * Fills an AssembliesAssembly from a 3DXML Reference3D. The name becomes its user name and
 * visibility is copied. The selectable flag, binder and file are not used.
 */
using GalriVo.Geometry.Assemblies;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Catia3dXml.ItemMappers;

namespace GalriVo.RW.Geometry.Catia3dXml.Mappers
{
    internal class Reference3DMapper : Reference3DBaseMapper<AssembliesAssembly>
    {
        protected override void SetName(AssembliesAssembly inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetGeneralAttributesTyped(AssembliesAssembly inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable)
        {
            inItem.SetIsVisibleRaw(inVisible);
        }
    }
}
