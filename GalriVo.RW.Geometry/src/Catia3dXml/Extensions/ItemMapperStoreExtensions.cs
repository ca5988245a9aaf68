using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Geometry.Catia3dXml.Mappers;

namespace GalriVo.RW.Geometry.Catia3dXml.Extensions
{
    ///<summary>
    /// Provide extension to the GalriVo.RW.Catia3dXml.Catia3dXmlItemMapperStore
    ///</summary>
    public static class ItemMapperStoreExtensions
    {
        ///<summary>
        /// Extends GalriVo.RW.Catia3dXml.Catia3dXmlItemMapperStore with all geometry mappers
        ///</summary>
        ///<param name="inStore"> The store to extend</param>
        public static void AddMappers(this Catia3dXmlItemMapperStore inStore)
        {
            // Every mapper is registered only for schema V3; files with other schema versions get
            // none of these mappers.
            inStore.AddMapper(Catia3dXmlShemaVersion.V3, new Instance3DMapper());
            inStore.AddMapper(Catia3dXmlShemaVersion.V3, new InstanceRepMapper());
            inStore.AddMapper(Catia3dXmlShemaVersion.V3, new Model_3dxmlMapper());
            // The polygonal mapper produces the tessellated shapes that ReferenceRepMapper adds to
            // shape assemblies.
            inStore.AddMapper(Catia3dXmlShemaVersion.V3, new PolygonalRepMapper());
            inStore.AddMapper(Catia3dXmlShemaVersion.V3, new Reference3DMapper());
            inStore.AddMapper(Catia3dXmlShemaVersion.V3, new ReferenceRepMapper());
        }
    }
}
