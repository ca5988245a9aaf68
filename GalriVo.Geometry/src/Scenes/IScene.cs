using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Geometry.Anchors;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Textures;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Frames;
using System;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.Points;
using System.Collections.Generic;
using GalriVo.Geometry.Algos.Trees;
using GalriVo.Geometry.Animations;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Defines the interface for a scene.
    /// </summary>
    public interface IScene:
        // core
        ISceneObject,
        // derived
        IPositioningFrameProvider,
        IGoNearFrameProvider,
        ILayerProvider
    {
        /// <summary>
        /// Action called in a Task when the scene is registered into a handle.
        /// </summary>
        /// <typeparam name="TCaller">The type of the caller.</typeparam>
        /// <param name="inCaller">The caller.</param>
        /// <param name="inSceneObject">The root scene object.</param>
        /// <param name="inChildren">True if work on children.</param>
        /// <param name="inAction">The action.</param>
        void AfterRegistered<TCaller>(TCaller inCaller, ISceneObject inSceneObject, bool inChildren, Action<IScene, TCaller, ISceneObject> inAction);

        /// <summary>
        /// Signals the register of the given scene object.
        /// </summary>
        /// <param name="inSceneObject">The scene object.</param>
        void OnRegistered(ISceneObject inSceneObject);

        /// <summary>
        /// Gets the list of assembly.
        /// </summary>
        HashSet<IAssembly> AssemblyList { get; }

        /// <summary>
        /// Gets the list of shape.
        /// </summary>
        HashSet<IShape> ShapeList { get; }

        /// <summary>
        /// Gets the list of kinematic.
        /// </summary>
        HashSet<Kinematic> KinematicList { get; }

        /// <summary>
        /// Gets the list of animation.
        /// </summary>
        HashSet<Animation> AnimationList { get; }

        /// <summary>
        /// Gets the list of configuration.
        /// </summary>
        HashSet<Configuration> ConfigurationList { get; }

        /// <summary>
        /// Gets the list of layer.
        /// </summary>
        HashSet<Layer> LayerList { get; }

        /// <summary>
        /// Gets the list of material.
        /// </summary>
        HashSet<IMaterial> MaterialList { get; }

        /// <summary>
        /// Gets the list of light.
        /// </summary>
        HashSet<Light> LightList { get; }

        /// <summary>
        /// Gets the list of reflection probe.
        /// </summary>
        HashSet<IReflectionProbe> ReflectionProbeList { get; }

        /// <summary>
        /// Gets the list of texture.
        /// </summary>
        HashSet<ITexture> TextureList { get; }

        /// <summary>
        /// Gets the list of spatial mapping result.
        /// </summary>
        HashSet<ISpatialMappingResult> SpatialMappingResultList { get; }

        /// <summary>
        /// Gets the list of POI.
        /// </summary>
        HashSet<IPOI> POIList { get; }

        /// <summary>
        /// Gets the list of annotation.
        /// </summary>
        HashSet<IAnnotation> AnnotationList { get; }

        /// <summary>
        /// Gets the list of gathering place.
        /// </summary>
        HashSet<IGatheringPlace> GatheringPlaceList { get; }

        /// <summary>
        /// Gets the list of logo.
        /// </summary>
        HashSet<ILogo> LogoList { get; }

        /// <summary>
        /// Gets the list of plane.
        /// </summary>
        HashSet<IPlaneReferenceable> PlaneList { get; }
        
        /// <summary>
        /// Gets the list of point.
        /// </summary>
        HashSet<IPointReferenceable> PointList { get; }

        /// <summary>
        /// Gets the list of curve.
        /// </summary>
        HashSet<ICurveReferenceable> CurveList { get; }

        /// <summary>
        /// Gets the list of axis.
        /// </summary>
        HashSet<IAxisReferenceable> AxisList { get; }

        /// <summary>
        /// Gets the list of frame.
        /// </summary>
        HashSet<IFrameReferenceable> FrameList { get; }

        /// <summary>
        /// Gets the list of ar environment.
        /// </summary>
        HashSet<IArEnvironment> ArEnvironmentList { get; }

        /// <summary>
        /// Gets the anchor.
        /// </summary>
        WorldAnchor Anchor { get; }

        /// <summary>
        /// Adds all children in the given set.
        /// </summary>
        /// <param name="inSet">The set.</param>
        void GetChildren(HashSet<ISceneObject> inSet);

        /// <summary>
        /// Adds all children in the given set.
        /// </summary>
        /// <param name="inSet">The set.</param>
        void GetChildren(HashSet<IIdentifiable> inSet);

        /// <summary>
        /// Gets true if there are "root" assemblies, ie assemblies that are not children of other assemblies.
        /// </summary>
        bool HasRootAssemblies { get; }

        /// <summary>
        /// Gets the "root" assemblies, ie assemblies that are not children of other assemblies.
        /// </summary>
        HashSet<IAssembly> GetRootAssemblies();

        /// <summary>
        /// Does the registration recursive.
        /// </summary>
        /// <param name="inContext">The handle context.</param>
        /// <returns>True if ok, false otherwise or if canceled.</returns>
        bool RegisterRecursively(HandleContext inContext);

        /// <summary>
        /// Does the registration recursive, async.
        /// </summary>
        /// <param name="inContext">The handle context.</param>
        /// <returns>True if ok, false otherwise or if canceled.</returns>
        Task<bool> RegisterRecursivelyAsync(HandleContext inContext);

        /// <summary>
        /// Unregisters the scene and its children recursively.
        /// </summary>
        /// <returns>True if ok, false otherwise or if canceled.</returns>
        bool UnregisterRecursively();

        /// <summary>
        /// Sets the layer of the object and its children recursively, raw.
        /// </summary>
        /// <param name="inLayer">The layer.</param>
        void SetLayerRecursively(int inLayer);

        /// <summary>
        /// Tries to find a similar material.
        /// </summary>
        /// <param name="inMaterial">the material to test.</param>
        /// <param name="outExistingMaterial">The existing material</param>
        /// <returns>True if found, false otherwise.</returns>
        bool TryFindSimilar(IMaterial inMaterial, out IMaterial outExistingMaterial);

        /// <summary>
        /// Adds the assembly in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inAssembly">The assembly.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <returns>True if ok (new).</returns>
        bool AddAssembly(IAssembly inAssembly, bool inRegister, HandleContext inContext);

        /// <summary>
        /// Adds the assembly in the scene, and registers or not in a handle, async.
        /// </summary>
        /// <param name="inAssembly">The assembly.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <returns>True if ok (new).</returns>
        Task<bool> AddAssemblyAsync(IAssembly inAssembly, bool inRegister, HandleContext inContext);

        /// <summary>
        /// Removes the assembly from the scene.
        /// </summary>
        /// <param name="inAssembly">The assembly.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveAssembly(IAssembly inAssembly, bool inManageUndoRedo);

        /// <summary>
        /// Adds the robot arm in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inKinematic">The robot arm.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddKinematic(Kinematic inKinematic, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the kinematic from the scene.
        /// </summary>
        /// <param name="inKinematic">The robot arm.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveKinematic(Kinematic inKinematic, bool inManageUndoRedo);

        /// <summary>
        /// Resets the robot arms.
        /// </summary>
        void ResetKinematics();
        
        /// <summary>
        /// Adds the animation in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inAnimation">The animation.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddAnimation(Animation inAnimation, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the animation from the scene.
        /// </summary>
        /// <param name="inAnimation">The animation.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveAnimation(Animation inAnimation, bool inManageUndoRedo);

        /// <summary>
        /// Adds the configuration in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inConfiguration">The configuration.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddConfiguration(Configuration inConfiguration, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the configuration from the scene.
        /// </summary>
        /// <param name="inConfiguration">The configuration.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveConfiguration(Configuration inConfiguration, bool inManageUndoRedo);

        /// <summary>
        /// Sets the new layer list.
        /// </summary>
        /// <param name="inValue">The layer list.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetLayerList(HashSet<Layer> inValue, bool inManageUndoRedo);

        /// <summary>
        /// Sets the new layer list, raw.
        /// </summary>
        /// <param name="inValue">The layer list.</param>
        void SetLayerListRaw(HashSet<Layer> inValue);

        /// <summary>
        /// Adds the layer in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inLayer">The layer.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddLayer(Layer inLayer, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Adds the layer in the scene, registered in the default handle context, with undo/redo.
        /// </summary>
        /// <param name="inLayer">The layer.</param>
        void AddLayer(Layer inLayer) => AddLayer(inLayer, true, HandleContext.Default, true);

        /// <summary>
        /// Removes the layer from the scene.
        /// </summary>
        /// <param name="inLayer">The layer.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveLayer(Layer inLayer, bool inManageUndoRedo);

        /// <summary>
        /// Adds the material in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inMaterial">The material.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddMaterial(IMaterial inMaterial, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the material from the scene.
        /// </summary>
        /// <param name="inMaterial">The material.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveMaterial(IMaterial inMaterial, bool inManageUndoRedo);

        /// <summary>
        /// Adds the light in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inLight">The light.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddLight(Light inLight, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the light from the scene.
        /// </summary>
        /// <param name="inLight">The light.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveLight(Light inLight, bool inManageUndoRedo);

        /// <summary>
        /// Adds the reflection probe in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inReflectionProbe">The reflection probe.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddReflectionProbe(IReflectionProbe inReflectionProbe, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the reflection probe from the scene.
        /// </summary>
        /// <param name="inReflectionProbe">The reflection probe.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveReflectionProbe(IReflectionProbe inReflectionProbe, bool inManageUndoRedo);

        /// <summary>
        /// Adds the annotation in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inAnnotation">The annotation.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddAnnotation(IAnnotation inAnnotation, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the annotation from the scene.
        /// </summary>
        /// <param name="inAnnotation">The annotation.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveAnnotation(IAnnotation inAnnotation, bool inManageUndoRedo);

        /// <summary>
        /// Adds the gathering place in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inGatheringPlace">The gathering place.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddGatheringPlace(IGatheringPlace inGatheringPlace, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the gathering place from the scene.
        /// </summary>
        /// <param name="inGatheringPlace">The gathering place.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveGatheringPlace(IGatheringPlace inGatheringPlace, bool inManageUndoRedo);

        /// <summary>
        /// Adds the logo in the scene.
        /// </summary>
        /// <param name="inLogo">The logo.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool AddLogo(ILogo inLogo, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the logo from the scene.
        /// </summary>
        /// <param name="inLogo">The logo.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveLogo(ILogo inLogo, bool inManageUndoRedo);

        /// <summary>
        /// Adds the plane in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inPlane">The plane.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddPlane(IPlaneReferenceable inPlane, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the plane from the scene.
        /// </summary>
        /// <param name="inPlane">The plane.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemovePlane(IPlaneReferenceable inPlane, bool inManageUndoRedo);

        /// <summary>
        /// Adds the point in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddPoint(IPointReferenceable inPoint, bool inRegister, HandleContext inContext, bool inManageUndoRedo);
        
        /// <summary>
        /// Removes the point from the scene.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemovePoint(IPointReferenceable inPoint, bool inManageUndoRedo);

        /// <summary>
        /// Adds the curve in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inCurve">The curve.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddCurve(ICurveReferenceable inCurve, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the curve from the scene.
        /// </summary>
        /// <param name="inCurve">The curve.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveCurve(ICurveReferenceable inCurve, bool inManageUndoRedo);

        /// <summary>
        /// Adds the axis in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inAxis">The axis.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddAxis(IAxisReferenceable inAxis, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the axis from the scene.
        /// </summary>
        /// <param name="inAxis">The axis.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveAxis(IAxisReferenceable inAxis, bool inManageUndoRedo);

        /// <summary>
        /// Adds the frame in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inFrame">The frame.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddFrame(IFrameReferenceable inFrame, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the frame from the scene.
        /// </summary>
        /// <param name="inFrame">The frame.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveFrame(IFrameReferenceable inFrame, bool inManageUndoRedo);

        /// <summary>
        /// Adds the shape in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inShape">The shape.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddShape(IShape inShape, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the shape from the scene.
        /// </summary>
        /// <param name="inShape">The shape.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveShape(IShape inShape, bool inManageUndoRedo);

        /// <summary>
        /// Adds the spatial mapping result in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inSpatialMappingResult">The spatial mapping result.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddSpatialMappingResult(ISpatialMappingResult inSpatialMappingResult, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the spatial mapping result from the scene.
        /// </summary>
        /// <param name="inSpatialMappingResult">The spatial mapping result.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveSpatialMappingResult(ISpatialMappingResult inSpatialMappingResult, bool inManageUndoRedo);

        /// <summary>
        /// Clears the spatial mapping result.
        /// </summary>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool ClearSpatialMappingResult(bool inManageUndoRedo);

        /// <summary>
        /// Adds the POI in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inPOI">The POI.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddPOI(IPOI inPOI, bool inRegister, HandleContext inContext, bool inManageUndoRedo);


        /// <summary>
        /// Adds the POI in the scene, and registers or not in a handle, asynchronously
        /// </summary>
        /// <param name="inPOI">The POI.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <returns>True if ok, false otherwise or if canceled..</returns>
        Task<bool> AddPOIAsync(IPOI inPOI, bool inRegister, HandleContext inContext);

        /// <summary>
        /// Removes the POI from the scene.
        /// </summary>
        /// <param name="inPOI">The POI.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemovePOI(IPOI inPOI, bool inManageUndoRedo);

        /// <summary>
        /// Adds the AR environment in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inArEnvironment">The AR environment.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool AddArEnvironment(IArEnvironment inArEnvironment, bool inRegister, HandleContext inContext);

        /// <summary>
        /// Adds the AR environment in the scene, and registers or not in a handle.
        /// </summary>
        /// <param name="inArEnvironment">The AR environment.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void AddArEnvironment(IArEnvironment inArEnvironment, bool inRegister, HandleContext inContext, bool inManageUndoRedo);

        /// <summary>
        /// Removes the AR environment from the scene.
        /// </summary>
        /// <param name="inArEnvironment">The AR environment.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        /// <returns>True if ok, false otherwise.</returns>
        bool RemoveArEnvironment(IArEnvironment inArEnvironment, bool inManageUndoRedo);

        /// <summary>
        /// Tries to get an <see cref="IIdentifiable"/> by its identifier, looking into the selectables.
        /// </summary>
        /// <param name="inIdentifier">The identifier.</param>
        /// <param name="outIdentifiable">The selectable if found.</param>
        /// <returns>True if found, false otherwise.</returns>
        bool TryGetIdentifiable(Guid inIdentifier, out IIdentifiable outIdentifiable);

        /// <summary>
        /// Tries to get an <see cref="IIdentifiable"/> by its identifier, looking into the selectables.
        /// </summary>
        /// <param name="inIdentifier">The identifier.</param>
        /// <param name="outIdentifiable">The selectable if found.</param>
        /// <returns>True if found, false otherwise.</returns>
        bool TryGetIdentifiable<TIdentifiable>(Guid inIdentifier, out TIdentifiable outIdentifiable) where TIdentifiable : class, IIdentifiable;

        /// <summary>
        /// Tries to get a <see cref="IAssembly"/> by its identifier.
        /// </summary>
        /// <param name="inIdentifier">The identifier.</param>
        /// <param name="inRecursive">Recursive or not.</param>
        /// <param name="outAssembly">The <see cref="IAssembly"/> if found.</param>
        /// <returns>True if found, false otherwise.</returns>
        bool TryGetAssembly<TAssembly>(Guid inIdentifier, bool inRecursive, out TAssembly outAssembly) where TAssembly : class, IAssembly;

        /// <summary>
        /// Tries to get a <see cref="IShape"/> by its identifier.
        /// </summary>
        /// <param name="inIdentifier">The identifier.</param>
        /// <param name="inRecursive">Recursive or not.</param>
        /// <param name="outShape">The <see cref="IShape"/> if found.</param>
        /// <returns>True if found, false otherwise.</returns>
        bool TryGetShape<TShape>(Guid inIdentifier, bool inRecursive, out TShape outShape) where TShape : class, IShape;

        /// <summary>
        /// Gets the extent tree of the shapes of the scene.
        /// </summary>
        StaticExtentTree<IShape> GetShapesTree();

        /// <summary>
        /// Gets the extent tree of the shapes of the scene, excluding the given assembly.
        /// </summary>
        /// <param name="inAssemblyToExclude">The assembly to exclude.</param>
        StaticExtentTree<IShape> GetShapesTree(IAssembly inAssemblyToExclude);

        /// <summary>
        /// Event invoked when the a shape of an assembly is changed.
        /// </summary>
        event AssemblyChangedEventHandler AssemblyChanged;

        /// <summary>
        /// Computes the union of the given scene and the current one.
        /// If elements are similar, they won't be added twice.
        /// </summary>
        /// <param name="inScene">The scene with the elements.</param>
        /// <param name="inRegister">True if registers.</param>
        /// <param name="inContext">The handle context.</param>
        /// <param name="inFixAssemblyPosition">True if the assemblies positions need to be fixed.</param>
        /// <returns>True if ok, false otherwise or if canceled.</returns>
        Task<bool> UnionWith(IScene inScene, bool inRegister, HandleContext inContext, bool inFixAssemblyPosition);
        
        /// <summary>
        /// set render mode
        /// </summary>
        /// <param name="inRenderingMode">new mode</param>
        void SetRenderingMode(RenderingMode inRenderingMode);

        /// <summary>
        /// set visibility
        /// </summary>
        /// <param name="inVisibilityMode">new visibility</param>
        void SetVisibilityMode(VisibilityMode inVisibilityMode);

        /// <summary>
        /// set xr mode
        /// </summary>
        /// <param name="inXRMode">new xr mode</param>
        void SetXRMode(XRMode inXRMode);

        /// <summary>
        /// Creates the rendering using the context.
        /// </summary>
        void CreateRendering(HandleContext inContext, bool inClear);

        /// <summary>
        /// Gets the external files.
        /// </summary>
        /// <param name="ioExternalFiles">The external files.</param>
        void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles);

        /// <summary>
        /// Gets or sets the main camera frame, ie in 3D view, the camera.
        /// </summary>
        Frame? MainCameraFrame { get; set; }

        /// <summary>
        /// Modifies the <see cref="MainCameraFrame"/> with the given value.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetMainCameraFrame(Frame? inValue, bool inManageUndoRedo);

        /// <summary>
        /// Modifies the <see cref="MainCameraFrame"/> with the given value, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetMainCameraFrameRaw(Frame? inValue);
        
        /// <summary>
        /// Gets or sets the world frame of the scene.
        /// </summary>
        Frame? WorkspaceFrame { get; set; }

        /// <summary>
        /// Sets the <see cref="WorkspaceFrame"/> to the given value.
        /// </summary>
        /// <param name="inValue">The new value.</param>
        /// <param name="inManageUndoRedo">True if undo/redo enabled, false otherwise.</param>
        void SetWorkspaceFrame(Frame? inValue, bool inManageUndoRedo);

        /// <summary>
        /// Sets the <see cref="WorkspaceFrame"/> to the given value, raw (nothing here, consider using ModifyWithoutUndo() to add more controls).
        /// </summary>
        /// <param name="inValue">The new value.</param>
        void SetWorkspaceFrameRaw(Frame? inValue);
    }
}
