using GalriVo.RW.Express;
using GalriVo.RW.Geometry.Ifc.Mappers;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Geometry.Ifc.Extensions
{
    ///<summary>
    /// Provide extension to the GalriVo.RW.Express.ItemMapperStore
    ///</summary>
    public static class ItemMapperStoreExtensions
    {
        ///<summary>
        /// Extends GalriVo.RW.Express.ItemMapperStore with all IFC mapper from GalriVo.RW.Ifc.Items
        ///</summary>
        ///<param name="inItemMapperStore"> The store to extend</param>
        public static void AddIfcMappers(this ItemMapperStore inItemMapperStore)
        {
            // Registers one mapper per IFC entity type for the Part21 (STEP physical file) format;
            // an entity whose mapper is not added here is not converted into geometry.
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcAxis2Placement3DMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcCartesianPointMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcClosedShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcConnectedFaceSetMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcColourRgbMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcDirectionMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcFaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcFaceBasedSurfaceModelMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcFaceBoundMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcGeometricRepresentationContextMapper());
            // The sub-context mapper is added alongside the parent context mapper so both kinds of
            // representation context are mapped.
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcGeometricRepresentationSubContextMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcManifoldSolidBrepMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcPolyLoopMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcProjectMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcShapeRepresentationMapper());
            // The styled item and the two surface style mappers below supply the data that
            // SetColorFromStyledItem reads to colour faces.
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcStyledItemMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcSurfaceStyleRenderingMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Part21, new IfcSurfaceStyleShadingMapper());
        }
    }
}
