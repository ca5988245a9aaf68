using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.Shapes;
using GalriVo.Base.Actions;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Textures;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.ArFeatures;
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    ///     Provides a data structure to define a Scene to help organize an object hierarchy.
    /// </summary>
    public partial class Scene : SceneObject, IScene
    {
        #region Collections

        /// <summary>
        ///     Gets/sets the planeIds of references of all attached planes.  These differ from PlaneList
        ///     in that PlaneIds simply provide the reference Ids rather than the full objects.
        /// </summary>
        [DataMember]
        public int[] PlaneIds
        {
            // When the plane set was never created, this returns null instead of an empty array.
            get { return planeList?.ToRefIds(); }
            set
            {
                // A null assignment is ignored and keeps the current planes. Any other array
                // replaces the whole set.
                if (value == null) { return; }
                // The set uses the same comparer as AddPlane, so loaded and added planes follow
                // the same membership rules.
                planeList = new HashSet<IPlaneReferenceable>(new GalriVo.Geometry.Comparers.SceneObjectReferenceEqualityComparer<IPlaneReferenceable>());
                // Each id is resolved to its object, and the callback adds that object to the new
                // set.
                ResolveReferences<IPlaneReferenceable>(value, planeList, (i, r) => { planeList.Add((IPlaneReferenceable)r); }, "PlaneList", PropertyModifications.CollectionItem);
            }
        }
        /// <summary>
        ///     Adds the plane, inPlane, to the collection.  Any objects attached to the plane will be
        ///     registered in the scene.
        /// </summary>
        /// <param name="inPlane">The plane to register</param>
        /// <param name="inRegister">Whether to also register contents</param>
        /// <param name="inContext">Optional context for registration</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        public void AddPlane(IPlaneReferenceable inPlane, Boolean inRegister, HandleContext inContext, Boolean inManageUndoRedo)
        {
            //Recreate the list if it doesn't exist
            Boolean wReCreated = planeList == null;
            // The set is created on first use. The list-changed event below fires only on the call
            // that created it, in addition to any event raised by Add.
            if (planeList == null) { planeList = new HashSet<IPlaneReferenceable>(new SceneObjectReferenceEqualityComparer<IPlaneReferenceable>()); }

            //Add plane
            Add<IPlaneReferenceable>(planeList, inPlane, inRegister, inContext, "PlaneList", PropertyModifications.CollectionItem, inManageUndoRedo);

            //Trigger event
            if (wReCreated) { OnPropertyChanged("PlaneList", PropertyModifications.CollectionItem); }
        }
        /// <summary>
        ///     Removes the plane, inPlane, from the collection.  Any objects attached to the plane will be
        ///     unregistered from the scene if no other objects in a scene reference the object.
        /// </summary>
        /// <param name="inPlane">The plane to register</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        /// <returns>Whether the plane was removed</returns>
        public Boolean RemovePlane(IPlaneReferenceable inPlane, Boolean inManageUndoRedo)
        {
            // The removal and its undo recording are handled by the shared Remove helper, with the
            // same property name and kind as AddPlane.
            return Remove(planeList, inPlane, "PlaneList", PropertyModifications.CollectionItem, inManageUndoRedo);
        }

        /// <summary>
        ///     Adds an shape, inShape, to the collection.  Any objects attached to the 
        ///     shape will be registered in the scene.
        /// </summary>
        /// <param name="inShape">The shape to register</param>
        /// <param name="inRegister">Whether to also register contents</param>
        /// <param name="inContext">Optional context for registration</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        public void AddShape(IShape inShape, Boolean inRegister, HandleContext inContext, Boolean inManageUndoRedo)
        {
            //Recreate the list if it doesn't exist
            Boolean wReCreated = shapeList == null;
            // The set is created on first use, with the same comparer as the other scene
            // collections.
            if (shapeList == null) { shapeList = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>()); }

            //Add Shape
            Add<IShape>(shapeList, inShape, inRegister, inContext, "ShapeList", PropertyModifications.CollectionItem, inManageUndoRedo);

            //Trigger event
            if (wReCreated) { OnPropertyChanged("ShapeList", PropertyModifications.CollectionItem); }
        }
        /// <summary>
        ///     Removes the shape, inShape, to the collection.  Any objects attached to the 
        ///     shape will be unregistered in the scene if no other objects in a scene reference the object.
        /// </summary>
        /// <param name="inShape">The shape to unregister</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        /// <returns>Whether the shape was removed</returns>
        public Boolean RemoveShape(IShape inShape, Boolean inManageUndoRedo)
        {
            return Remove(shapeList, inShape, "ShapeList", PropertyModifications.CollectionItem, inManageUndoRedo);
        }



        /// <summary>
        ///     Adds an spatial mapping result, inSpatialMappingResult, to the collection.
        /// </summary>
        /// <param name="inSpatialMappingResult">The spatial mapping result to register</param>
        /// <param name="inRegister">Whether to also register contents</param>
        /// <param name="inContext">Optional context for registration</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        public void AddSpatialMappingResult(ISpatialMappingResult inSpatialMappingResult, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            //Recreate the list if it doesn't exist
            bool wReCreated = spatialMappingResultList == null;
            // The set is created on first use. The extra notification after the add fires only on
            // the call that created it.
            if (spatialMappingResultList == null) { spatialMappingResultList = new HashSet<ISpatialMappingResult>(new SceneObjectReferenceEqualityComparer<ISpatialMappingResult>()); }

            //Add SpatialMappingResult
            Add(spatialMappingResultList, inSpatialMappingResult, inRegister, inContext, "SpatialMappingResultList", PropertyModifications.CollectionItem, inManageUndoRedo);

            //Trigger event
            if (wReCreated) { OnPropertyChanged("SpatialMappingResultList", PropertyModifications.CollectionItem); }
        }

        /// <summary>
        ///     Removes the spatial mapping result, inSpatialMappingResult, to the collection.  Any objects attached to the 
        ///     spatial mapping result will be unregistered in the scene if no other objects in a scene reference the object.
        /// </summary>
        /// <param name="inSpatialMappingResult">The spatial mapping result to unregister</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        /// <returns>Whether the spatial mapping result was removed</returns>
        public Boolean RemoveSpatialMappingResult(ISpatialMappingResult inSpatialMappingResult, bool inManageUndoRedo)
        {
            return Remove(spatialMappingResultList, inSpatialMappingResult, "SpatialMappingResultList", PropertyModifications.CollectionItem, inManageUndoRedo);
        }

        /// <summary>
        ///     Removes all spatial mapping results
        /// </summary>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        /// <returns>Whether the spatial mapping result was removed</returns>
        public Boolean ClearSpatialMappingResult(bool inManageUndoRedo)
        {
            // A collection that was never created counts as already cleared, so this returns true.
            if (spatialMappingResultList == null) { return true; }
            bool wAllCleared = true;
            // Each pass removes the current first item instead of enumerating the set, because a
            // HashSet cannot be modified while it is being enumerated.
            while (spatialMappingResultList.Count > 0)
            {
                // The results are combined with &=, so a single failed removal makes the result
                // false while later items are still attempted.
                wAllCleared &= Remove(spatialMappingResultList, spatialMappingResultList.First(), "SpatialMappingResultList", PropertyModifications.CollectionItem, inManageUndoRedo);
            }
            return wAllCleared;
        }




        /// <summary>
        ///     Adds an gathering place, inGatheringPlace, to the collection.  Any objects attached to the gathering place
        ///     will be registered in the scene.
        /// </summary>
        /// <param name="inGatheringPlace">The gathering place to register</param>
        /// <param name="inRegister">Whether to also register contents</param>
        /// <param name="inContext">Optional context for registration</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        public void AddGatheringPlace(IGatheringPlace inGatheringPlace, Boolean inRegister, HandleContext inContext, Boolean inManageUndoRedo)
        {
            //Recreate the list if it doesn't exist
            Boolean wReCreated = gatheringPlaceList == null;
            // The set is created on first use, with the same comparer as the other scene
            // collections.
            if (gatheringPlaceList == null) { gatheringPlaceList = new HashSet<IGatheringPlace>(new SceneObjectReferenceEqualityComparer<IGatheringPlace>()); }

            //Add GatheringPlace
            Add<IGatheringPlace>(gatheringPlaceList, inGatheringPlace, inRegister, inContext, "GatheringPlaceList", PropertyModifications.CollectionItem, inManageUndoRedo);

            //Trigger event
            if (wReCreated) { OnPropertyChanged("GatheringPlaceList", PropertyModifications.CollectionItem); }
        }
        /// <summary>
        ///     Removes the gathering place, inGatheringPlace, to the collection.  Any objects attached to the 
        ///     gathering place will be unregistered in the scene if no other objects in a scene reference the object.
        /// </summary>
        /// <param name="inGatheringPlace">The gathering place to unregister</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        /// <returns>Whether the gathering place was removed</returns>
        public Boolean RemoveGatheringPlace(IGatheringPlace inGatheringPlace, Boolean inManageUndoRedo)
        {
            return Remove(gatheringPlaceList, inGatheringPlace, "GatheringPlaceList", PropertyModifications.CollectionItem, inManageUndoRedo);
        }



        /// <summary>
        ///     Adds an kinematic, inKinematic, to the collection.  Any objects attached to the 
        ///     kinematic will be registered in the scene.
        /// </summary>
        /// <param name="inKinematic">The kinematic to register</param>
        /// <param name="inRegister">Whether to also register contents</param>
        /// <param name="inContext">Optional context for registration</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        public void AddKinematic(Kinematic inKinematic, Boolean inRegister, HandleContext inContext, Boolean inManageUndoRedo)
        {
            //Recreate the list if it doesn't exist
            Boolean wReCreated = kinematicList == null;
            // The set is created on first use, with the same comparer as the other scene
            // collections.
            if (kinematicList == null) { kinematicList = new HashSet<Kinematic>(new SceneObjectReferenceEqualityComparer<Kinematic>()); }

            //Add Kinematic
            Add<Kinematic>(kinematicList, inKinematic, inRegister, inContext, "KinematicList", PropertyModifications.CollectionItem, inManageUndoRedo);

            //Trigger event
            if (wReCreated) { OnPropertyChanged("KinematicList", PropertyModifications.CollectionItem); }
        }
        /// <summary>
        ///     Removes the kinematic, inKinematic, to the collection.  Any objects attached to the 
        ///     kinematic will be unregistered in the scene if no other objects in a scene reference the object.
        /// </summary>
        /// <param name="inKinematic">The kinematic to unregister</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        /// <returns>Whether the kinematic was removed</returns>
        public Boolean RemoveKinematic(Kinematic inKinematic, Boolean inManageUndoRedo)
        {
            return Remove(kinematicList, inKinematic, "KinematicList", PropertyModifications.CollectionItem, inManageUndoRedo);
        }

        /// <summary>
        /// Resets all Kinematics, ie. moves them to their original positions.
        /// </summary>
        public void ResetKinematics()
        {
            // Kinematics without a handle, or whose handle has no generated IKinematicHandle, are
            // skipped and keep their current position.
            foreach (Kinematic kinematic in KinematicList)
            {
                if (kinematic.Handle != null)
                {
                    IKinematicHandle handleInstance = kinematic.Handle.GetGeneratedObject<IKinematicHandle>();
                    if (handleInstance != null)
                    {
                        handleInstance.Reset();
                    }
                }
            }
        }



        /// <summary>
        ///     Adds an annotation, inAnnotation, to the collection.  Any objects attached to the annotation
        ///     will be registered in the scene.
        /// </summary>
        /// <param name="inAnnotation">The annotation to register</param>
        /// <param name="inRegister">Whether to also register contents</param>
        /// <param name="inContext">Optional context for registration</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        public void AddAnnotation(IAnnotation inAnnotation, Boolean inRegister, HandleContext inContext, Boolean inManageUndoRedo)
        {
            //Recreate the list if it doesn't exist
            Boolean wReCreated = annotationList == null;
            // The set is created on first use, with the same comparer as the other scene
            // collections.
            if (annotationList == null) { annotationList = new HashSet<IAnnotation>(new SceneObjectReferenceEqualityComparer<IAnnotation>()); }

            //Add Annotation
            Add<IAnnotation>(annotationList, inAnnotation, inRegister, inContext, "AnnotationList", PropertyModifications.Annotations, inManageUndoRedo);

            //Trigger event
            if (wReCreated) { OnPropertyChanged("AnnotationList", PropertyModifications.Annotations); }
        }
        /// <summary>
        ///     Removes the annotation, inAnnotationy, to the collection.  Any objects attached to the annotation
        ///     will be unregistered in the scene if no other objects in a scene reference the object.
        /// </summary>
        /// <param name="inAnnotation">The annotation to unregister</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        /// <returns>Whether the annotation was removed</returns>
        public Boolean RemoveAnnotation(IAnnotation inAnnotation, Boolean inManageUndoRedo)
        {
            // Removal uses the same modification kind as AddAnnotation, so listeners can tell
            // annotation changes apart from other collection changes.
            return Remove(annotationList, inAnnotation, "AnnotationList", PropertyModifications.Annotations, inManageUndoRedo);
        }

        #endregion

        #region ArEnvironment management

        /// <summary>
        ///     Adds an ArEnvironment, inArEnvironment, to the collection.  Any objects attached to the 
        ///     ArEnvironment will be registered in the scene.
        /// </summary>
        /// <remarks>This is a custom version for Managing Undo and Redo</remarks>
        /// <param name="inArEnvironment">The ArEnvironment to register</param>
        /// <param name="inRegister">Whether to also register contents</param>
        /// <param name="inContext">Optional context for registration</param>
        public Boolean AddArEnvironment(IArEnvironment inArEnvironment, Boolean inRegister, HandleContext inContext)
        {
            //Recreate the list if it doesn't exist
            Boolean wReCreated = arEnvironmentList == null;
            if (arEnvironmentList == null) { arEnvironmentList = new HashSet<IArEnvironment>(new SceneObjectReferenceEqualityComparer<IArEnvironment>()); }

            //Prepare undo/redo recording
            IUndoRedoManager wUndoRedoManager = UndoRedoManager;
            // In this overload, undo recording depends on inRegister, because it has no
            // inManageUndoRedo flag. An unregistered add is never recorded, even while recording
            // is on.
            Boolean wPushActions = inRegister && UndoRedoRecording && wUndoRedoManager != null && wUndoRedoManager.CanPushAction();
            Boolean wClosingNecessary = false;
            if (wPushActions)
            {
                // OpenListAction reports whether this call opened a new group. The group is closed
                // further down only in that case, so a group opened by an outer caller stays open
                // for that caller to close.
                wClosingNecessary = wUndoRedoManager.OpenListAction();
            }

            //Register ArEnvironment
            inArEnvironment.SetParent(this, wPushActions);
            AddByReference<IArEnvironment>(arEnvironmentList, inArEnvironment,
                (a, b) =>
                {
                    // Both notifications go to the same property with the same modification kind.
                    // Listeners see two identical events for each add done through this path.
                    OnPropertyChanged("ArEnvironmentList", PropertyModifications.CollectionItem);
                    OnPropertyChanged("ArEnvironmentList", PropertyModifications.CollectionItem);
                }, "ArEnvironmentList", PropertyModifications.CollectionItem,
                wPushActions);

            //Create list of referenced assemblies and shapes
            HashSet<GalriVo.Geometry.Assemblies.IAssembly> wReferencedAssemblies = new HashSet<GalriVo.Geometry.Assemblies.IAssembly>(new SceneObjectReferenceEqualityComparer<GalriVo.Geometry.Assemblies.IAssembly>());
            HashSet<IShape> wReferencedShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            // Fills both sets with every assembly and shape reachable from the environment.
            // Because of the comparers, an object reached twice is kept once, so each one is
            // parented, recorded and registered only once.
            inArEnvironment.GetRecursively(wReferencedAssemblies, wReferencedShapes);

            //Set parent of shapes
            foreach (IShape wShape in wReferencedShapes)
            {
                // Only shapes without a parent are given the environment as parent. A shape
                // already owned elsewhere keeps its owner and is still registered below.
                if (wShape.Parent == null) { wShape.SetParent(inArEnvironment, wPushActions); }
            }

            //Set parent of assemblies
            foreach (GalriVo.Geometry.Assemblies.IAssembly wAssembly in wReferencedAssemblies)
            {
                // The rule for shapes applies here too: an assembly that already has a parent
                // keeps it.
                if (wAssembly.Parent == null) { wAssembly.SetParent(inArEnvironment, wPushActions); }
            }

            //Update Materials and textures
            if (wReferencedShapes.Count > 0)
            {
                foreach (IShape wShape in wReferencedShapes)
                {
                    IMaterial wAddedMaterial = wShape.Material;
                    if (wAddedMaterial != null)
                    {
                        // When the scene already holds a similar material, the shape is switched
                        // to it so duplicates are not kept. This happens only when neither
                        // material is a default, and it is skipped when both are already the same
                        // instance. In this branch no new material or texture joins the scene
                        // lists.
                        if (TryFindSimilar(wAddedMaterial, out IMaterial wExistingMaterial))
                        {
                            if (!wExistingMaterial.IsDefault && !wAddedMaterial.IsDefault)
                            {
                                if (wExistingMaterial != wAddedMaterial)
                                {
                                    wShape.SetMaterial(wExistingMaterial, wPushActions);
                                }
                            }
                        }
                        else
                        {
                            // The texture joins the texture list before the material that uses it.
                            // A material never ends up listed while its texture is not.
                            ITexture wAddedTexture = wAddedMaterial.Texture;
                            if (wAddedTexture != null)
                            {
                                AddByReference<ITexture>(textureList, wAddedTexture,
                                    (a, b) => { OnPropertyChanged("TextureList", PropertyModifications.Models); },
                                    "TextureList", PropertyModifications.Models, wPushActions);
                            }
                            AddByReference<IMaterial>(materialList, wAddedMaterial,
                                (a, b) => { OnPropertyChanged("MaterialList", PropertyModifications.Materials); }, "MaterialList", PropertyModifications.Materials,
                                wPushActions);
                        }
                    }
                }
            }

            //Record registration of all contents
            if (wPushActions)
            {
                // Registrations are recorded in this order: the environment, then assemblies,
                // textures, materials and shapes. The recording on removal runs in the reverse
                // order, so undo and redo rebuild dependencies before their dependents.
                wUndoRedoManager.PushAction(new RegistrationAction(inArEnvironment, this, true));
                foreach (GalriVo.Geometry.Assemblies.IAssembly wAssembly in wReferencedAssemblies)
                {
                    wUndoRedoManager.PushAction(new RegistrationAction(wAssembly, this, true));
                }
                // Each shape is visited three times so that all textures are recorded before any
                // material, and all materials before any shape. Folding this into one loop would
                // interleave the kinds and break that order.
                if (wReferencedShapes.Count > 0)
                {
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        IMaterial wAddedMaterial = wShape.Material;
                        if (wAddedMaterial != null)
                        {
                            ITexture wAddedTexture = wAddedMaterial.Texture;
                            if (wAddedTexture != null)
                            {
                                // A texture shared by several shapes is recorded once for each
                                // shape that refers to it, since only the shapes are deduplicated.
                                wUndoRedoManager.PushAction(new RegistrationAction(wAddedTexture, this, true));
                            }
                        }
                    }
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        IMaterial wAddedMaterial = wShape.Material;
                        if (wAddedMaterial != null)
                        {
                            wUndoRedoManager.PushAction(new RegistrationAction(wAddedMaterial, this, true));
                        }
                    }
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        wUndoRedoManager.PushAction(new RegistrationAction(wShape, this, true));
                    }
                }
                // This closes the group only if this call opened it. All registrations recorded
                // above then undo as one step.
                if (wClosingNecessary)
                {
                    wUndoRedoManager.CloseListAction();
                }
            }

            //Register all contents
            if (inRegister)
            {
                // The registration order matches the recorded order: environment, assemblies,
                // textures, materials, shapes.
                inArEnvironment.Register(this, inContext);
                foreach (GalriVo.Geometry.Assemblies.IAssembly wAssembly in wReferencedAssemblies)
                {
                    wAssembly.Register(this, inContext);
                }
                if (wReferencedShapes.Count > 0)
                {
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        IMaterial wAddedMaterial = wShape.Material;
                        if (wAddedMaterial != null)
                        {
                            ITexture wAddedTexture = wAddedMaterial.Texture;
                            if (wAddedTexture != null)
                            {
                                // As with recording, a shared texture or material is passed to
                                // Register once for each shape that uses it.
                                wAddedTexture.Register(this, inContext);
                            }
                        }
                    }
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        IMaterial wAddedMaterial = wShape.Material;
                        if (wAddedMaterial != null)
                        {
                            wAddedMaterial.Register(this, inContext);
                        }
                    }
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        wShape.Register(this, inContext);
                    }
                }
            }

            //Trigger event
            if (wReCreated)
            {
                // The list-created notification fires only on the call that created the set, after
                // the add and its own notifications.
                OnPropertyChanged("ArEnvironmentList", PropertyModifications.CollectionItem);
            }
            // This overload always returns true. It has no failure path of its own.
            return true;
        }

        /// <summary>
        ///     Adds an ArEnvironment, inArEnvironment, to the collection.  Any objects attached to the 
        ///     ArEnvironment will be registered in the scene.
        /// </summary>
        /// <param name="inArEnvironment">The ArEnvironment to register</param>
        /// <param name="inRegister">Whether to also register contents</param>
        /// <param name="inContext">Optional context for registration</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        public void AddArEnvironment(IArEnvironment inArEnvironment, Boolean inRegister, HandleContext inContext, Boolean inManageUndoRedo)
        {
            //Recreate the list if it doesn't exist
            Boolean wReCreated = arEnvironmentList == null;
            // This overload uses the shared Add helper. It does none of the parenting, material
            // merging or ordered registration of contents that the overload above performs.
            if (arEnvironmentList == null) { arEnvironmentList = new HashSet<IArEnvironment>(new SceneObjectReferenceEqualityComparer<IArEnvironment>()); }

            //Add ArEnvironment
            Add<IArEnvironment>(arEnvironmentList, inArEnvironment, inRegister, inContext, "ArEnvironmentList", PropertyModifications.CollectionItem, inManageUndoRedo);

            //Trigger event
            if (wReCreated) { OnPropertyChanged("ArEnvironmentList", PropertyModifications.CollectionItem); }
        }
        /// <summary>
        ///     Removes the ArEnvironment, inArEnvironment, to the collection.  Any objects attached to the 
        ///     ArEnvironment will be unregistered in the scene if no other objects in a scene reference the object.
        /// </summary>
        /// <param name="inArEnvironment">The ArEnvironment to unregister</param>
        /// <param name="inManageUndoRedo">Whether to automatically record undo/redo actions</param>
        /// <returns>Whether the ArEnvironment was removed</returns>
        public Boolean RemoveArEnvironment(IArEnvironment inArEnvironment, Boolean inManageUndoRedo)
        {
            // With no collection or an unknown environment, this returns false before anything is
            // collected, recorded or unregistered.
            if (arEnvironmentList == null) { return false; }
            if (!arEnvironmentList.Contains(inArEnvironment)) { return false; }

            //Prepare undo/redo recording
            IUndoRedoManager wUndoRedoManager = UndoRedoManager;
            // Unlike the add overload, recording here also needs the environment to have a handle.
            // An environment without a handle is removed without undo actions for its contents.
            Boolean wPushActions = inManageUndoRedo && inArEnvironment.Handle != null && UndoRedoRecording && wUndoRedoManager != null && wUndoRedoManager.CanPushAction();
            Boolean wClosingNecessary = false;

            //Create list of referenced assemblies and shapes
            HashSet<GalriVo.Geometry.Assemblies.IAssembly> wReferencedAssemblies = new HashSet<GalriVo.Geometry.Assemblies.IAssembly>(new SceneObjectReferenceEqualityComparer<GalriVo.Geometry.Assemblies.IAssembly>());
            HashSet<IShape> wReferencedShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            // The contents are collected before anything is unregistered, because unregistering
            // could change what the environment reports.
            inArEnvironment.GetRecursively(wReferencedAssemblies, wReferencedShapes);


            //Record unregistration of all contents
            if (wPushActions)
            {
                //open list
                wClosingNecessary = wUndoRedoManager.OpenListAction();

                //add shape undo actions 
                if (wReferencedShapes.Count > 0)
                {
                    // Unregistrations are recorded in the reverse of the add order: shapes,
                    // materials, textures, assemblies, then the environment. Undoing replays them
                    // backwards, so textures come back before materials and materials before
                    // shapes.
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        wUndoRedoManager.PushAction(new RegistrationAction(wShape, this, false));
                    }
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        IMaterial wAddedMaterial = wShape.Material;
                        if (wAddedMaterial != null)
                        {
                            wUndoRedoManager.PushAction(new RegistrationAction(wAddedMaterial, this, false));
                        }
                    }
                    foreach (IShape wShape in wReferencedShapes)
                    {
                        IMaterial wAddedMaterial = wShape.Material;
                        if (wAddedMaterial != null)
                        {
                            ITexture wAddedTexture = wAddedMaterial.Texture;
                            if (wAddedTexture != null)
                            {
                                wUndoRedoManager.PushAction(new RegistrationAction(wAddedTexture, this, false));
                            }
                        }
                    }
                }

                //add assembly undo actions
                foreach (GalriVo.Geometry.Assemblies.IAssembly wAssembly in wReferencedAssemblies)
                {
                    // Assemblies are recorded after all shape-related actions and before the
                    // environment itself.
                    wUndoRedoManager.PushAction(new RegistrationAction(wAssembly, this, false));
                }

                //add ar undo action
                wUndoRedoManager.PushAction(new RegistrationAction(inArEnvironment, this, false));
            }

            //Unregister shapes
            if (wReferencedShapes.Count > 0)
            {
                // Unregistration follows the same order as the recording: shapes first, then the
                // materials and textures they use, then assemblies, then the environment.
                foreach (IShape wShape in wReferencedShapes)
                {
                    // A null handle is treated as not registered, so that object is skipped rather
                    // than unregistered.
                    if (wShape.Handle != null)
                    {
                        wShape.Unregister(this);
                    }
                }
                foreach (IShape wShape in wReferencedShapes)
                {
                    IMaterial wAddedMaterial = wShape.Material;
                    if (wAddedMaterial != null)
                    {
                        if (wAddedMaterial.Handle != null)
                        {
                            // A material or texture shared by several shapes is looked at once for
                            // each shape. After the first pass its handle check decides whether
                            // Unregister is called again.
                            wAddedMaterial.Unregister(this);
                        }
                    }
                }
                foreach (IShape wShape in wReferencedShapes)
                {
                    IMaterial wAddedMaterial = wShape.Material;
                    if (wAddedMaterial != null)
                    {
                        ITexture wAddedTexture = wAddedMaterial.Texture;
                        if (wAddedTexture != null)
                        {
                            if (wAddedTexture.Handle != null)
                            {
                                wAddedTexture.Unregister(this);
                            }
                        }
                    }
                }
            }

            //Unregister assemblies
            foreach (GalriVo.Geometry.Assemblies.IAssembly wAssembly in wReferencedAssemblies)
            {
                if (wAssembly.Handle != null)
                {
                    wAssembly.Unregister(this);
                }
            }

            //Unregister ArEnvironment
            if (inArEnvironment.Handle != null)
            {
                // The environment is unregistered last, after everything it contains.
                inArEnvironment.Unregister(this);
            }


            //Update Materials and textures
            if (wReferencedShapes.Count > 0)
            {
                // The materials and textures are removed from the scene lists only after
                // everything has been unregistered.
                foreach (IShape wShape in wReferencedShapes)
                {
                    IMaterial wRemovedMaterial = wShape.Material;
                    if (wRemovedMaterial != null)
                    {
                        // A material is removed only while it is still in the list. A material
                        // shared by several of these shapes is therefore removed on its first
                        // visit and skipped after that.
                        if (materialList.Contains(wRemovedMaterial))
                        {
                            this.Remove(materialList, wRemovedMaterial,
                                (a, b) => { OnPropertyChanged("MaterialList", PropertyModifications.Materials); }, "MaterialList", inManageUndoRedo);
                            // The texture is removed only along with its material. A material that
                            // was merged away or already gone leaves its texture in the list.
                            ITexture wRemovedTexture = wRemovedMaterial.Texture;
                            if (wRemovedTexture != null)
                            {
                                // The Contains check stops a texture shared by several materials
                                // from being removed more than once.
                                if (textureList.Contains(wRemovedTexture))
                                {
                                    this.Remove(textureList, wRemovedTexture,
                                        (a, b) => { OnPropertyChanged("TextureList", PropertyModifications.Models); }, "TextureList", inManageUndoRedo);
                                }
                            }
                        }

                    }
                }
            }


            //Remove ArEnvironment from the collection
            this.Remove(arEnvironmentList, inArEnvironment,
                (a, b) => { OnPropertyChanged("ArEnvironmentList", PropertyModifications.CollectionItem); }, "ArEnvironmentList", inManageUndoRedo);


            //Close undo/redo recording
            if (wClosingNecessary)
            {
                // This closes the group only if this call opened it, so the whole removal undoes
                // as one step.
                wUndoRedoManager.CloseListAction();
            }
            // Once the environment was found in the collection, the method returns true whether or
            // not undo actions were recorded.
            return true;
        }
        #endregion
    }
}
