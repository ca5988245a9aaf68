/*
 * Registers a fixed list of IFC item mappers as defaults on an ItemMapperStore, each under
 * ExpressFormat.Ifc, with one AddDefaultMapper call per mapper grouped by letter. Lookups take
 * both format and item type, as in ExpressFile.MarkReferencedItems, which asks
 * ItemMapperStore.Current for a mapper for each item it visits, so keying every mapper to Ifc lets
 * the same store hold mappers for other Express formats. The method only adds registrations and
 * returns nothing.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Ifc.Extensions
{
    /// <summary>
    /// Static class extending the IFC <see cref="ItemMapperStore"/>
    /// </summary>
    internal static class ItemMapperStoreExtensions
    {
        /// <summary>
        /// Adds the default IFC <see cref="IItemMapper"/>-instances.
        /// </summary>
        /// <param name="inItemMapperStore"></param>
        public static void AddDefaultIfcMappers(this ItemMapperStore inItemMapperStore)
        {
            //A
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcActorRoleMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcApplicationMapper());
            // Each call builds a new mapper instance, so every store this method runs on gets its
            // own mapper objects rather than shared ones.
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcAxis2Placement3DMapper());

            //C
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcCartesianPointMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcClosedShellMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcColourRgbMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcConversionBasedUnitMapper());

            //D
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcDimensionalExponentsMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcDirectionMapper());

            //F
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcFaceBoundMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcFaceMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcFaceOuterBoundMapper());
            // MarkReferencedItems also asks for a mapper for each referenced item it reaches, so
            // the item types reached through shell, face, bound and loop references depend on
            // registrations in this list.
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcFacetedBrepMapper());

            //G
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcGeometricRepresentationContextMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcGeometricRepresentationSubContextMapper());

            //M
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcManifoldSolidBrepMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcMeasureWithUnitMapper());

            //N
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcNamedUnitMapper());

            //O
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcOrganizationMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcOwnerHistoryMapper());

            //P
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcPersonMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcPersonAndOrganizationMapper());
            // Measure types such as plane angle and ratio are registered through the same call as
            // the entity mappers, so they are also looked up by their item type.
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcPlaneAngleMeasureMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcPolyLoopMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcPostalAddressMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcPresentationStyleAssignmentMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcProjectMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcProjectLibraryMapper());

            //R
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcRatioMeasureMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcRepresentationContextMapper());

            //S
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcSIUnitMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcShapeModelMapper());
            // An item type whose mapper is absent from this list gets no Ifc default from this
            // method, so a new IFC type needs its own line here.
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcShapeRepresentationMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcStyledItemMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcSurfaceStyleMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcSurfaceStyleRenderingMapper());
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcSurfaceStyleShadingMapper());

            //T
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcTopologyRepresentationMapper());

            //U
            inItemMapperStore.AddDefaultMapper(ExpressFormat.Ifc, new IfcUnitAssignmentMapper());
        }
    }
}
