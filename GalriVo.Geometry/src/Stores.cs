/*
 * Registers this module's types with the shared application context: commands, scene and geometry
 * object types, document readers and option types are appended one by one to the collection
 * exposed by ApplicationContext.Current.AllTypes. Add is the single entry point that runs the five
 * registration steps in a fixed sequence, but each step is public and can also be called on its
 * own. Every type is named explicitly with typeof, so a type that is not written into one of these
 * lists is not added by this class. The last step differs from the others: it hands a solver
 * factory instance to SolverFactoryStore instead of adding a type. None of the methods keeps state
 * of its own; all of them write into collections owned elsewhere.
 */
using GalriVo.Base.Context;
using GalriVo.Geometry.Algos;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Animations.Clips;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Anchors;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.Clouds;
using GalriVo.Geometry.Commands;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Configurations.States;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Edges;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Frames;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Kinematics.Joints;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Mechanisms.Solvers;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Meshes.Browsers;
using GalriVo.Geometry.Options;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Surfaces;
using GalriVo.Geometry.Textures;
using GalriVo.Geometry.Vertexes;

namespace GalriVo.Geometry
{

    /// <summary>
    /// Stores helpper: add all known objects to the application context.
    /// </summary>
    public static class Stores
    {
        /// <summary>
        /// Add all this module datas to the application context.
        /// </summary>
        public static void Add()
        {
            // The five steps run in the order written, so commands are appended before the other
            // types and the solver factory is handed over last. If any step throws, the steps
            // after it do not run and the context is left with only part of this module's entries.
            // Nothing here records that Add already ran, so calling it twice repeats every Add
            // call, and duplicates are only avoided if the AllTypes collection itself rejects
            // them.
            AddCommands();
            AddKnownObjects();
            AddFileReaders();
            AddOptions();
            AddSolvers();
        }

        /// <summary>
        /// Add all the <see cref="Command"/> class.
        /// </summary>
        public static void AddCommands()
        {
            // AllTypes is read fresh from ApplicationContext.Current in each method rather than
            // once in Add, which is what lets each step be called alone. The context must already
            // be set up before any of these methods runs, because Current is dereferenced with no
            // check and a null Current would throw here.
            var rge_types = ApplicationContext.Current.AllTypes;
            // The thirty command types that follow are added with no condition. Each typeof is
            // checked at compile time, so a removed or renamed type breaks the build rather than
            // failing at run time.
            rge_types.Add(typeof(EditWorldAnchorCommand));
            rge_types.Add(typeof(CleanCurrentSceneDocumentCommand));
            rge_types.Add(typeof(EditTransparencyCommand));
            rge_types.Add(typeof(EditLightCommand));
            rge_types.Add(typeof(EditLogoCommand));
            rge_types.Add(typeof(RemoveLogoCommand));
            rge_types.Add(typeof(EditPOICommand));
            rge_types.Add(typeof(RemovePOICommand));
            rge_types.Add(typeof(SetRenderingModeDocumentCommand));
            rge_types.Add(typeof(SetVisibilityModeDocumentCommand));
            rge_types.Add(typeof(ShowHideSceneObjectsCommand));
            rge_types.Add(typeof(ShowHideSceneObjectsDialogCommand));
            rge_types.Add(typeof(CopyAndEditMaterialCommand));
            rge_types.Add(typeof(CopyMaterialCommand));
            rge_types.Add(typeof(EditMaterialCommand));
            rge_types.Add(typeof(RemoveMaterialCommand));
            rge_types.Add(typeof(ReplaceMaterialCommand));
            rge_types.Add(typeof(EditReflectionProbeCommand));
            rge_types.Add(typeof(UpdateReflectionProbeCommand));
            rge_types.Add(typeof(DecreaseAnimationSpeedCommand));
            rge_types.Add(typeof(IncreaseAnimationSpeedCommand));
            rge_types.Add(typeof(AddConfigurationCommand));
            rge_types.Add(typeof(ApplyConfigurationCommand));
            rge_types.Add(typeof(EditConfigurationCommand));
            rge_types.Add(typeof(RemoveConfigurationCommand));
            rge_types.Add(typeof(CustomSelectionCommand));
            rge_types.Add(typeof(EditSceneObjectPropertiesCommand));
            rge_types.Add(typeof(AddLayerCommand));
            rge_types.Add(typeof(EditLayerCommand));
            rge_types.Add(typeof(RemoveLayerCommand));
        }

        /// <summary>
        /// Add this module known objects.
        /// </summary>
        public static void AddKnownObjects()
        {
            // The same collection as in AddCommands, fetched again, so this method does not depend
            // on AddCommands having run first.
            var rge_types = ApplicationContext.Current.AllTypes;
            // The list below mixes abstract-looking base names such as Curve, Shape or Material
            // with their more specific variants, and each one is written out on its own line.
            // Nothing in this method derives subtypes from a base type, so a new variant needs its
            // own line here to be added by this class.
            rge_types.Add(typeof(PartitionVertex));
            rge_types.Add(typeof(PartitionVertexes));
            rge_types.Add(typeof(WorldAnchor));
            rge_types.Add(typeof(ModifyWorldAnchorMacroAction));
            rge_types.Add(typeof(AssembliesAssembly));
            rge_types.Add(typeof(AssemblyOccurrence));
            rge_types.Add(typeof(AssemblyReference));
            rge_types.Add(typeof(ImportedFileAssembly));
            rge_types.Add(typeof(ShapesAssembly));
            rge_types.Add(typeof(ArEnvironment));
            rge_types.Add(typeof(ArMesh));
            rge_types.Add(typeof(ArMeshes));
            rge_types.Add(typeof(ArPlane));
            rge_types.Add(typeof(ArPlanes));
            rge_types.Add(typeof(PointInCloudIdentifier));
            rge_types.Add(typeof(PointInCloudReference));
            rge_types.Add(typeof(PointsCloud));
            // The entries from BasicLineCurve to TrimmedCurve form one run, with
            // RemoveCurveMacroAction placed among them rather than in the later block of macro
            // actions. Entries are appended in the order written, so moving a line changes only
            // its position within AllTypes.
            rge_types.Add(typeof(BasicLineCurve));
            rge_types.Add(typeof(BoundaryCurve));
            rge_types.Add(typeof(BSpline));
            rge_types.Add(typeof(BSplineCurve));
            rge_types.Add(typeof(ByPointAndVectorLineCurve));
            rge_types.Add(typeof(ByTwoPointsLineCurve));
            rge_types.Add(typeof(CircleCurve));
            rge_types.Add(typeof(CurveReference));
            rge_types.Add(typeof(CompositeCurve));
            rge_types.Add(typeof(CompositeCurveOnSurface));
            rge_types.Add(typeof(CompositeCurveSegment));
            rge_types.Add(typeof(Curve));
            rge_types.Add(typeof(CurveParameterValue));
            rge_types.Add(typeof(EllipseCurve));
            rge_types.Add(typeof(LineCurve));
            rge_types.Add(typeof(PCurve));
            rge_types.Add(typeof(PointRefPolylineCurve));
            rge_types.Add(typeof(PolylineConstructionCurve));
            rge_types.Add(typeof(PolylineCurve));
            rge_types.Add(typeof(PolylineCurve2D));
            rge_types.Add(typeof(RemoveCurveMacroAction));
            rge_types.Add(typeof(SurfaceCurve));
            rge_types.Add(typeof(TrigonometricCurve));
            rge_types.Add(typeof(TrimmedCurve));
            // Configuration, its reference and identifier come first, followed by the joint,
            // frame, material and visibility state types, each paired where shown with a matching
            // List type that is added separately.
            rge_types.Add(typeof(Configuration));
            rge_types.Add(typeof(ConfigurationReference));
            rge_types.Add(typeof(ConfigurationIdentifier));
            rge_types.Add(typeof(AngleRevoluteJointState));
            rge_types.Add(typeof(DefaultPrismaticJointState));
            rge_types.Add(typeof(DefaultRevoluteJointState));
            rge_types.Add(typeof(DistancePrismaticJointState));
            rge_types.Add(typeof(FrameRefPositionableSceneObjectState));
            rge_types.Add(typeof(FrameRefPositionableSceneObjectStateList));
            rge_types.Add(typeof(JointStateList));
            rge_types.Add(typeof(MaterialShapeState));
            rge_types.Add(typeof(MaterialShapeSetState));
            rge_types.Add(typeof(MaterialShapeSetStateList));
            rge_types.Add(typeof(VisibilitySceneObjectState));
            rge_types.Add(typeof(VisibilitySceneObjectStateList));
            // Constraint is added together with each of the eight named constraint variants; the
            // matching macro actions for several of them appear further down instead of beside
            // them.
            rge_types.Add(typeof(Constraint));
            rge_types.Add(typeof(AxisOnAxisConstraint));
            rge_types.Add(typeof(AxisOnPlaneConstraint));
            rge_types.Add(typeof(DirectionOnDirectionConstraint));
            rge_types.Add(typeof(FrameOnFrameConstraint));
            rge_types.Add(typeof(PlaneOnPlaneConstraint));
            rge_types.Add(typeof(PointOnAxisConstraint));
            rge_types.Add(typeof(PointOnPlaneConstraint));
            rge_types.Add(typeof(PointOnPointConstraint));
            rge_types.Add(typeof(Layer));
            rge_types.Add(typeof(LayerReference));
            // The run from AssetMaterialMacroAction to DocumentPropertiesMacroAction gathers macro
            // actions for assemblies, constraints, frames, visibility and documents.
            // AxisOnPointConstraintMacroAction and FixedConstraintMacroAction have no constraint
            // type of the same stem in the constraint run above, so each is added on its own.
            rge_types.Add(typeof(AssetMaterialMacroAction));
            rge_types.Add(typeof(AddAssemblyMacroAction));
            rge_types.Add(typeof(ChangeFaceColorMacroAction));
            rge_types.Add(typeof(ChangePositionableSceneObjectFrameMacroAction));
            rge_types.Add(typeof(EditTransparencyMacroAction));
            rge_types.Add(typeof(DuplicateAssemblyMacroAction));
            rge_types.Add(typeof(RemoveAssemblyMacroAction));
            rge_types.Add(typeof(ConstraintDistanceMacroAction));
            rge_types.Add(typeof(FrameOnFrameConstraintMacroAction));
            rge_types.Add(typeof(ReverseConstraintMacroAction));
            rge_types.Add(typeof(PlaneOnPlaneConstraintMacroAction));
            rge_types.Add(typeof(PointOnAxisConstraintMacroAction));
            rge_types.Add(typeof(FixedConstraintMacroAction));
            rge_types.Add(typeof(AxisOnPlaneConstraintMacroAction));
            rge_types.Add(typeof(AxisOnPointConstraintMacroAction));
            rge_types.Add(typeof(LoadSceneDocumentMacroAction));
            rge_types.Add(typeof(DirectionOnDirectionConstraintMacroAction));
            rge_types.Add(typeof(PositioningFrameMacroAction));
            rge_types.Add(typeof(BasicFrameRefMacroAction));
            rge_types.Add(typeof(ShowHideSceneObjectsMacroAction));
            rge_types.Add(typeof(CleanCurrentSceneDocumentMacroAction));
            rge_types.Add(typeof(CreateNewSceneDocumentMacroAction));
            rge_types.Add(typeof(DocumentPropertiesMacroAction));
            // SceneDocument and MaterialDocument are added here as object types; their readers are
            // added separately in AddFileReaders, so both methods have to run for a document type
            // and its reader to be present.
            rge_types.Add(typeof(SceneDocument));
            rge_types.Add(typeof(MaterialDocument));
            rge_types.Add(typeof(CurveEdge));
            rge_types.Add(typeof(Edge));
            rge_types.Add(typeof(EdgeIdentifier));
            rge_types.Add(typeof(EdgeReference));
            rge_types.Add(typeof(OrientedEdge));
            rge_types.Add(typeof(Face));
            rge_types.Add(typeof(FaceBound));
            rge_types.Add(typeof(FaceIdentifier));
            rge_types.Add(typeof(FaceReference));
            rge_types.Add(typeof(SurfaceFace));
            rge_types.Add(typeof(AmbientLight));
            rge_types.Add(typeof(DefaultSunlight));
            rge_types.Add(typeof(DirectionalLight));
            rge_types.Add(typeof(Light));
            rge_types.Add(typeof(PointLight));
            rge_types.Add(typeof(SpotLight));
            rge_types.Add(typeof(EdgeLoop));
            rge_types.Add(typeof(Loop));
            rge_types.Add(typeof(PolyLoop));
            rge_types.Add(typeof(VertexLoop));
            // The material entries include several source variants (from bytes, from a URI, video,
            // asset-based and document-based) alongside the Material base name, then TextureData
            // and its header property, then the remove and replace macro actions for materials.
            rge_types.Add(typeof(AssetMaterial));
            rge_types.Add(typeof(CustomMaterial));
            rge_types.Add(typeof(MaterialDocumentMaterial));
            rge_types.Add(typeof(DefaultPointsCloudMaterial));
            rge_types.Add(typeof(DefaultShapeMaterial));
            rge_types.Add(typeof(FromBytesMaterial));
            rge_types.Add(typeof(FromBytesVideoMaterial));
            rge_types.Add(typeof(FromUriVideoMaterial));
            rge_types.Add(typeof(Material));
            rge_types.Add(typeof(VideoMaterial));
            rge_types.Add(typeof(Substance3DMaterial));
            rge_types.Add(typeof(TextureData));
            rge_types.Add(typeof(TextureDataFileHeaderProperty));
            rge_types.Add(typeof(RemoveMaterialMacroAction));
            rge_types.Add(typeof(ReplaceMaterialMacroAction));
            rge_types.Add(typeof(Mesh));
            rge_types.Add(typeof(MeshBrowser));
            rge_types.Add(typeof(MeshF));
            rge_types.Add(typeof(Rendering));
            rge_types.Add(typeof(RenderingMesh));
            // From here to RemovePointMacroAction, axes, frames, planes and points follow one
            // pattern: fixed absolute elements first, then constructed variants each followed by
            // their own macro action, then a reference type and a remove macro action. A new
            // constructed variant that fits this pattern needs both its type line and its macro
            // action line.
            rge_types.Add(typeof(AbsoluteXAxis));
            rge_types.Add(typeof(AbsoluteYAxis));
            rge_types.Add(typeof(AbsoluteZAxis));
            rge_types.Add(typeof(AxisBy2Planes));
            rge_types.Add(typeof(AxisBy2PlanesMacroAction));
            rge_types.Add(typeof(AxisBy2Points));
            rge_types.Add(typeof(AxisBy2PointsMacroAction));
            rge_types.Add(typeof(AxisReference));
            rge_types.Add(typeof(BasicAxis));
            rge_types.Add(typeof(BasicAxisMacroAction));
            rge_types.Add(typeof(RemoveAxisMacroAction));
            rge_types.Add(typeof(AbsoluteOriginFrame));
            rge_types.Add(typeof(BasicFrame));
            rge_types.Add(typeof(BasicFrameMacroAction));
            rge_types.Add(typeof(FrameByPoints));
            rge_types.Add(typeof(FrameByPointsMacroAction));
            rge_types.Add(typeof(FrameReference));
            rge_types.Add(typeof(RemoveFrameMacroAction));
            rge_types.Add(typeof(AbsoluteXYPlane));
            rge_types.Add(typeof(AbsoluteXZPlane));
            rge_types.Add(typeof(AbsoluteYZPlane));
            rge_types.Add(typeof(PlaneBy3Points));
            rge_types.Add(typeof(PlaneBy3PointsMacroAction));
            rge_types.Add(typeof(MidPlane));
            rge_types.Add(typeof(MidPlaneMacroAction));
            rge_types.Add(typeof(OffsetPlane));
            rge_types.Add(typeof(OffsetPlaneMacroAction));
            rge_types.Add(typeof(PlaneReference));
            rge_types.Add(typeof(RemovePlaneMacroAction));
            rge_types.Add(typeof(AbsoluteOriginPoint));
            rge_types.Add(typeof(BasicPoint));
            rge_types.Add(typeof(MidPoint));
            rge_types.Add(typeof(MidPointMacroAction));
            rge_types.Add(typeof(OffsetPoint));
            rge_types.Add(typeof(OffsetPointMacroAction));
            rge_types.Add(typeof(ProjectedPoint));
            rge_types.Add(typeof(ProjectedPointMacroAction));
            rge_types.Add(typeof(PointReference));
            rge_types.Add(typeof(RemovePointMacroAction));
            rge_types.Add(typeof(ReflectionProbe));
            // The shape run lists the Shape base name, closed, open and oriented variants,
            // mesh-backed and rendering-backed variants and primitive shapes such as blocks,
            // cones, cylinders, spheres and tori, plus two identifier and reference types for
            // points in a rendering.
            rge_types.Add(typeof(BlockShape));
            rge_types.Add(typeof(FacesContainerShape));
            rge_types.Add(typeof(ClosedShape));
            rge_types.Add(typeof(ConeShape));
            rge_types.Add(typeof(CylinderShape));
            rge_types.Add(typeof(ExactShape));
            rge_types.Add(typeof(HybridShape));
            rge_types.Add(typeof(ManifoldSolidBrep));
            rge_types.Add(typeof(ManifoldSolidBrepWithVoids));
            rge_types.Add(typeof(MeshFShape));
            rge_types.Add(typeof(MeshReaderShape));
            rge_types.Add(typeof(MeshShape));
            rge_types.Add(typeof(OpenShape));
            rge_types.Add(typeof(OrientedClosedShape));
            rge_types.Add(typeof(OrientedOpenShape));
            rge_types.Add(typeof(PointInRenderingIdentifier));
            rge_types.Add(typeof(PointInRenderingReference));
            rge_types.Add(typeof(QuadShape));
            rge_types.Add(typeof(RenderingHybridShape));
            rge_types.Add(typeof(Shape));
            rge_types.Add(typeof(ShapeOccurrence));
            rge_types.Add(typeof(ShapeReference));
            rge_types.Add(typeof(SphereShape));
            rge_types.Add(typeof(SurfacesShape));
            rge_types.Add(typeof(ToreShape));
            rge_types.Add(typeof(WithFacesShape));
            rge_types.Add(typeof(BoundedPlaneShape));
            rge_types.Add(typeof(SpatialMeshUnderstandingMacroAction));
            rge_types.Add(typeof(EditSceneObjectPropertiesMacroAction));
            rge_types.Add(typeof(PositionableSceneObjectIdentifier));
            rge_types.Add(typeof(PositionableSceneObjectReference));
            rge_types.Add(typeof(Scene));
            rge_types.Add(typeof(SceneObject));
            rge_types.Add(typeof(SceneObjectIdentifier));
            rge_types.Add(typeof(SceneObjectReference));
            // Surface is added together with each elementary, swept, bounded, offset and spline
            // surface variant shown; none of these has a macro action registered in this method.
            rge_types.Add(typeof(BoundedPlanarSurface));
            rge_types.Add(typeof(BSplineSurface));
            rge_types.Add(typeof(ConicalSurface));
            rge_types.Add(typeof(CurveBoundedSurface));
            rge_types.Add(typeof(CylindricalSurface));
            rge_types.Add(typeof(DegenerateToroidalSurface));
            rge_types.Add(typeof(ElementarySurface));
            rge_types.Add(typeof(ExtrudedSurface));
            rge_types.Add(typeof(OffsetSurface));
            rge_types.Add(typeof(PlanarSurface));
            rge_types.Add(typeof(RevoluteSurface));
            rge_types.Add(typeof(SphericalSurface));
            rge_types.Add(typeof(Surface));
            rge_types.Add(typeof(SweptSurface));
            rge_types.Add(typeof(ToroidalSurface));
            rge_types.Add(typeof(FromFacesColorTexture));
            rge_types.Add(typeof(ImageTexture));
            rge_types.Add(typeof(Texture));
            rge_types.Add(typeof(PointVertex));
            rge_types.Add(typeof(Vertex));
            rge_types.Add(typeof(VertexIdentifier));
            rge_types.Add(typeof(VertexReference));
            // The reference and helper types that follow (axis, frame, plane, point and vector
            // refs, GeometryItemList, transformation types and PositioningFrame) are added here.
            // Range1D to Range3D and RangeF1D to RangeF3D are six separate types, each needing its
            // own entry.
            rge_types.Add(typeof(AssociativeAxisRef));
            rge_types.Add(typeof(AssociativeFrameRef));
            rge_types.Add(typeof(AssociativeVectorRef));
            rge_types.Add(typeof(AxisRef));
            rge_types.Add(typeof(BasicAxisRef));
            rge_types.Add(typeof(BasicFrameRef));
            rge_types.Add(typeof(BasicPlaneRef));
            rge_types.Add(typeof(BasicPointRef));
            rge_types.Add(typeof(BasicVectorRef));
            rge_types.Add(typeof(BoundedPlane));
            rge_types.Add(typeof(FrameRef));
            rge_types.Add(typeof(GeometryItemList));
            rge_types.Add(typeof(ItemDefinedTransformation));
            rge_types.Add(typeof(RelationshipTransformationFrameRef));
            rge_types.Add(typeof(PlaneRef));
            rge_types.Add(typeof(PointRef));
            rge_types.Add(typeof(PositioningFrame));
            rge_types.Add(typeof(ProvidedAxisRef));
            rge_types.Add(typeof(ProvidedPlaneRef));
            rge_types.Add(typeof(ProvidedPointRef));
            rge_types.Add(typeof(Range1D));
            rge_types.Add(typeof(Range2D));
            rge_types.Add(typeof(Range3D));
            rge_types.Add(typeof(RangeF1D));
            rge_types.Add(typeof(RangeF2D));
            rge_types.Add(typeof(RangeF3D));
            rge_types.Add(typeof(UnitVectorRef));
            rge_types.Add(typeof(VectorRef));
            // The type is qualified as POI.POI because the namespace GalriVo.Geometry.POI has a
            // type of the same name. A bare POI here would resolve to the namespace and would not
            // compile.
            rge_types.Add(typeof(POI.POI));
            // The annotation, gathering place and logo entries each add the object type plus its
            // macro actions. Logo's remove macro action here matches the EditLogoCommand and
            // RemoveLogoCommand added in AddCommands.
            rge_types.Add(typeof(Annotation));
            rge_types.Add(typeof(AnnotationMacroAction));
            rge_types.Add(typeof(AnchorAnnotationMacroAction));
            rge_types.Add(typeof(Note));
            rge_types.Add(typeof(NoteListMacroAction));
            rge_types.Add(typeof(RemoveAnnotationMacroAction));
            rge_types.Add(typeof(MoveAnnotationMacroAction));
            rge_types.Add(typeof(GatheringPlace));
            rge_types.Add(typeof(GatheringPlaceMacroAction));
            rge_types.Add(typeof(GatheringPlaceReference));
            rge_types.Add(typeof(RemoveGatheringPlaceMacroAction));
            rge_types.Add(typeof(Logo));
            rge_types.Add(typeof(RemoveLogoMacroAction));
            // Kinematic, RigidGroupDefinition and the joint definitions come next. The prismatic
            // and revolute joint definitions here correspond by name to the joint state types in
            // the configuration run and to the joint clips added below.
            rge_types.Add(typeof(Kinematic));
            rge_types.Add(typeof(RigidGroupDefinition));
            rge_types.Add(typeof(JointDefinition));
            rge_types.Add(typeof(GearJointDefinition));
            rge_types.Add(typeof(PairJointDefinition));
            rge_types.Add(typeof(PlanarJointDefinition));
            rge_types.Add(typeof(PrismaticJointDefinition));
            rge_types.Add(typeof(RackAndPinionJointDefinition));
            rge_types.Add(typeof(RevoluteJointDefinition));
            rge_types.Add(typeof(SphericalJointDefinition));
            rge_types.Add(typeof(AddRigidGroupDefinitionMacroAction));
            rge_types.Add(typeof(RemoveRigidGroupDefinitionMacroAction));
            // The animation entries close the list: the Animation type and its reference, the key
            // frame types, then the clip types. The clips include an audio file clip beside the
            // group rotation, translation and visibility clips and the two joint clips.
            rge_types.Add(typeof(Animation));
            rge_types.Add(typeof(AnimationReference));
            rge_types.Add(typeof(BoolKeyFrame));
            rge_types.Add(typeof(DurationBoolKeyFrame));
            rge_types.Add(typeof(DoubleKeyFrame));
            rge_types.Add(typeof(TranslationByDirectionKeyFrame));
            rge_types.Add(typeof(AudioFileClip));
            rge_types.Add(typeof(GroupRotationByAxisClip));
            rge_types.Add(typeof(GroupTranslationByDirectionClip));
            rge_types.Add(typeof(GroupVisibilityClip));
            rge_types.Add(typeof(PositionableSceneObjectListClipGroup));
            rge_types.Add(typeof(PrismaticJointClip));
            rge_types.Add(typeof(RevoluteJointClip));
        }

        /// <summary>
        /// Add all know file reader of this module.
        /// </summary>
        public static void AddFileReaders()
        {
            // Reads the same AllTypes collection, so file readers end up in the same place as
            // every other entry rather than in a separate registry.
            var rge_types = ApplicationContext.Current.AllTypes;
            // Only these two reader types are added by this class, one for each of the two
            // document types added in AddKnownObjects.
            rge_types.Add(typeof(SceneDocumentReader));
            rge_types.Add(typeof(MaterialDocumentReader));
        }

        /// <summary>
        /// Add this module options.
        /// </summary>
        public static void AddOptions()
        {
            // The option types go into AllTypes like every other entry; this method does not
            // create or configure any option instance, it only adds the two types.
            var rge_types = ApplicationContext.Current.AllTypes;
            rge_types.Add(typeof(PositioningOptions));
            rge_types.Add(typeof(VisualizationOptions));
        }

        /// <summary>
        /// Add solvers
        /// </summary>
        public static void AddSolvers()
        {
            // Unlike the other steps, this creates one BodyPairSolverFactory instance and passes
            // it to SolverFactoryStore instead of adding a type to AllTypes. It does not touch
            // ApplicationContext at all, and each call creates and adds a new factory instance.
            SolverFactoryStore.AddFactory(new BodyPairSolverFactory());
        }
    }
}
