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
            // Registers one mapper per IFC entity type for the Ifc format the IFC reader asks for;
            // an entity whose mapper is not added here is not converted into geometry.
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcAxis2Placement3DMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcCartesianPointMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcClosedShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcConnectedFaceSetMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcColourRgbMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcDirectionMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcFaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcFaceBasedSurfaceModelMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcFaceBoundMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcGeometricRepresentationContextMapper());
            // The sub-context mapper is added alongside the parent context mapper so both kinds of
            // representation context are mapped.
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcGeometricRepresentationSubContextMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcManifoldSolidBrepMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcPolyLoopMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcProjectMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcShapeRepresentationMapper());
            // The styled item and the two surface style mappers below supply the data that
            // SetColorFromStyledItem reads to colour faces.
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcStyledItemMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcSurfaceStyleRenderingMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Ifc, new IfcSurfaceStyleShadingMapper());
        }
    }
}
