using GalriVo.RW.Express;
using GalriVo.RW.Geometry.Step.Mappers;

namespace GalriVo.RW.Geometry.Step.Extensions
{
    public static class ItemMapperStoreExtensions
    {
        /// <summary>
        /// Registers one mapper for each supported STEP entity, all under the Parameter format. An
        /// entity with no mapper here is not mapped while reading. Add a mapper for a new entity
        /// type in this method.
        /// </summary>
        public static void AddStepMappers(this ItemMapperStore inItemMapperStore)
        {
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new AdvancedBrepShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new Axis1PlacementMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new Axis2Placement3DMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new BoundaryCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new BrepWithVoidsMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new BSplineCurveWithKnotsMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new BSplineSurfaceWithKnotsMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new CartesianPointMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new CircleMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ClosedShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new CompositeCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new CompositeCurveOnSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new CompositeCurveSegmentMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ConicalSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ContextDependentShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new CurveBoundedSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new CylindricalSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new DefinitionalRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new DegenerateToroidalSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new DirectionMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new EdgeCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new EdgeLoopMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new EllipseMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new FaceBoundMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new FacetedBrepMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new FaceSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new FacetedBrepShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new GeometricallyBoundedSurfaceShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new GeometricallyBoundedWireframeShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new GeometricCurveSetMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new GeometricSetMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ItemDefinedTransformationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new InvisibilityMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new LineMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ManifoldSolidBrepMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ManifoldSurfaceShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new MappedItemMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new OffsetSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new OrientedClosedShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new OrientedOpenShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new OrientedEdgeMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new OpenShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new OuterBoundaryCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new OverRidingStyledItemMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ParameterValueMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new PcurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new PlaneMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new PolylineMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new PolyLoopMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new PresentationLayerAssignmentMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ProductDefinitionShapeMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new RationalBSplineCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new RationalBSplineSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new RepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new RepresentationContextMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new RepresentationRelationshipMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new RepresentationRelationshipWithTransformationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new SurfaceCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new RepresentationMapMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ShapeDefinitionRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ShapeRepresentationRelationshipMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ShellBasedSurfaceModelMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new SphericalSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new StyledItemMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new SurfaceOfLinearExtrusionMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new SurfaceOfRevolutionMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new ToroidalSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new TrimmedCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new VectorMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new VertexLoopMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Parameter, new VertexPointMapper());
        }
    }
}
