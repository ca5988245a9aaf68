/*
 * Registers and unregisters a scene and all its descendants with a handle context, recording each
 * step as a RegistrationAction inside one undo/redo list when recording is possible. It also looks
 * up items by Guid, and forwards external-file queries and root-folder changes to assemblies,
 * POIs, logos and animations. It lists referenced items and by-reference descriptors for every
 * collection, and builds or queues mesh updates for shapes. GetChildren is the shared walk behind
 * registration, Guid lookup, layer setting and sub-items. It fills a caller-owned set whose
 * comparer decides what counts as a duplicate. Registration goes scene first, then children;
 * unregistration goes children first, then the scene.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Editables;
using GalriVo.Base.Comparers;
using GalriVo.Base.Documents;
using GalriVo.Base.Actions;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Anchors;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Frames;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Textures;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Threading.Tasks;

namespace GalriVo.Geometry.Scenes
{
    public partial class Scene : SceneObject, IScene
    {
        #region ISceneObject

        /// <summary>
        /// Registers the scene, then every child that has no Handle yet, with parents ahead of
        /// their children. It returns true only if every Register call it made returned true.
        /// Because ret is combined with &amp;=, a failed registration does not stop the remaining
        /// ones from being attempted.
        /// </summary>
        public async Task<bool> RegisterRecursivelyAsync(HandleContext inContext)
        {
            // The manager is read once into a local so the same instance opens, fills and closes
            // the action list. manageUndo is fixed here, so nothing pushed during registration
            // changes whether this call records undo.
            IUndoRedoManager undoRedoManager = UndoRedoManager;
            bool manageUndo = UndoRedoRecording && undoRedoManager != null && undoRedoManager.CanPushAction();
            bool bOpen = false;

            bool ret = true;

            // Yielding first means the caller gets the Task back before any registration work
            // runs; everything below runs as a continuation.
            await Task.Yield();

            // The scene's own action is pushed before it registers, so the list records the scene
            // ahead of its children, in the same order the work is done.
            if (manageUndo)
            {
                // The list is only closed later if OpenListAction reported that this call opened
                // it, so an already open outer list is left for its owner to close.
                bOpen = undoRedoManager.OpenListAction();
                undoRedoManager.PushAction(new RegistrationAction(this, this, true));
            }

            // The scene registers with no parent; each child below is registered with the scene as
            // the argument in that position.
            ret &= base.Register(null, inContext);

            // The set is filled fresh from the current collections on each call, so children added
            // since the last call are included.
            var children = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
            GetChildren(children);
            foreach (var child in SortByParent(children))
            {
                // SortByParent can yield the same object more than once, and can also yield
                // ancestors that were never in the set. This Handle test is the only thing that
                // skips objects already registered, whether earlier in this loop or before the
                // call.
                if (child.Handle == null)
                {
                    if (manageUndo)
                    {
                        // The action is pushed before Register runs, so it sits in the list even
                        // if that registration then returns false.
                        undoRedoManager.PushAction(new RegistrationAction(child, this, true));
                    }
                    ret &= child.Register(this, inContext);
                }
            }

            // Closing happens after all children, so the whole recursive registration is undone or
            // redone as one list entry.
            if (bOpen)
            {
                undoRedoManager.CloseListAction();
            }

            return ret;
        }

        /// <summary>
        /// Mirrors RegisterRecursivelyAsync in reverse: children holding a Handle are unregistered
        /// first, and the scene itself last. The result is the &amp;-combination of every
        /// Unregister call, so all of them run even after a failure. Unlike registration, this runs
        /// synchronously.
        /// </summary>
        public bool UnregisterRecursively()
        {
            IUndoRedoManager undoRedoManager = UndoRedoManager;
            bool manageUndo = UndoRedoRecording && undoRedoManager != null && undoRedoManager.CanPushAction();
            bool bOpen = false;

            if (manageUndo)
            {
                // The list is opened before any child action is pushed, so child and scene
                // removals land in one list.
                bOpen = undoRedoManager.OpenListAction();
            }

            bool ret = true;

            var children = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
            GetChildren(children);
            // Children are still walked parent-first here, not reversed, so a parent is
            // unregistered before its own children.
            foreach (var child in SortByParent(children))
            {
                // Only objects that still have a Handle are unregistered. Repeats that
                // SortByParent yields are skipped once their Handle is gone, if Unregister clears
                // it.
                if (child.Handle != null)
                {
                    if (manageUndo)
                    {
                        undoRedoManager.PushAction(new RegistrationAction(child, this, false));
                    }
                    ret &= child.Unregister(this);
                }
            }

            // The scene's removal action is pushed after all child actions, matching the order in
            // which the unregistrations actually run.
            if (manageUndo)
            {
                undoRedoManager.PushAction(new RegistrationAction(this, this, false));
            }

            // base.Unregister receives null, the same parent argument that base.Register receives
            // during registration.
            ret &= base.Unregister(null);

            if (bOpen)
            {
                undoRedoManager.CloseListAction();
            }

            return ret;
        }

        /// <summary>
        /// Expands every item into its ancestor chain, root first, followed by the item itself.
        /// Example: with B.Parent = A and A.Parent = null, and the set enumerating B then A, the
        /// output is A, B, A. Ancestors appear even when they are not in the input, and shared
        /// ancestors repeat. Output order otherwise follows the input's enumeration order.
        /// </summary>
        private static IEnumerable<ISceneObject> SortByParent(IEnumerable<ISceneObject> inEnumerable)
        {
            foreach (var item in inEnumerable)
            {
                foreach (var parent in ParentBefore(item))
                {
                    yield return parent;
                }
            }
        }

        /// <summary>
        /// Recurses up the Parent links and yields them back down, so the topmost ancestor comes
        /// first and inObject comes last. The chain's depth sets the recursion depth, and nothing
        /// here guards against a Parent cycle.
        /// </summary>
        private static IEnumerable<ISceneObject> ParentBefore(ISceneObject inObject)
        {
            if (inObject.Parent != null)
            {
                foreach (var parent in ParentBefore(inObject.Parent))
                {
                    yield return parent;
                }
            }
            yield return inObject;
        }

        #endregion
        #region GalriVo.Base.Editables.IIdentifiable

        /// <summary>
        /// Does a linear search over the scene plus every object GetChildren collects, comparing
        /// Identifier with inIdentifier. If several objects share a Guid, the set's enumeration
        /// order decides which one is returned. On a miss the out value is null.
        /// </summary>
        public bool TryGetIdentifiable(Guid inIdentifier, out IIdentifiable outIdentifiable)
        {
            var children = new HashSet<IIdentifiable>(new IdentifiableReferenceEqualityComparer<IIdentifiable>());
            // The scene is added before its children, so its own Guid can be found. The
            // identifiable comparer decides whether a child equal to the scene is added again.
            children.Add(this);
            GetChildren(children);

            foreach (var child in children)
            {
                if (child.Identifier == inIdentifier)
                {
                    outIdentifiable = child;
                    return true;
                }
            }
            outIdentifiable = null;
            return false;
        }

        /// <summary>
        /// Finds by Guid first and then casts. If the item with that Guid is not a TIdentifiable,
        /// the method returns false and outputs null, even though an item with that Guid exists.
        /// </summary>
        public bool TryGetIdentifiable<TIdentifiable>(Guid inIdentifier, out TIdentifiable outIdentifiable) where TIdentifiable : class, IIdentifiable
        {
            if (TryGetIdentifiable(inIdentifier, out IIdentifiable identifiable))
            {
                outIdentifiable = identifiable as TIdentifiable;
                return outIdentifiable != null;
            }
            outIdentifiable = null;
            return false;
        }

        /// <summary>
        /// Searches only assemblyList. Entries that are not TAssembly are skipped entirely,
        /// together with their ReferencedItems. With inRecursive set, it checks only the direct
        /// ReferencedItems of each matching top-level assembly, one level deep and no further. A
        /// null list returns false.
        /// </summary>
        public bool TryGetAssembly<TAssembly>(Guid inIdentifier, bool inRecursive, out TAssembly outAssembly) where TAssembly : class, IAssembly
        {
            if (assemblyList != null)
            {
                foreach (var assembly in assemblyList)
                {
                    if (assembly is TAssembly typedAssembly)
                    {
                        // The top-level assembly is tested before its referenced items, so a
                        // direct match wins over a referenced one with the same Guid.
                        if (typedAssembly.Identifier == inIdentifier)
                        {
                            outAssembly = typedAssembly;
                            return true;
                        }

                        if (inRecursive)
                        {
                            foreach (var referenced in typedAssembly.ReferencedItems)
                            {
                                if (referenced is TAssembly other)
                                {
                                    if (other.Identifier == inIdentifier)
                                    {
                                        outAssembly = other;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            outAssembly = null;
            return false;
        }

        /// <summary>
        /// Follows the same search as TryGetAssembly, but over shapeList and TShape. Matching
        /// entries are checked directly, then one level of their ReferencedItems when inRecursive
        /// is set. Non-matching entries and their references are ignored, and a null list returns
        /// false.
        /// </summary>
        public bool TryGetShape<TShape>(Guid inIdentifier, bool inRecursive, out TShape outShape) where TShape : class, IShape
        {
            if (shapeList != null)
            {
                foreach (var shape in shapeList)
                {
                    if (shape is TShape typedShape)
                    {
                        if (typedShape.Identifier == inIdentifier)
                        {
                            outShape = typedShape;
                            return true;
                        }

                        if (inRecursive)
                        {
                            foreach (var referenced in typedShape.ReferencedItems)
                            {
                                if (referenced is TShape other)
                                {
                                    if (other.Identifier == inIdentifier)
                                    {
                                        outShape = other;
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            outShape = null;
            return false;
        }

        #endregion
        #region GalriVo.Base.Documents.IExternalPathProvider

        /// <summary>
        /// Appends to the caller's list without clearing it or removing duplicates. Assemblies,
        /// POIs, logos and animations each add their own entries, in that order. Other collections
        /// in the scene contribute nothing here.
        /// </summary>
        public void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
        {
            foreach (var assembly in assemblyList)
            {
                assembly.GetExternalFiles(ioExternalFiles);
            }

            foreach (var poi in poiList)
            {
                poi.GetExternalFiles(ioExternalFiles);
            }

            foreach (var logo in logoList)
            {
                logo.GetExternalFiles(ioExternalFiles);
            }

            foreach (var animation in animationList)
            {
                animation.GetExternalFiles(ioExternalFiles);
            }
        }

        /// <summary>
        /// Only the before and after root folders are forwarded. Both file names are ignored, so a
        /// rename that keeps the root folder still triggers the relative-link update with identical
        /// folders.
        /// </summary>
        public void OnFilenameChanged(string inFilenameBefore, string inFilenameAfter, string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        {
            UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
        }

        /// <summary>
        /// Pushes the root-folder change to the same four collections that report external files,
        /// in the same order. Each element receives the inManageUndoRedo flag, so any undo
        /// recording happens inside the elements.
        /// </summary>
        public void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        {
            foreach (var assembly in assemblyList)
            {
                assembly.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
            }

            foreach (var poi in poiList)
            {
                poi.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
            }

            foreach (var logo in logoList)
            {
                logo.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
            }

            foreach (var animation in animationList)
            {
                animation.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
            }
        }

        #endregion

        /// <summary>
        /// Any object that is not a Scene reaches the typed Equals overload as null; that overload
        /// decides the result.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as Scene);
        }

        /// <summary>
        /// Each collection is cleared through its setter rather than its field. This lets every
        /// clear pass inManageUndoRedo and go through the setter's own handling. base.Unreference
        /// runs last, after the scene's own references have been dropped.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            SetAssemblyList(null, inManageUndoRedo);
            SetShapeList(null, inManageUndoRedo);
            SetKinematicList(null, inManageUndoRedo);
            SetMaterialList(null, inManageUndoRedo);
            SetLightList(null, inManageUndoRedo);
            SetReflectionProbeList(null, inManageUndoRedo);
            SetTextureList(null, inManageUndoRedo);
            SetSpatialMappingResultList(null, inManageUndoRedo);
            SetPOIList(null, inManageUndoRedo);
            SetArEnvironmentList(null, inManageUndoRedo);
            SetAnchor(null, inManageUndoRedo);
            SetAnnotationList(null, inManageUndoRedo);
            SetGatheringPlaceList(null, inManageUndoRedo);
            SetLogoList(null, inManageUndoRedo);
            SetPlaneList(null, inManageUndoRedo);
            SetPointList(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Sets Layer on every object that GetChildren collects. The scene's own Layer is not
        /// changed by this method.
        /// </summary>
        public void SetLayerRecursively(int inLayer)
        {
            var children = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
            GetChildren(children);

            foreach (var child in children)
            {
                child.Layer = inLayer;
            }
        }

        /// <summary>
        /// Returns the first material in materialList that Editable.AreSimilar matches with
        /// inMaterial, in list order. outExistingMaterial stays null when there is no list or no
        /// match.
        /// </summary>
        public bool TryFindSimilar(IMaterial inMaterial, out IMaterial outExistingMaterial)
        {
            outExistingMaterial = null;

            if (materialList == null)
            {
                return false;
            }

            foreach (var material in materialList)
            {
                if (Editable.AreSimilar(material, inMaterial))
                {
                    outExistingMaterial = material;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Collects shapes from all assemblies and from AR environment planes and meshes into one
        /// set. Each shape is then cleared and updated once per call. If assemblyList is null the
        /// method returns at once, so AR environment shapes are not processed either.
        /// </summary>
        public void CreateRendering(HandleContext inContext, bool inClear)
        {
            if (assemblyList == null)
            {
                return;
            }

            // A set keyed by this comparer means a shape reached through several assemblies or AR
            // sources is handled once.
            var shapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            foreach (var assembly in assemblyList)
            {
                assembly.GetShapesRecursively(shapes);
            }

            if (arEnvironmentList != null)
            {
                foreach (var arEnvironment in arEnvironmentList)
                {
                    if (arEnvironment != null)
                    {
                        // Planes and Meshes are each null-checked separately, so an environment
                        // with only one of them still contributes its shapes.
                        if (arEnvironment.Planes != null)
                        {
                            arEnvironment.Planes.GetShapesRecursively(shapes);
                        }

                        if (arEnvironment.Meshes != null)
                        {
                            arEnvironment.Meshes.GetShapesRecursively(shapes);
                        }
                    }
                }
            }

            foreach (var shape in shapes)
            {
                // Occurrence shapes and shapes whose Handle is not an IHandleTo are skipped
                // completely, including the clear step.
                if (!shape.IsOccurrence && shape.Handle is IHandleTo handle)
                {
                    // Clearing happens before the update or queueing, so a cleared shape is
                    // rebuilt by the following step rather than left empty.
                    if (inClear)
                    {
                        shape.ClearRendering();
                    }

                    // In deferred mode the handle is only queued on the context with ToUpdate; the
                    // meshes are built later by whoever processes that queue.
                    if (inContext.Defered)
                    {
                        inContext.ToUpdate(handle);
                    }
                    else
                    {
                        handle.UpdateGameObjectsWithMesh(inContext);
                    }
                }
            }
        }

        #region Events

        public event AssemblyChangedEventHandler AssemblyChanged;

        /// <summary>
        /// Invokes AssemblyChanged with the affected assemblies and the kind of change. The
        /// null-conditional call makes raising the event a no-op when nobody has subscribed.
        /// </summary>
        protected virtual void OnAssemblyChanged(ICollection<IAssembly> inAssemblies, SetModificationType inModification)
        {
            AssemblyChanged?.Invoke(this, new AssemblyChangedEventArgs(inAssemblies, inModification));
        }

        #endregion

        #region Explicit Members

        /// <summary>
        /// Yields the base items first, then every non-null collection in a fixed order, with the
        /// anchor last. The iterator is lazy, so the collections are read only as the caller
        /// enumerates the result, not when the method is called.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var referenced in base.GetReferencedItems())
            {
                yield return referenced;
            }

            if (assemblyList != null)
            {
                foreach (var assembly in assemblyList)
                {
                    yield return assembly;
                }
            }

            if (shapeList != null)
            {
                foreach (var shape in shapeList)
                {
                    yield return shape;
                }
            }

            if (kinematicList != null)
            {
                foreach (var kinematic in kinematicList)
                {
                    yield return kinematic;
                }
            }

            if (animationList != null)
            {
                foreach (var animation in animationList)
                {
                    yield return animation;
                }
            }

            if (configurationList != null)
            {
                foreach (var configuration in configurationList)
                {
                    yield return configuration;
                }
            }

            if (layerList != null)
            {
                foreach (var layer in layerList)
                {
                    yield return layer;
                }
            }

            if (materialList != null)
            {
                foreach (var material in materialList)
                {
                    yield return material;
                }
            }

            if (lightList != null)
            {
                foreach (var light in lightList)
                {
                    yield return light;
                }
            }

            if (reflectionProbeList != null)
            {
                foreach (var reflectionProbe in reflectionProbeList)
                {
                    yield return reflectionProbe;
                }
            }

            if (textureList != null)
            {
                foreach (var texture in textureList)
                {
                    yield return texture;
                }
            }

            if (spatialMappingResultList != null)
            {
                foreach (var spatialMappingResult in spatialMappingResultList)
                {
                    yield return spatialMappingResult;
                }
            }

            if (poiList != null)
            {
                foreach (var poi in poiList)
                {
                    yield return poi;
                }
            }

            if (arEnvironmentList != null)
            {
                foreach (var arEnvironment in arEnvironmentList)
                {
                    yield return arEnvironment;
                }
            }

            if (annotationList != null)
            {
                foreach (var annotation in annotationList)
                {
                    yield return annotation;
                }
            }

            if (gatheringPlaceList != null)
            {
                foreach (var gatheringPlace in gatheringPlaceList)
                {
                    yield return gatheringPlace;
                }
            }

            if (logoList != null)
            {
                foreach (var logo in logoList)
                {
                    yield return logo;
                }
            }

            if (planeList != null)
            {
                foreach (var plane in planeList)
                {
                    yield return plane;
                }
            }

            if (pointList != null)
            {
                foreach (var point in pointList)
                {
                    yield return point;
                }
            }

            if (curveList != null)
            {
                foreach (var curve in curveList)
                {
                    yield return curve;
                }
            }

            if (axisList != null)
            {
                foreach (var axis in axisList)
                {
                    yield return axis;
                }
            }

            if (frameList != null)
            {
                foreach (var frame in frameList)
                {
                    yield return frame;
                }
            }

            if (anchor != null)
            {
                yield return anchor;
            }
        }

        /// <summary>
        /// Wraps each item in a ByReference that carries the name of the property holding it and a
        /// PropertyModifications kind. Most collections use Add. Materials use Content, lights
        /// Properties, reflection probes SubProperties, textures Value and annotations
        /// RemoveProperties. The collection order matches GetReferencedItems.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var byReference in base.GetByReferenceItems())
            {
                yield return byReference;
            }

            if (assemblyList != null)
            {
                foreach (var assembly in assemblyList)
                {
                    yield return new ByReference(assembly, nameof(AssemblyList), PropertyModifications.Add);
                }
            }

            if (shapeList != null)
            {
                foreach (var shape in shapeList)
                {
                    yield return new ByReference(shape, nameof(ShapeList), PropertyModifications.Add);
                }
            }

            if (kinematicList != null)
            {
                foreach (var kinematic in kinematicList)
                {
                    yield return new ByReference(kinematic, nameof(KinematicList), PropertyModifications.Add);
                }
            }

            if (animationList != null)
            {
                foreach (var animation in animationList)
                {
                    yield return new ByReference(animation, nameof(AnimationList), PropertyModifications.Add);
                }
            }

            if (configurationList != null)
            {
                foreach (var configuration in configurationList)
                {
                    yield return new ByReference(configuration, nameof(ConfigurationList), PropertyModifications.Add);
                }
            }

            if (layerList != null)
            {
                foreach (var layer in layerList)
                {
                    yield return new ByReference(layer, nameof(LayerList), PropertyModifications.Add);
                }
            }

            if (materialList != null)
            {
                foreach (var material in materialList)
                {
                    yield return new ByReference(material, nameof(MaterialList), PropertyModifications.Content);
                }
            }

            if (lightList != null)
            {
                foreach (var light in lightList)
                {
                    yield return new ByReference(light, nameof(LightList), PropertyModifications.Properties);
                }
            }

            if (reflectionProbeList != null)
            {
                foreach (var reflectionProbe in reflectionProbeList)
                {
                    yield return new ByReference(reflectionProbe, nameof(ReflectionProbeList), PropertyModifications.SubProperties);
                }
            }

            if (textureList != null)
            {
                foreach (var texture in textureList)
                {
                    yield return new ByReference(texture, nameof(TextureList), PropertyModifications.Value);
                }
            }

            if (spatialMappingResultList != null)
            {
                foreach (var spatialMappingResult in spatialMappingResultList)
                {
                    yield return new ByReference(spatialMappingResult, nameof(SpatialMappingResultList), PropertyModifications.Add);
                }
            }

            if (poiList != null)
            {
                foreach (var poi in poiList)
                {
                    yield return new ByReference(poi, nameof(POIList), PropertyModifications.Add);
                }
            }

            if (arEnvironmentList != null)
            {
                foreach (var arEnvironment in arEnvironmentList)
                {
                    yield return new ByReference(arEnvironment, nameof(ArEnvironmentList), PropertyModifications.Add);
                }
            }

            if (annotationList != null)
            {
                foreach (var annotation in annotationList)
                {
                    yield return new ByReference(annotation, nameof(AnnotationList), PropertyModifications.RemoveProperties);
                }
            }

            if (gatheringPlaceList != null)
            {
                foreach (var gatheringPlace in gatheringPlaceList)
                {
                    yield return new ByReference(gatheringPlace, nameof(GatheringPlaceList), PropertyModifications.Add);
                }
            }

            if (logoList != null)
            {
                foreach (var logo in logoList)
                {
                    yield return new ByReference(logo, nameof(LogoList), PropertyModifications.Add);
                }
            }

            if (planeList != null)
            {
                foreach (var plane in planeList)
                {
                    yield return new ByReference(plane, nameof(PlaneList), PropertyModifications.Add);
                }
            }

            if (pointList != null)
            {
                foreach (var point in pointList)
                {
                    yield return new ByReference(point, nameof(PointList), PropertyModifications.Add);
                }
            }

            if (curveList != null)
            {
                foreach (var curve in curveList)
                {
                    yield return new ByReference(curve, nameof(CurveList), PropertyModifications.Add);
                }
            }

            if (axisList != null)
            {
                foreach (var axis in axisList)
                {
                    yield return new ByReference(axis, nameof(AxisList), PropertyModifications.Add);
                }
            }

            if (frameList != null)
            {
                foreach (var frame in frameList)
                {
                    yield return new ByReference(frame, nameof(FrameList), PropertyModifications.Add);
                }
            }

            if (anchor != null)
            {
                yield return new ByReference(anchor, nameof(Anchor), PropertyModifications.Add);
            }
        }

        /// <summary>
        /// Unlike the two iterators above, this builds the full child set immediately. The result
        /// therefore reflects the collections at call time, and it does not include the scene
        /// itself.
        /// </summary>
        protected override IEnumerable<IEditable> GetSubItems()
        {
            var children = new HashSet<ISceneObject>(new SceneObjectReferenceEqualityComparer<ISceneObject>());
            GetChildren(children);
            return children;
        }

        #endregion

        /// <summary>
        /// Adds descendants of every collection into the caller's set without clearing it, so
        /// entries already in it remain (TryGetIdentifiable relies on this for the scene).
        /// Collections are visited in a fixed order starting with textures and ending with the
        /// anchor. Null collections are skipped, and the set's comparer decides whether an object
        /// reached twice is stored twice.
        /// </summary>
        public void GetChildren(HashSet<ISceneObject> inSet)
        {
            if (textureList != null)
            {
                foreach (var texture in textureList)
                {
                    GetChildrenRecursively(texture, inSet);
                }
            }

            if (kinematicList != null)
            {
                foreach (var kinematic in kinematicList)
                {
                    GetChildrenRecursively(kinematic, inSet);
                }
            }

            if (animationList != null)
            {
                foreach (var animation in animationList)
                {
                    GetChildrenRecursively(animation, inSet);
                }
            }

            if (materialList != null)
            {
                foreach (var material in materialList)
                {
                    GetChildrenRecursively(material, inSet);
                }
            }

            if (assemblyList != null)
            {
                foreach (var assembly in assemblyList)
                {
                    GetChildrenRecursively(assembly, inSet);
                }
            }

            if (shapeList != null)
            {
                foreach (var shape in shapeList)
                {
                    GetChildrenRecursively(shape, inSet);
                }
            }

            if (lightList != null)
            {
                foreach (var light in lightList)
                {
                    GetChildrenRecursively(light, inSet);
                }
            }

            if (reflectionProbeList != null)
            {
                foreach (var reflectionProbe in reflectionProbeList)
                {
                    GetChildrenRecursively(reflectionProbe, inSet);
                }
            }

            if (spatialMappingResultList != null)
            {
                foreach (var spatialMappingResult in spatialMappingResultList)
                {
                    GetChildrenRecursively(spatialMappingResult, inSet);
                }
            }

            if (poiList != null)
            {
                foreach (var poi in poiList)
                {
                    GetChildrenRecursively(poi, inSet);
                }
            }

            if (arEnvironmentList != null)
            {
                foreach (var arEnvironment in arEnvironmentList)
                {
                    GetChildrenRecursively(arEnvironment, inSet);
                }
            }

            if (annotationList != null)
            {
                foreach (var annotation in annotationList)
                {
                    GetChildrenRecursively(annotation, inSet);
                }
            }

            if (gatheringPlaceList != null)
            {
                foreach (var gatheringPlace in gatheringPlaceList)
                {
                    GetChildrenRecursively(gatheringPlace, inSet);
                }
            }

            if (logoList != null)
            {
                foreach (var logo in logoList)
                {
                    GetChildrenRecursively(logo, inSet);
                }
            }

            if (planeList != null)
            {
                foreach (var plane in planeList)
                {
                    GetChildrenRecursively(plane, inSet);
                }
            }

            if (pointList != null)
            {
                foreach (var point in pointList)
                {
                    GetChildrenRecursively(point, inSet);
                }
            }

            if (curveList != null)
            {
                foreach (var curve in curveList)
                {
                    GetChildrenRecursively(curve, inSet);
                }
            }

            if (axisList != null)
            {
                foreach (var axis in axisList)
                {
                    GetChildrenRecursively(axis, inSet);
                }
            }

            if (frameList != null)
            {
                foreach (var frame in frameList)
                {
                    GetChildrenRecursively(frame, inSet);
                }
            }

            // The anchor is passed straight to GetChildrenRecursively. Unlike the collections
            // above, it is not null-checked at this point.
            GetChildrenRecursively(anchor, inSet);
        }
    }
}
