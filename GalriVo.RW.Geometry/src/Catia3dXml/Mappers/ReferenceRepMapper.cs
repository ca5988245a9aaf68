/*
 * Maps a 3DXML ReferenceRep to a ShapesAssembly. It sets the user name, adds each shape it is
 * given, and copies visibility. The selectable flag, binder and file are not used.
 */
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Catia3dXml.ItemMappers;

namespace GalriVo.RW.Geometry.Catia3dXml.Mappers
{
    internal class ReferenceRepMapper : ReferenceRepBaseMapper<ShapesAssembly, IShape>
    {
        protected override void SetName(ShapesAssembly inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void AddShape(ShapesAssembly inItem, IShape inShape)
        {
            inItem.AddShapeRaw(inShape);
        }

        protected override void SetGeneralAttributesTyped(ShapesAssembly inItem, ICatia3dXmlBinder inBinder, Catia3dXmlFile inFile, bool inVisible, bool inSelectable)
        {
            inItem.SetIsVisibleRaw(inVisible);
        }
    }
}
