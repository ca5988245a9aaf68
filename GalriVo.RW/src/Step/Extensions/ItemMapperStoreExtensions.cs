/*
 * Registers a fixed list of item mappers with an ItemMapperStore, all under the Step format,
 * through one extension method. The method makes a single straight run of AddDefaultMapper calls
 * with no branching. Each call builds a new mapper with a parameterless constructor and hands it
 * to the store, so the store holds whatever is kept and this class keeps no state of its own. On
 * each run every listed mapper is passed to the store, unless a constructor or the store throws
 * first.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Step.Extensions
{
	/// <summary>
	/// Because the class is internal and static, only code in its own assembly can use it, and it
	/// holds nothing between calls. Its one member is called as an extension on a store instance.
	/// </summary>
	internal static class ItemMapperStoreExtensions
	{
		/// <summary>
		/// Takes the store as the extended receiver and returns nothing; its only effect is the
		/// sequence of AddDefaultMapper calls below. Calling it a second time on the same store
		/// passes a second, separate set of mapper objects for the same format, and
		/// AddDefaultMapper, not this method, decides what happens to the earlier set. If any call
		/// throws partway, the mappers already passed stay with the store and none of the later
		/// ones are added.
		/// </summary>
		public static void AddDefaultStepMappers(this ItemMapperStore inItemMapperStore)
		{
			// Every call in this method passes ExpressFormat.Step as its first argument, so all of
			// these registrations go under that one format. To add another Step mapper, append one
			// more line of the same shape with a new instance. The method itself gives the
			// position of a line in the list no meaning.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new AdvancedFaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ApplicationContextElementMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ApplicationContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ApplicationProtocolDefinitionMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new AppliedDateAndTimeAssignmentMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ApprovalMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ApprovalPersonOrganizationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ApprovalRoleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ApprovalStatusMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new AssemblyComponentUsageMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new Axis2Placement2DMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new BoundaryCurveMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new BrepWithVoidsMapper());
			// Each curve or surface type that has a variant with knots has its own mapper object.
			// Both the plain and the knotted entries must stay in the list for both to reach the
			// store.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new BSplineCurveMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new BSplineCurveWithKnotsMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new BSplineSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new BSplineSurfaceWithKnotsMapper());
			// The list is not in alphabetical order. Axis1PlacementMapper and
			// Axis2Placement3DMapper come after the B-spline entries, while Axis2Placement2DMapper
			// appears earlier. Search the whole method before adding a mapper so the same type is
			// not passed twice.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new Axis1PlacementMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new Axis2Placement3DMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CalendarDateMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CartesianPointMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CircleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ClosedShellMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ColourMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ColourRgbMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ConicalSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CompositeCurveMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CompositeCurveOnSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CompositeCurveSegmentMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ContextDependentShapeRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CoordinatedUniversalTimeOffsetMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CurveBoundedSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CurveStyleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CylindricalSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DateAndTimeMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DateAndTimeAssignmentMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DateTimeRoleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DefinitionalRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DegenerateToroidalSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DerivedUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DerivedUnitElementMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DesignContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DescriptiveRepresentationItemMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DimensionalExponentsMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DirectionMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DocumentMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DocumentTypeMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DraughtingPreDefinedColourMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new DraughtingPreDefinedCurveFontMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new EdgeCurveMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new EdgeLoopMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new EllipseMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new FaceBoundMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new FaceOuterBoundMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new FaceSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new FillAreaStyleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new FillAreaStyleColourMapper());
			// The ordering drifts again here: ItemDefinedTransformationMapper and
			// InvisibilityMapper come before the GeneralProperty entries. Do not rely on
			// alphabetical placement when scanning for an existing registration.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ItemDefinedTransformationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new InvisibilityMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GeneralPropertyMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GeneralPropertyAssociationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GeometricallyBoundedSurfaceShapeRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GeometricallyBoundedWireframeShapeRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GeometricCurveSetMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GeometricSetMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new LineMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new LocalTimeMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ManifoldSolidBrepMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ManifoldSurfaceShapeRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new MappedItemMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new MeasureRepresentationItemMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new MechanicalContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new MechanicalDesignGeometricPresentationRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new NextAssemblyUsageOccurrenceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new NameAttributeMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new NullStyleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new OffsetSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new OpenShellMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new OrganizationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new OrientedClosedShellMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new OrientedOpenShellMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new OrientedEdgeMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new OuterBoundaryCurveMapper());
			// OverRidingStyledItemMapper and StyledItemMapper further down are separate
			// registrations. This method does not link them, so removing one leaves the other in
			// place.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new OverRidingStyledItemMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ParameterValueMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PcurveMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PersonMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PersonAndOrganizationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PersonAndOrganizationRoleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PlaneMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PolylineMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PointStyleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PreDefinedCurveFontMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PreDefinedItemMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PreDefinedMarkerMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PresentationLayerAssignmentMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PresentationStyleAssignmentMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductConceptContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductCategoryMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductCategoryRelationshipMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionWithAssociatedDocumentsMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionKinematicsMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionReferenceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionRelationshipKinematicsMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionFormationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionFormationWithSpecifiedSourceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionRelationshipMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionUsageMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductDefinitionShapeMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ProductRelatedProductCategoryMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PropertyDefinitionMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PropertyDefinitionRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new RepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new RepresentationMapMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new RepresentationRelationshipMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new RepresentationRelationshipWithTransformationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SecurityClassificationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SecurityClassificationLevelMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ShapeAspectMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ShapeDefinitionRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ShapeRepresentationMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ShapeRepresentationRelationshipMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ShellBasedSurfaceModelMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new StyledItemMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceCurveMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceOfLinearExtrusionMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceOfRevolutionMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceSideStyleMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceStyleReflectanceAmbientMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceStyleRenderingMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceStyleRenderingWithPropertiesMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceStyleTransparentMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceStyleUsageMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SphericalSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SurfaceStyleFillAreaMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SweptSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ToroidalSurfaceMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new TrimmedCurveMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new UncertaintyMeasureWithUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ValueRepresentationItemMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new VectorMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new VertexPointMapper());
			// From here the list moves to unit mappers: one per named unit kind, then
			// conversion-based, context-dependent and SI units. Like every earlier line, each one
			// is a fresh instance passed under the Step format.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new NamedUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new LengthUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new MassUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new TimeUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ElectricCurrentUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ThermodynamicTemperatureUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new AmountOfSubstanceUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new LuminousIntensityUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PlaneAngleUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SolidAngleUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new RatioUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ConversionBasedUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ContextDependentUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new SiUnitMapper());
			// Measure mappers follow. Several measures appear both as a bare measure and as a
			// measure with a unit, and each form is its own mapper object. Dropping either line
			// means that form is no longer passed to the store by this method.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new AreaMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new CountMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new LengthMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new LengthMeasureWithUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new MassMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new MassMeasureWithUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new MeasureWithUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new NonNegativeLengthMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new NumericMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PlaneAngleMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PlaneAngleMeasureWithUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PositiveLengthMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new PositiveRatioMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new RatioMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new TimeMeasureMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new TimeMeasureWithUnitMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new VolumeMeasureMapper());
			// The context mappers come last. This method does not connect them to the unit mappers
			// above, and each call is independent of the others, passing nothing from one
			// registration to the next.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new RepresentationContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new ParametricRepresentationContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GeometricRepresentationContextMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GeometricRepresentationContextWithParameterMapper());
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GlobalUncertaintyAssignedContextMapper());
			// This is the final registration. After it, the method ends without checking or
			// reporting what the store accepted. Callers that need to know which mappers are
			// present must ask the store itself.
			inItemMapperStore.AddDefaultMapper(ExpressFormat.Step, new GlobalUnitAssignedContextMapper());
		}
	}
}
