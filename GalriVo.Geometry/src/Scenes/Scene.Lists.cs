/*
 * Keeps the scene's reference collections and builds a spatial extent tree over the scene's
 * shapes. GetShapesTree calls GetTree, which takes the candidate shapes from AllShapes, optionally
 * removes those tied to one assembly, converts each shape's box to absolute coordinates and fills
 * a StaticExtentTree. Each collection follows one pattern: a public property whose setter records
 * undo/redo through SetByReferences, and a Raw setter that only updates back references.
 * Collections with IDs also expose an int[] property that the data contract serializer uses in
 * place of the object sets. Each set is rebuilt with SceneObjectReferenceEqualityComparer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

using GalriVo.Geometry.Algos.Trees;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Parameters;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.SpatialMappingResult;

using GalriVo.Base.Actions;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Attributes;

namespace GalriVo.Geometry.Scenes
{
    public partial class Scene : SceneObject
    {
        #region -- Public methods --

        /// <summary>
        /// Builds a fresh tree on each call with nothing excluded; the tree reflects the scene at
        /// call time and is not cached.
        /// </summary>
        public StaticExtentTree<IShape> GetShapesTree()
        {
            return GetTree(null);
        }

        /// <summary>
        /// Same as the parameterless overload, but leaves out the shapes tied to the given
        /// assembly, for example so the assembly's own shapes don't appear as obstacles when it is
        /// queried against the rest of the scene.
        /// </summary>
        public StaticExtentTree<IShape> GetShapesTree(IAssembly inAssemblyToExclude)
        {
            return GetTree(inAssemblyToExclude);
        }

        #endregion -- Public methods --

        #region -- Private methods --
        /// <summary>
        /// A null assembly skips the exclusion step entirely. An empty scene yields an empty tree
        /// rather than null.
        /// </summary>
        private StaticExtentTree<IShape> GetTree(IAssembly inAssemblyToExclude)
        {
            var shapes = AllShapes();
            // Both lists are sized from the count before exclusion, so they may hold spare
            // capacity; they are filled in lockstep, so index i of the extents always belongs to
            // index i of the references.
            var shapesAbsoluteExtents = new List<Range3D>(shapes.Count);
            var shapesReferences = new List<IShape>(shapes.Count);
            if (inAssemblyToExclude != null)
            {
                // exclude from shapes list the shapes dependent to received assembly to empty it
                shapes.ExceptWith(inAssemblyToExclude.GetDependantShapes());

                // The recursive walk fills this set rather than returning one; using the same
                // comparer as the scene set keeps ExceptWith matching shapes the same way
                // AllShapes added them.
                var dependantShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
                inAssemblyToExclude.GetShapesRecursively(dependantShapes);
                shapes.ExceptWith(dependantShapes);
            }
            
            // Enumeration order of the HashSet decides the order passed to Fill; the pairing
            // between extent and shape is what matters, not the order.
            foreach (var shape in shapes)
            {
                // The box is relative to the shape's own frame; it must be moved into scene space
                // before insertion, or shapes in different frames could not be compared in one
                // tree.
                var absoluteExtent = shape.GetRelativeBox();
                absoluteExtent = absoluteExtent.ToAbsolute(shape.AbsoluteDisplayPositioningFrame);
                shapesAbsoluteExtents.Add(absoluteExtent);
                shapesReferences.Add(shape);
            }

            var tree = new StaticExtentTree<IShape>();
            // The extents and the shape references are handed over as two parallel lists of equal
            // length.
            tree.Fill(shapesAbsoluteExtents, shapesReferences, true);
            return tree;
        }

        /// <summary>
        /// Gathers shapes from two sources: every qualifying assembly found recursively from the
        /// top-level assemblies, and the spatial mapping result list. If both lists are null, the
        /// result is an empty set.
        /// </summary>
        private HashSet<IShape> AllShapes()
        {
            // The comparer makes a shape reachable through more than one assembly count once,
            // under that comparer's notion of equality.
            var allShapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());

            if (assemblyList != null)
            {
                // get all the assemblies in scene (visible and spatial mapping results)

                HashSet<IAssembly> assemblies = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
                // The predicate passed here keeps non-ghost assemblies that are visible or are
                // spatial mapping results. Each top-level assembly adds into the same shared set,
                // so overlapping hierarchies are not duplicated.
                foreach (var assembly in assemblyList)
                {
                    assembly.GetAssembliesRecursively(
                        assemblies,
                        s => (s.IsSpatialMappingResult || s.IsVisible) && !s.IsGhost);
                }

                // get the shapes of all the assemblies
                foreach (var assembly in assemblies)
                {
                    // Shapes are read by index through ShapesCount and GetShape instead of being
                    // enumerated.
                    for (int i = 0; i < assembly.ShapesCount; i++)
                    {
                        var shape = assembly.GetShape(i);
                        // The shape gets the same test as its assembly. Example: a hidden shape
                        // that is a spatial mapping result and not a ghost is kept, while a
                        // visible ghost shape is dropped.
                        if (!shape.IsGhost && (shape.IsVisible || shape.IsSpatialMappingResult))
                        {
                            allShapes.Add(shape);
                        }
                    }
                }
            }

            // add the shapes of the spatial mapping results
            if (spatialMappingResultList != null)
            {
                // These entries are added without the ghost or visibility test applied to assembly
                // shapes.
                allShapes.UnionWith(spatialMappingResultList);
            }

            return allShapes;
        }

        #endregion -- Private methods --

        #region -- Assemblies: HashSet<Assembly> with ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IAssembly> AssemblyList
        {
            // Returns the live set, not a copy, so edits made through it bypass undo/redo and
            // change notification.
            get { return assemblyList; }

            // Assigning the property always records undo/redo; callers that must not record use
            // SetAssemblyList with false.
            set { SetAssemblyList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetAssemblyList(HashSet<IAssembly> inValue, bool inManageUndoRedo)
        {
            // SetByReferences receives the old set, the new set and an apply callback. The
            // callback is the only place the field changes on this path, and it raises the change
            // notification right after.
            this.SetByReferences(
                assemblyList,
                inValue,
                v =>
                {
                    assemblyList = v;
                    OnPropertyChanged(nameof(AssemblyList), PropertyModifications.References);
                },
                nameof(AssemblyList),
                PropertyModifications.References,
                inManageUndoRedo);
        }

        /// <summary>
        /// Updates back references and swaps the field without recording undo/redo or raising
        /// OnPropertyChanged. The old set is passed explicitly, so it is read before the field is
        /// overwritten.
        /// </summary>
        public void SetAssemblyListRaw(HashSet<IAssembly> inValue)
        {
            this.ModifyBackReferencesRaw(assemblyList, inValue, nameof(AssemblyList), PropertyModifications.References);
            assemblyList = inValue;
        }

        /// <summary>
        /// Serialized form of AssemblyList. The getter returns null when the set is null, so a null
        /// list round-trips as null.
        /// </summary>
        [DataMember]
        public int[] AssemblyIds
        {
            get => assemblyList?.ToRefIds();
            set
            {
                // A null array leaves the current set untouched instead of clearing it.
                if (value == null)
                    return;

                // The field is replaced before ResolveReferences runs, because the callback adds
                // into whatever set the field holds when it is invoked. This path records no
                // undo/redo and raises no change notification.
                assemblyList = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
                ResolveReferences(value, assemblyList, (i, r) => assemblyList.Add((IAssembly)r), nameof(AssemblyList), PropertyModifications.References);
            }
        }

        #endregion -- Assemblies --
        
        #region -- Shapes: HashSet<Shape> with ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IShape> ShapeList
        {
            // Returns the live set; mutating it directly skips undo/redo and notification.
            get { return shapeList; }

            // The setter always records undo/redo; SetShapeList lets a caller turn that off.
            set { SetShapeList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetShapeList(HashSet<IShape> inValue, bool inManageUndoRedo)
        {
            // Same flow as SetAssemblyList: SetByReferences decides how to apply and record the
            // change, and the callback stores the set and raises ShapeList as a References change.
            this.SetByReferences(shapeList, inValue, v =>
            {
                shapeList = v;
                OnPropertyChanged(nameof(ShapeList), PropertyModifications.References);
            }, nameof(ShapeList), PropertyModifications.References, inManageUndoRedo);
        }

        /// <summary>
        /// Back references are adjusted from old to new before the field is replaced; nothing is
        /// recorded for undo/redo.
        /// </summary>
        public void SetShapeListRaw(HashSet<IShape> inValue)
        {
            this.ModifyBackReferencesRaw(shapeList, inValue, nameof(ShapeList), PropertyModifications.References);
            shapeList = inValue;
        }

        /// <summary>
        /// The array of reference IDs stored in place of the object set during serialization.
        /// </summary>
        [DataMember]
        public int[] ShapeIds
        {
            get => shapeList?.ToRefIds();
            set
            {
                // Null input keeps the existing set; it does not reset it.
                if (value == null)
                    return;

                // Each resolved object is cast to IShape as it is added; an object of another type
                // makes the cast throw.
                shapeList = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
                ResolveReferences(value, shapeList, (i, r) => shapeList.Add((IShape)r), nameof(ShapeList), PropertyModifications.References);
            }
        }
        #endregion -- Shapes --

        #region -- Kinematics: HashSet<Kinematic> with no ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<Kinematic> KinematicList
        {
            // Kinematics are exposed only through this property and its explicit setter.
            get { return kinematicList; }

            // Always records undo/redo; use SetKinematicList to choose otherwise.
            set { SetKinematicList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetKinematicList(HashSet<Kinematic> inValue, bool inManageUndoRedo)
        {
            // Changes are applied through the callback, which stores the new set and raises
            // KinematicList as a References change.
            this.SetByReferences(kinematicList,
                inValue,
                v =>
                {
                    kinematicList = v;
                    OnPropertyChanged(nameof(KinematicList), PropertyModifications.References);
                },
                nameof(KinematicList),
                PropertyModifications.References,
                inManageUndoRedo);
        }

        #endregion -- Kinematics --

        #region -- Animation : HashSet<Animation> with no ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<Animation> AnimationList
        {
            // Returns the live set without copying it.
            get { return animationList; }

            // Always records undo/redo; use SetAnimationList to choose otherwise.
            set { SetAnimationList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetAnimationList(HashSet<Animation> inValue, bool inManageUndoRedo)
        {
            // The callback stores the set and raises AnimationList as a References change.
            this.SetByReferences(animationList,
                inValue,
                v =>
                {
                    animationList = v;
                    OnPropertyChanged(nameof(AnimationList), PropertyModifications.References);
                },
                nameof(AnimationList),
                PropertyModifications.References,
                inManageUndoRedo);
        }

        /// <summary>
        /// Adjusts back references from the old set to the new one, then stores the new set, with
        /// no undo/redo and no notification.
        /// </summary>
        public void SetAnimationListRaw(HashSet<Animation> inValue)
        {
            this.ModifyBackReferencesRaw(animationList, inValue, nameof(AnimationList), PropertyModifications.References);
            animationList = inValue;
        }

        #endregion -- Animations --

        #region -- Configurations: HashSet<Configuration> with no ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<Configuration> ConfigurationList
        {
            // Returns the live set without copying it.
            get { return configurationList; }

            // Always records undo/redo; use SetConfigurationList to choose otherwise.
            set { SetConfigurationList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetConfigurationList(HashSet<Configuration> inValue, bool inManageUndoRedo)
        {
            // The callback stores the set and raises ConfigurationList as a References change.
            this.SetByReferences(configurationList,
                inValue,
                v =>
                {
                    configurationList = v;
                    OnPropertyChanged(nameof(ConfigurationList), PropertyModifications.References);
                },
                nameof(ConfigurationList),
                PropertyModifications.References,
                inManageUndoRedo);
        }

        /// <summary>
        /// Back references first, then the field; no undo/redo or notification.
        /// </summary>
        public void SetConfigurationListRaw(HashSet<Configuration> inValue)
        {
            this.ModifyBackReferencesRaw(configurationList, inValue, nameof(ConfigurationList), PropertyModifications.References);
            configurationList = inValue;
        }

        #endregion -- Configurations --

        #region -- Layers: HashSet<Layer> with no ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<Layer> LayerList
        {
            // Returns the live set without copying it.
            get { return layerList; }

            // Always records undo/redo; use SetLayerList to choose otherwise.
            set { SetLayerList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetLayerList(HashSet<Layer> inValue, bool inManageUndoRedo)
        {
            // The callback stores the set and raises LayerList as a References change.
            this.SetByReferences(layerList,
                inValue,
                v =>
                {
                    layerList = v;
                    OnPropertyChanged(nameof(LayerList), PropertyModifications.References);
                },
                nameof(LayerList),
                PropertyModifications.References,
                inManageUndoRedo);
        }

        /// <summary>
        /// Back references first, then the field; no undo/redo or notification.
        /// </summary>
        public void SetLayerListRaw(HashSet<Layer> inValue)
        {
            this.ModifyBackReferencesRaw(layerList, inValue, nameof(LayerList), PropertyModifications.References);
            layerList = inValue;
        }

        #endregion -- Layers --

        #region -- Materials : HashSet<Material> with ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IMaterial> MaterialList
        {
            // Returns the live set without copying it.
            get { return materialList; }

            // Always records undo/redo; use SetMaterialList to choose otherwise.
            set { SetMaterialList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetMaterialList(HashSet<IMaterial> inValue, bool inManageUndoRedo)
        {
            // Materials use the Materials modification kind rather than References, both for
            // SetByReferences and for the notification the callback raises.
            this.SetByReferences(materialList,
                inValue,
                v =>
                {
                    materialList = v;
                    OnPropertyChanged(nameof(MaterialList), PropertyModifications.Materials);
                },
                nameof(MaterialList),
                PropertyModifications.Materials,
                inManageUndoRedo);
        }

        /// <summary>
        /// Back references are adjusted under the Materials kind before the field is replaced.
        /// </summary>
        public void SetMaterialListRaw(HashSet<IMaterial> inValue)
        {
            this.ModifyBackReferencesRaw(materialList, inValue, nameof(MaterialList), PropertyModifications.Materials);
            materialList = inValue;
        }

        /// <summary>
        /// Serialized ID form of MaterialList; a null set produces a null array.
        /// </summary>
        [DataMember]
        public int[] MaterialIds
        {
            get => materialList?.ToRefIds();
            set
            {
                if (value == null)
                    return;

                // A fresh set replaces the field before resolution so the callback fills it;
                // resolved objects must be IMaterial or the cast throws.
                materialList = new HashSet<IMaterial>(new SceneObjectReferenceEqualityComparer<IMaterial>());
                ResolveReferences(value, materialList, (i, r) => materialList.Add((IMaterial)r), nameof(MaterialList), PropertyModifications.Materials);
            }
        }

        #endregion -- Materials --

        #region -- Lights : HashSet<Light> with ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<Light> LightList
        {
            // Returns the live set without copying it.
            get { return lightList; }
            // Always records undo/redo; use SetLightList to choose otherwise.
            set { SetLightList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetLightList(HashSet<Light> inValue, bool inManageUndoRedo)
        {
            // Lights are reported under the Lights modification kind in both the recorded change
            // and the notification.
            this.SetByReferences(lightList,
                inValue,
                v =>
                {
                    lightList = v;
                    OnPropertyChanged(nameof(LightList), PropertyModifications.Lights);
                },
                nameof(LightList),
                PropertyModifications.Lights,
                inManageUndoRedo);
        }

        /// <summary>
        /// Back references are adjusted under the Lights kind before the field is replaced.
        /// </summary>
        public void SetLightListRaw(HashSet<Light> inValue)
        {
            this.ModifyBackReferencesRaw(lightList, inValue, nameof(LightList), PropertyModifications.Lights);
            lightList = inValue;
        }

        /// <summary>
        /// Serialized ID form of LightList; null in, null out on the getter.
        /// </summary>
        [DataMember]
        public int[] LightIds
        {
            get => lightList?.ToRefIds();
            set
            {
                if (value == null)
                    return;

                // The set holds the concrete Light type, so each resolved object must be a Light
                // for the cast to succeed.
                lightList = new HashSet<Light>(new SceneObjectReferenceEqualityComparer<Light>());
                ResolveReferences(value, lightList, (i, r) => lightList.Add((Light)r), nameof(LightList), PropertyModifications.Lights);
            }
        }

        #endregion -- Lights --

        #region -- Reflection probes : HashSet<ReflectionProbe> with ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IReflectionProbe> ReflectionProbeList
        {
            // Returns the live set without copying it.
            get { return reflectionProbeList; }

            // Always records undo/redo; use SetReflectionProbeList to choose otherwise.
            set { SetReflectionProbeList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetReflectionProbeList(HashSet<IReflectionProbe> inValue, bool inManageUndoRedo)
        {
            // Changes are recorded and notified under the ReflectionProbes modification kind.
            this.SetByReferences(reflectionProbeList,
                inValue,
                v =>
                {
                    reflectionProbeList = v;
                    OnPropertyChanged(nameof(ReflectionProbeList), PropertyModifications.ReflectionProbes);
                },
                nameof(ReflectionProbeList),
                PropertyModifications.ReflectionProbes,
                inManageUndoRedo);
        }

        /// <summary>
        /// Back references are adjusted under the ReflectionProbes kind before the field is
        /// replaced.
        /// </summary>
        public void SetReflectionProbeListRaw(HashSet<IReflectionProbe> inValue)
        {
            this.ModifyBackReferencesRaw(reflectionProbeList, inValue, nameof(ReflectionProbeList), PropertyModifications.ReflectionProbes);
            reflectionProbeList = inValue;
        }

        /// <summary>
        /// Serialized ID form of ReflectionProbeList.
        /// </summary>
        [DataMember]
        public int[] ReflectionProbeIds
        {
            get => reflectionProbeList?.ToRefIds();
            set
            {
                if (value == null)
                    return;

                reflectionProbeList = new HashSet<IReflectionProbe>(new SceneObjectReferenceEqualityComparer<IReflectionProbe>());
                // The cast here is to the concrete ReflectionProbe class, so a resolved object
                // that only implements IReflectionProbe makes the cast throw.
                ResolveReferences(value, reflectionProbeList, (i, r) => reflectionProbeList.Add((ReflectionProbe)r),
                    nameof(ReflectionProbeList), PropertyModifications.ReflectionProbes);
            }
        }
        
        #endregion -- Reflection probes --

        #region -- Annotations : HashSet<Annotation> with ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IAnnotation> AnnotationList
        {
            // Returns the live set without copying it.
            get { return annotationList; }
            // Always records undo/redo; use SetAnnotationList to choose otherwise.
            set { SetAnnotationList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetAnnotationList(HashSet<IAnnotation> inValue, bool inManageUndoRedo)
        {
            // The kind passed to SetByReferences is Shapes, while the callback's notification uses
            // PositionableReferences.
            this.SetByReferences(
                annotationList,
                inValue,
                v =>
                {
                    annotationList = v;
                    OnPropertyChanged(nameof(AnnotationList), PropertyModifications.PositionableReferences);
                },
                nameof(AnnotationList),
                PropertyModifications.Shapes,
                inManageUndoRedo);
        }

        /// <summary>
        /// Back references are adjusted under PositionableReferences before the field is replaced.
        /// </summary>
        public void SetAnnotationListRaw(HashSet<IAnnotation> inValue)
        {
            this.ModifyBackReferencesRaw(annotationList, inValue, nameof(AnnotationList), PropertyModifications.PositionableReferences);
            annotationList = inValue;
        }

        /// <summary>
        /// Serialized ID form of AnnotationList; a null array leaves the current set in place.
        /// </summary>
        [DataMember]
        public int[] AnnotationIds
        {
            get => annotationList?.ToRefIds();
            set
            {
                if (value == null)
                    return;

                // Resolved objects are cast to IAnnotation as they are added to the new set.
                annotationList = new HashSet<IAnnotation>(new SceneObjectReferenceEqualityComparer<IAnnotation>());
                ResolveReferences(value, annotationList, (i, r) => annotationList.Add((IAnnotation)r), nameof(AnnotationList), PropertyModifications.PositionableReferences);
            }
        }
        #endregion -- Annotations --

        #region -- GatheringPlaces: HashSet<GatheringPlace> with ID --

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IGatheringPlace> GatheringPlaceList
        {
            // Returns the live set without copying it.
            get { return gatheringPlaceList; }

            // Always records undo/redo; use SetGatheringPlaceList to choose otherwise.
            set { SetGatheringPlaceList(value, inManageUndoRedo: true); }
        }

        /// <remarks>
        /// This method is available to prevent some scenario where it is not desirable to set <see cref="ManageUndoRedo"/> to <see langword="true"/>
        /// </remarks>
        public void SetGatheringPlaceList(HashSet<IGatheringPlace> inValue, bool inManageUndoRedo)
        {
            // The callback stores the set and raises GatheringPlaceList as a References change.
            this.SetByReferences(
                gatheringPlaceList,
                inValue,
                v =>
                {
                    gatheringPlaceList = v;
                    OnPropertyChanged(nameof(GatheringPlaceList), PropertyModifications.References);
                },
                nameof(GatheringPlaceList),
                PropertyModifications.References,
                inManageUndoRedo);
        }

        /// <summary>
        /// Back references first, then the field; no undo/redo or notification.
        /// </summary>
        public void SetGatheringPlaceListRaw(HashSet<IGatheringPlace> inValue)
        {
            this.ModifyBackReferencesRaw(gatheringPlaceList, inValue, nameof(GatheringPlaceList), PropertyModifications.References);
            gatheringPlaceList = inValue;
        }

        #endregion -- GatheringPlaces --

        #region Labels

        /// <summary>
        /// Read from the resource file on each access, so it follows the resources' current
        /// culture.
        /// </summary>
        public static string LocalizedClassName => Properties.Resources.Scene_Scene;

        /// <summary>
        /// Every scene reports the class-level localized name, not a per-instance name.
        /// </summary>
        protected override String GetLocalizedName()
        {
            return LocalizedClassName;
        }

        #endregion Labels
        
        #region Misc

        protected override string GetImageResourceName()
        {
            // The image is looked up by this fixed manifest resource name in the assembly returned
            // by GetResourceAssembly.
            return "GalriVo.Geometry.Images.scene";
        }

        protected override System.Reflection.Assembly GetResourceAssembly()
        {
            // Uses the runtime type, so a class derived from Scene in another assembly resolves
            // resources from that assembly, not from this one.
            return GetType().GetTypeInfo().Assembly;
        }

        #endregion Misc
    }
}
