/*
 * Fills an ItemMapperStore with the mappers needed to read geometry from STEP files, through an
 * extension method on the store. Every registration passes ExpressFormat.Step, so all of these
 * mappers are tied to the Step format. The list covers representations and their relationships,
 * placements and directions, curves, surfaces, topological items such as shells, loops, edges and
 * vertices, and presentation items such as styles, layers and invisibility. The mappers are
 * constructed inside the method, so each call registers a new set of instances.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Geometry.Step.Mappers;

namespace GalriVo.RW.Geometry.Step.Extensions
{
    /// <summary>
    /// Holds no fields, so the only effect of a call is what AddMapper does to the store passed in.
    /// </summary>
    public static class ItemMapperStoreExtensions
    {
        /// <summary>
        /// Registers one mapper for each supported STEP entity, all under the Step format the STEP reader asks for. An
        /// entity with no mapper here is not mapped while reading. Add a mapper for a new entity
        /// type in this method.
        /// </summary>
        public static void AddStepMappers(this ItemMapperStore inItemMapperStore)
        {
            // Several specific representation kinds get their own mappers, such as advanced B-rep,
            // faceted B-rep, manifold surface and the geometrically bounded ones. These sit next
            // to the general RepresentationMapper and ShapeRepresentationMapper further down.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new AdvancedBrepShapeRepresentationMapper());
            // Placements, directions, points and vectors are the basic geometry that STEP curves
            // and surfaces refer to.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new Axis1PlacementMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new Axis2Placement3DMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new BoundaryCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new BrepWithVoidsMapper());
            // The plain B-spline forms with knots are listed here. The rational B-spline curve and
            // surface have separate mappers further down.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new BSplineCurveWithKnotsMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new BSplineSurfaceWithKnotsMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new CartesianPointMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new CircleMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ClosedShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new CompositeCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new CompositeCurveOnSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new CompositeCurveSegmentMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ConicalSurfaceMapper());
            // Together with the representation relationship mappers below, this covers the
            // entities STEP uses to tie a part's shape into an assembly.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ContextDependentShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new CurveBoundedSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new CylindricalSurfaceMapper());
            // RawPCurve.ToPCurve reads its curve from a DefinitionalRepresentation. It takes the
            // first item of that representation's Rep as the curve.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new DefinitionalRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new DegenerateToroidalSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new DirectionMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new EdgeCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new EdgeLoopMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new EllipseMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new FaceBoundMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new FacetedBrepMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new FaceSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new FacetedBrepShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new GeometricallyBoundedSurfaceShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new GeometricallyBoundedWireframeShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new GeometricCurveSetMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new GeometricSetMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ItemDefinedTransformationMapper());
            // Presentation entities are mapped alongside the geometry: invisibility, overriding
            // styled items, layer assignments and styled items.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new InvisibilityMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new LineMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ManifoldSolidBrepMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ManifoldSurfaceShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new MappedItemMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new OffsetSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new OrientedClosedShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new OrientedOpenShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new OrientedEdgeMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new OpenShellMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new OuterBoundaryCurveMapper());
            // SetColorFromStyledItem asks the binder for two kinds of parent item:
            // OverRidingStyledItem here and StyledItem below. It tries the overriding kind first
            // and skips the plain styled items once an overriding one has set a colour.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new OverRidingStyledItemMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ParameterValueMapper());
            // A pcurve joins a basis surface to a curve taken from a definitional representation.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new PcurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new PlaneMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new PolylineMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new PolyLoopMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new PresentationLayerAssignmentMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ProductDefinitionShapeMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new RationalBSplineCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new RationalBSplineSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new RepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new RepresentationContextMapper());
            // Relationships with and without a transformation are both registered.
            // ConnectRepresentationsWithoutTransformation returns at once for any relationship
            // whose HaveTransformation is true.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new RepresentationRelationshipMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new RepresentationRelationshipWithTransformationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ShapeRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new SurfaceCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new RepresentationMapMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ShapeDefinitionRepresentationMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ShapeRepresentationRelationshipMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ShellBasedSurfaceModelMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new SphericalSurfaceMapper());
            // StyledItem is the fallback colour source in SetColorFromStyledItem, used only when
            // no overriding styled item supplied a colour.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new StyledItemMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new SurfaceOfLinearExtrusionMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new SurfaceOfRevolutionMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new ToroidalSurfaceMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new TrimmedCurveMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new VectorMapper());
            inItemMapperStore.AddMapper(ExpressFormat.Step, new VertexLoopMapper());
            // Vertex points close the topology chain: edges refer to vertices, and vertices refer
            // to the Cartesian points registered above.
            inItemMapperStore.AddMapper(ExpressFormat.Step, new VertexPointMapper());
        }
    }
}
