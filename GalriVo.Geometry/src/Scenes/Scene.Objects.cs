/*
 * Manages the per-kind object sets of a scene. Two copy constructors either deep-copy these sets
 * through CopyingInfos or build new sets that hold the same objects. UnionWith merges another
 * scene in as a single assembly, together with its logos, POIs, kinematics, animations,
 * configurations and layers. The mode setters pass rendering, visibility and XR changes to the
 * handles of registered objects. The generic Add and Remove change one set, record
 * RegistrationActions in an undo list action, and register or unregister the object. Add registers
 * only after the object is in the set; Remove unregisters before taking it out.
 * RegisterRecursively registers the scene first and then each descendant that has no handle yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalriVo.Base.Actions;
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Macros;
using GalriVo.Base.Maths;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Anchors;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Frames;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Meshes;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Textures;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Handle all objects added to scene --> scene has access to a lot of data
    /// </summary>
    public partial class Scene
    {
        /// <summary>
        /// Passes null CopyingInfos, so the new scene gets new sets that hold the same object
        /// instances as inScene, not copies of them.
        /// </summary>
        public Scene(Scene inScene) : this(inScene, null)
        {
        }

        /// <summary>
        /// In both branches a null source set stays null and never becomes an empty set, so code
        /// reading these fields must handle null.
        /// </summary>
        public Scene(Scene inScene, CopyingInfos inInfos) : base(inScene, inInfos)
        {
            if (inInfos != null)
            {
                // With CopyingInfos, each non-null set and the anchor go through inInfos.Copy. The
                // camera and workspace frames below are copied the same way in both branches.
                assemblyList = inScene.assemblyList != null ? inInfos.Copy<IAssembly>(inScene.assemblyList) : null;
                shapeList = inScene.shapeList != null ? inInfos.Copy<IShape>(inScene.shapeList) : null;
                kinematicList = inScene.kinematicList != null ? inInfos.Copy<Kinematic>(inScene.kinematicList) : null;
                animationList = inScene.animationList != null ? inInfos.Copy<Animation>(inScene.animationList) : null;
                configurationList = inScene.configurationList != null ? inInfos.Copy<Configuration>(inScene.configurationList) : null;
                layerList = inScene.layerList != null ? inInfos.Copy<Layer>(inScene.layerList) : null;
                materialList = inScene.materialList != null ? inInfos.Copy<IMaterial>(inScene.materialList) : null;
                lightList = inScene.lightList != null ? inInfos.Copy<Light>(inScene.lightList) : null;
                reflectionProbeList = inScene.reflectionProbeList != null ? inInfos.Copy<IReflectionProbe>(inScene.reflectionProbeList) : null;
                textureList = inScene.textureList != null ? inInfos.Copy<ITexture>(inScene.textureList) : null;
                spatialMappingResultList = inScene.spatialMappingResultList != null ? inInfos.Copy<ISpatialMappingResult>(inScene.spatialMappingResultList) : null;
                poiList = inScene.poiList != null ? inInfos.Copy<IPOI>(inScene.poiList) : null;
                arEnvironmentList = inScene.arEnvironmentList != null ? inInfos.Copy<IArEnvironment>(inScene.arEnvironmentList) : null;
                annotationList = inScene.annotationList != null ? inInfos.Copy<IAnnotation>(inScene.annotationList) : null;
                gatheringPlaceList = inScene.gatheringPlaceList != null ? inInfos.Copy<IGatheringPlace>(inScene.gatheringPlaceList) : null;
                logoList = inScene.logoList != null ? inInfos.Copy<ILogo>(inScene.logoList) : null;
                planeList = inScene.planeList != null ? inInfos.Copy<IPlaneReferenceable>(inScene.planeList) : null;
                pointList = inScene.pointList != null ? inInfos.Copy<IPointReferenceable>(inScene.pointList) : null;
                curveList = inScene.curveList != null ? inInfos.Copy<ICurveReferenceable>(inScene.curveList) : null;
                axisList = inScene.axisList != null ? inInfos.Copy<IAxisReferenceable>(inScene.axisList) : null;
                frameList = inScene.frameList != null ? inInfos.Copy<IFrameReferenceable>(inScene.frameList) : null;
                anchor = inScene.anchor != null ? inInfos.Copy<WorldAnchor>(inScene.anchor) : null;
                mainCameraFrame = inScene.mainCameraFrame.HasValue ? new Frame(inScene.mainCameraFrame.Value) : null;
                workspaceFrame = inScene.workspaceFrame.HasValue ? new Frame(inScene.workspaceFrame.Value) : null;
                // Returning here skips the branch below, which shares the same objects.
                return;
            }

            // Each new set gets its own comparer instance. Configurations use
            // ReferenceEqualityComparer, layers use IdentifiableReferenceEqualityComparer, and
            // every other kind uses SceneObjectReferenceEqualityComparer, so duplicate checks keep
            // the same rule per kind.
            assemblyList = inScene.assemblyList != null ? new HashSet<IAssembly>(inScene.assemblyList, new SceneObjectReferenceEqualityComparer<IAssembly>()) : null;
            shapeList = inScene.shapeList != null ? new HashSet<IShape>(inScene.shapeList, new SceneObjectReferenceEqualityComparer<IShape>()) : null;
            kinematicList = inScene.kinematicList != null ? new HashSet<Kinematic>(inScene.kinematicList, new SceneObjectReferenceEqualityComparer<Kinematic>()) : null;
            animationList = inScene.animationList != null ? new HashSet<Animation>(inScene.animationList, new SceneObjectReferenceEqualityComparer<Animation>()) : null;
            configurationList = inScene.configurationList != null ? new HashSet<Configuration>(inScene.configurationList, new ReferenceEqualityComparer<Configuration>()) : null;
            layerList = inScene.layerList != null ? new HashSet<Layer>(inScene.layerList, new IdentifiableReferenceEqualityComparer<Layer>()) : null;
            materialList = inScene.materialList != null ? new HashSet<IMaterial>(inScene.materialList, new SceneObjectReferenceEqualityComparer<IMaterial>()) : null;
            lightList = inScene.lightList != null ? new HashSet<Light>(inScene.lightList, new SceneObjectReferenceEqualityComparer<Light>()) : null;
            reflectionProbeList = inScene.reflectionProbeList != null ? new HashSet<IReflectionProbe>(inScene.reflectionProbeList, new SceneObjectReferenceEqualityComparer<IReflectionProbe>()) : null;
            textureList = inScene.textureList != null ? new HashSet<ITexture>(inScene.textureList, new SceneObjectReferenceEqualityComparer<ITexture>()) : null;
            spatialMappingResultList = inScene.spatialMappingResultList != null ? new HashSet<ISpatialMappingResult>(inScene.spatialMappingResultList, new SceneObjectReferenceEqualityComparer<ISpatialMappingResult>()) : null;
            poiList = inScene.poiList != null ? new HashSet<IPOI>(inScene.poiList, new SceneObjectReferenceEqualityComparer<IPOI>()) : null;
            arEnvironmentList = inScene.arEnvironmentList != null ? new HashSet<IArEnvironment>(inScene.arEnvironmentList, new SceneObjectReferenceEqualityComparer<IArEnvironment>()) : null;
            annotationList = inScene.annotationList != null ? new HashSet<IAnnotation>(inScene.annotationList, new SceneObjectReferenceEqualityComparer<IAnnotation>()) : null;
            gatheringPlaceList = inScene.gatheringPlaceList != null ? new HashSet<IGatheringPlace>(inScene.gatheringPlaceList, new SceneObjectReferenceEqualityComparer<IGatheringPlace>()) : null;
            logoList = inScene.logoList != null ? new HashSet<ILogo>(inScene.logoList, new SceneObjectReferenceEqualityComparer<ILogo>()) : null;
            planeList = inScene.planeList != null ? new HashSet<IPlaneReferenceable>(inScene.planeList, new SceneObjectReferenceEqualityComparer<IPlaneReferenceable>()) : null;
            pointList = inScene.pointList != null ? new HashSet<IPointReferenceable>(inScene.pointList, new SceneObjectReferenceEqualityComparer<IPointReferenceable>()) : null;
            curveList = inScene.curveList != null ? new HashSet<ICurveReferenceable>(inScene.curveList, new SceneObjectReferenceEqualityComparer<ICurveReferenceable>()) : null;
            axisList = inScene.axisList != null ? new HashSet<IAxisReferenceable>(inScene.axisList, new SceneObjectReferenceEqualityComparer<IAxisReferenceable>()) : null;
            frameList = inScene.frameList != null ? new HashSet<IFrameReferenceable>(inScene.frameList, new SceneObjectReferenceEqualityComparer<IFrameReferenceable>()) : null;
            // The anchor is the one object this branch does not share: it is rebuilt with the
            // WorldAnchor copy constructor.
            anchor = inScene.anchor != null ? new WorldAnchor(inScene.anchor) : null;
            mainCameraFrame = inScene.mainCameraFrame.HasValue ? new Frame(inScene.mainCameraFrame.Value) : null;
            workspaceFrame = inScene.workspaceFrame.HasValue ? new Frame(inScene.workspaceFrame.Value) : null;
        }

        /// <summary>
        /// Adds the other scene's root assemblies as one assembly and stores that assembly in
        /// inContext.Result. The result is true only if AddAssemblyAsync succeeded; the later Add*
        /// calls do not change it.
        /// </summary>
        public async Task<bool> UnionWith(IScene inScene, bool inRegister, HandleContext inContext, bool inFixAssemblyPosition)
        {
            bool lResult = true;
            // Only assemblies whose Parent is the other scene itself count as roots. Nested
            // assemblies come along with their root parents.
            HashSet<IAssembly> lMyRootAssemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            if (inScene.AssemblyList != null)
            {
                foreach (IAssembly lAssembly in inScene.AssemblyList)
                {
                    if (lAssembly.Parent == inScene)
                        lMyRootAssemblies.Add(lAssembly);
                }
            }

            // With exactly one root, that assembly is added directly. With zero or several, they
            // are wrapped in a new AssembliesAssembly. For example, roots A and B give a wrapper
            // with children A and B, and zero roots give an empty wrapper.
            if (lMyRootAssemblies.Count == 1)
            {
                IAssembly lAssembly = lMyRootAssemblies.First();

                inContext.Result = lAssembly;
                // The document is set on the whole tree before positioning, macro recording and
                // AddAssemblyAsync, so all of these see the tree as part of this document.
                lAssembly.SetDocumentRecursivelyRaw(Document);
                // The corrupted-file flag moves from the source scene to the added assembly, so
                // the flag stays after the merge.
                if (inScene.Attributes.Contains(SceneObjectAttributes.FromCorruptedFile))
                    lAssembly.SetAttributesRaw(lAssembly.Attributes | SceneObjectAttributes.FromCorruptedFile);

                if (inFixAssemblyPosition)
                {
                    SceneDocument.FixAssemblyPosition(lAssembly);
                }

                if (inContext.Macro != null)
                {
                    // The add is recorded only while a macro is being recorded in this context.
                    inContext.Macro.Actions.Add(new AddAssemblyMacroAction(lAssembly, true));
                }

                // Because of ConfigureAwait(false), the rest of the method may run on a
                // thread-pool thread, not the caller's context.
                lResult &= await AddAssemblyAsync(lAssembly, inRegister, inContext).ConfigureAwait(false);
            }
            else
            {
                AssembliesAssembly lAssembly = new AssembliesAssembly();

                inContext.Result = lAssembly;
                // The wrapper takes the source scene's name, description and layer, so it stands
                // in for the whole scene.
                lAssembly.SetUserNameRaw(inScene.UserName);
                lAssembly.SetUserDescrRaw(inScene.UserDescr);
                lAssembly.SetLayerRaw(inScene.Layer);
                foreach (var lMyRootAssembly in lMyRootAssemblies)
                {
                    lAssembly.AddAssembly(lMyRootAssembly, false);
                }
                lAssembly.SetDocumentRecursivelyRaw(Document);
                if (inScene.Attributes.Contains(SceneObjectAttributes.FromCorruptedFile))
                    lAssembly.SetAttributesRaw(lAssembly.Attributes | SceneObjectAttributes.FromCorruptedFile);

                if (inFixAssemblyPosition)
                {
                    SceneDocument.FixAssemblyPosition(lAssembly);
                }

                if (inContext.Macro != null)
                {
                    inContext.Macro.Actions.Add(new AddAssemblyMacroAction(lAssembly, true));
                }

                lResult &= await AddAssemblyAsync(lAssembly, inRegister, inContext).ConfigureAwait(false);
            }

            // Add additional information
            foreach (ILogo lLogo in inScene.LogoList)
            {
                // Unlike AssemblyList, these lists are enumerated without a null check, so inScene
                // must expose them as non-null. Shapes, materials and the other kinds are not
                // merged here except as content of the added assembly.
                AddLogo(lLogo, inRegister, inContext, true);
            }

            foreach (IPOI lPOI in inScene.POIList)
            {
                AddPOI(lPOI, inRegister, inContext, true);
            }

            foreach (Kinematic lKinematic in inScene.KinematicList)
            {
                AddKinematic(lKinematic, inRegister, inContext, true);
            }

            foreach (Animation lAnimation in inScene.AnimationList)
            {
                AddAnimation(lAnimation, inRegister, inContext, true);
            }

            foreach (Configuration lConfiguration in inScene.ConfigurationList)
            {
                AddConfiguration(lConfiguration, inRegister, inContext, true);
            }

            foreach (Layer lLayer in inScene.LayerList)
            {
                AddLayer(lLayer, inRegister, inContext, true);
            }

            // Failures in the logo, POI, kinematic, animation, configuration and layer adds do not
            // reach this result.
            return lResult;
        }

        /// <summary>
        /// Only shapes, spatial mapping results and the scene handle are notified; assemblies are
        /// not, unlike in the visibility and XR setters. Objects without a handle are skipped, and
        /// both sets must be non-null.
        /// </summary>
        public void SetRenderingMode(RenderingMode inRenderingMode)
        {
            foreach (IShape lShape in shapeList)
            {
                lShape.Handle?.OnRenderingModeChanged(inRenderingMode);
            }

            foreach (ISpatialMappingResult lSpatialMappingResult in spatialMappingResultList)
            {
                lSpatialMappingResult.Handle?.OnRenderingModeChanged(inRenderingMode);
            }

            Handle?.OnRenderingModeChanged(inRenderingMode);
        }

        /// <summary>
        /// Notifies assemblies, shapes and spatial mapping results, then the scene's own handle
        /// last. The three sets are enumerated without null checks.
        /// </summary>
        public void SetVisibilityMode(VisibilityMode inVisibilityMode)
        {
            foreach (IAssembly lAssembly in assemblyList)
            {
                lAssembly.Handle?.OnVisibilityModeChanged(inVisibilityMode);
            }

            foreach (IShape lShape in shapeList)
            {
                lShape.Handle?.OnVisibilityModeChanged(inVisibilityMode);
            }

            foreach (ISpatialMappingResult lSpatialMappingResult in spatialMappingResultList)
            {
                lSpatialMappingResult.Handle?.OnVisibilityModeChanged(inVisibilityMode);
            }

            Handle?.OnVisibilityModeChanged(inVisibilityMode);
        }

        /// <summary>
        /// Same order as the visibility setter: assemblies, shapes, spatial mapping results, then
        /// the scene itself.
        /// </summary>
        public void SetXRMode(XRMode inXRMode)
        {
            foreach (IAssembly lAssembly in assemblyList)
            {
                lAssembly.Handle?.OnXRModeChanged(inXRMode);
            }

            foreach (IShape lShape in shapeList)
            {
                lShape.Handle?.OnXRModeChanged(inXRMode);
            }
            
            foreach (ISpatialMappingResult lSpatialMappingResult in spatialMappingResultList)
            {
                lSpatialMappingResult.Handle?.OnXRModeChanged(inXRMode);
            }
            
            Handle?.OnXRModeChanged(inXRMode);
        }

        /// <summary>
        /// True as soon as one selectable assembly has this scene as its Parent. A null list gives
        /// false. Unlike GetRootAssemblies, this does not take cacheLock.
        /// </summary>
        public bool HasRootAssemblies
        {
            get
            {
				if (assemblyList != null)
				{
					foreach (IAssembly lAssembly in assemblyList)
					{
						if (lAssembly.IsSelectable && lAssembly.Parent == this)
							return true;
					}
				}

                return false;
            }
        }

        /// <summary>
        /// Returns null when there is no assembly list and an empty set when no assembly qualifies.
        /// Callers get a new set, so changing it does not change the scene.
        /// </summary>
        public HashSet<IAssembly> GetRootAssemblies()
        {
            if (assemblyList == null)
                return null;

            HashSet<IAssembly> lResult;

            // The read lock is held only while the snapshot is copied. Filtering then runs on the
            // private copy after the lock is released.
            cacheLock.EnterReadLock();
			try
			{
			    lResult = new HashSet<IAssembly>(assemblyList, new SceneObjectReferenceEqualityComparer<IAssembly>());
			}
			finally
			{
			    cacheLock.ExitReadLock();
			}

			// Keeps only selectable assemblies whose direct parent is this scene. For example, the
			// list {R (parent: scene, selectable), C (parent: R)} gives {R}.
			lResult.RemoveWhere(
			    delegate(IAssembly assembly)
			    {
					return (!assembly.IsSelectable || assembly.Parent != this);
			    }
			    );

			return lResult;
        }

        /// <summary>
        /// Unregisters the current anchor, replaces it through the two-argument overload, and
        /// registers the new one only when inRegister is set. The undo list is opened based on
        /// inRegister and recording state, not on inManageUndoRedo.
        /// </summary>
        public void SetAnchor(WorldAnchor inValue, bool inManageUndoRedo, bool inRegister, HandleContext inContext)
        {
            IUndoRedoManager lUndoRedoManager = UndoRedoManager;
            bool lManageUndoRedo = inRegister && UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();
            bool lOpenedListAction = false;
            if (lManageUndoRedo)
            {
                // The list action is closed only if this call opened it, so an outer list action
                // that is already open stays open.
                lOpenedListAction = lUndoRedoManager.OpenListAction();
            }

            if (anchor != null)
            {
                // The old anchor is unregistered while it is still the current anchor, before the
                // overload replaces it.
                anchor.Unregister(this);
            }

            SetAnchor(inValue, inManageUndoRedo);

            // This reads anchor after the replacement, so it registers the new value. A null new
            // anchor registers nothing.
            if (inRegister && anchor != null)
            {
                anchor.Register(this, inContext);
            }

            if (lOpenedListAction)
            {
                lUndoRedoManager.CloseListAction();
            }
        }

        /// <summary>
        /// Adds an object to one of the kind sets. Nothing happens if the set is null or already
        /// contains the object under its comparer, so adding the same object twice does not
        /// register it twice.
        /// </summary>
        protected void Add<TSceneObject>(HashSet<TSceneObject> inSceneObjectSet, TSceneObject inSceneObject, bool inRegister, HandleContext inContext, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TSceneObject: ISceneObject
        {
			// append to set
			if (inSceneObjectSet == null)
			    return;
			if (inSceneObjectSet.Contains(inSceneObject))
			    return;

			IUndoRedoManager lUndoRedoManager = UndoRedoManager;
			// Undo is recorded only when the caller asks for it, the object will be registered,
			// recording is on and the manager can accept an action.
			bool lManageUndoRedo = inManageUndoRedo && inRegister && UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();
			bool lOpenedListAction = false;
			if (lManageUndoRedo)
			{
			    lOpenedListAction = lUndoRedoManager.OpenListAction();
			}

			// Only an object with no document is given this scene's document; an object that
			// already has one keeps it.
			if (inSceneObject.Document == null)
				inSceneObject.SetDocumentRaw(Document);

			// The callback ignores its set and modification arguments and only raises the change
			// notification for inPropertyName.
			AddByReference(inSceneObjectSet, inSceneObject, delegate (HashSet<TSceneObject> a, SetModificationType b)
			{
			    OnPropertyChanged(inPropertyName, inNotifications);
           }, inPropertyName, inNotifications, inManageUndoRedo);

            if (lManageUndoRedo)
            {
                // The RegistrationAction is pushed after the set change, inside the same list
                // action as anything AddByReference records.
                lUndoRedoManager.PushAction(new RegistrationAction(inSceneObject, this, true));
                if (lOpenedListAction)
                    lUndoRedoManager.CloseListAction();
            }

            // Registration runs after the undo list action is closed, so the Register call itself
            // is outside that list.
            if (inRegister)
            {
                inSceneObject.Register(this, inContext);
            }
        }

        /// <summary>
        /// Returns false if the set is null or does not contain the object, and true after removal.
        /// Whether undo is recorded depends on the object having a handle, not on a register flag.
        /// </summary>
        protected bool Remove<TSceneObject>(HashSet<TSceneObject> inSceneObjectSet, TSceneObject inSceneObject, string inPropertyName, PropertyModifications inNotifications, bool inManageUndoRedo) where TSceneObject: ISceneObject
        {
			// Remove from set
			if (inSceneObjectSet == null)
			    return false;
			if (!inSceneObjectSet.Contains(inSceneObject))
			    return false;

			IUndoRedoManager lUndoRedoManager = UndoRedoManager;
			bool lManageUndoRedo = inSceneObject.Handle != null && UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();
			bool lOpenedListAction = false;
			if (lManageUndoRedo)
			{
			    lOpenedListAction = lUndoRedoManager.OpenListAction();
			    // The unregistration is recorded before Unregister runs and before the object
			    // leaves the set, so the undo list keeps that order.
			    lUndoRedoManager.PushAction(new RegistrationAction(inSceneObject, this, false));
			}

			// Only objects with a handle, meaning registered ones, are unregistered. An object
			// without a handle is just removed from the set.
			if (inSceneObject.Handle != null)
			{
			    inSceneObject.Unregister(this);
			}

			RemoveByReference(inSceneObjectSet, inSceneObject, delegate (HashSet<TSceneObject> a, SetModificationType b)
			{
			    OnPropertyChanged(inPropertyName, inNotifications);
           }, inPropertyName, inNotifications, inManageUndoRedo);

			if (lOpenedListAction)
			    lUndoRedoManager.CloseListAction();

			return true;
        }

        /// <summary>
        /// Registers the scene with a null parent, then every descendant that is still
        /// unregistered. The result is the AND of all Register results; a failure does not stop the
        /// loop.
        /// </summary>
        public bool RegisterRecursively(HandleContext inContext)
        {
            IUndoRedoManager lUndoRedoManager = UndoRedoManager;
			bool lManageUndoRedo = UndoRedoRecording && lUndoRedoManager != null && lUndoRedoManager.CanPushAction();
			bool lOpenedListAction = false;
            bool lResult = true;
            
            if (lManageUndoRedo)
            {
                lOpenedListAction = lUndoRedoManager.OpenListAction();
				// The scene's own registration is recorded first, with the scene as both object
				// and owner, before any child registration.
				lUndoRedoManager.PushAction(new RegistrationAction(this, this, true));
            }

            lResult &= base.Register(null, inContext);

            // A reference-comparing set keeps an object reached through more than one path from
            // being listed twice.
            HashSet<ISceneObject> lRecursiveSceneObjects = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
            GetChildren(lRecursiveSceneObjects);
            // Objects are registered in the order SortByParent returns.
            foreach (ISceneObject lSceneObject in SortByParent(lRecursiveSceneObjects))
            {
                // Objects that already have a handle are skipped, so calling this again registers
                // only objects added since the last call.
                if (lSceneObject.Handle == null)
                {
                    if (lManageUndoRedo)
                        lUndoRedoManager.PushAction(new RegistrationAction(lSceneObject, this, true));
                    lResult &= lSceneObject.Register(this, inContext);
                }
            }

            if (lOpenedListAction)
                lUndoRedoManager.CloseListAction();

			return lResult;
        }
    }
}
