/*
 * Stores the scene's reference collections (gathering places, logos, textures, spatial mapping
 * results, POIs, AR environments), its world anchor and two nullable frames, and creates every
 * collection in the constructor. Each referenced member has a public property whose setter calls a
 * Set method with undo/redo on, a Raw variant that fixes back references and assigns directly, and
 * a serialized Ids property carrying RefIds. The object-typed properties are marked
 * IgnoreDataMember, so data contract serialization writes and reads the Ids forms instead. The
 * frames serialize directly and go through SetNullableFrame rather than the reference helpers.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using GalriVo.Core.Data;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.Shapes;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UD = GalriVo.Core.Data;
using GalriVo.Geometry.Anchors;
using GalriVo.Geometry.Frames;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Textures;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.Kinematics;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Represents the root container for all scene objects
    /// (i.e. GalriVo.Geometry.* elements).
    /// </summary>
    public partial class Scene : SceneObject,
        IScene, ISceneObject, IGoNearFrameProvider, ILayerRefProvider, ILayerProvider, IGeometryProvider
    {
        /// <summary>
        /// Serialized form of the gathering place set. The getter uses ?. so a null set yields null
        /// rather than an array.
        /// </summary>
        [DataMember]
        public int[] GatheringPlaceIds
        {
            get => gatheringPlaceList?.ToRefIds();
            set
            {
                // A null array returns early and keeps the current set, so a missing element in
                // the data leaves the constructor's empty set in place.
                if (value == null)
                    return;
                // A new set is assigned instead of clearing the old one, so a caller still holding
                // the previous instance keeps its contents. It uses the same comparer type as the
                // constructor, keeping duplicate detection the same on both paths.
                gatheringPlaceList = new HashSet<IGatheringPlace>(new SceneObjectReferenceEqualityComparer<IGatheringPlace>());
                // ResolveReferences receives the ids, the target set and a callback that adds each
                // resolved object. The index argument i is ignored. This path never calls
                // SetGatheringPlaceList and passes no undo flag.
                ResolveReferences<IGatheringPlace>(value, gatheringPlaceList, (i, r) => gatheringPlaceList.Add((IGatheringPlace)r), nameof(GatheringPlaceList), PropertyModifications.Value);
            }
        }

        /// <summary>
        /// List of logos that belong under this scene.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<ILogo> LogoList { get => logoList; set => SetLogoList(value, inManageUndoRedo: true); }
        /// <summary>
        /// The LogoList property always passes true for inManageUndoRedo. Callers that pass false
        /// reach the same SetByReferences call with only that flag changed.
        /// </summary>
        public void SetLogoList(HashSet<ILogo> inValue, bool inManageUndoRedo)
        {
            // The field is written only inside this callback, which also raises OnPropertyChanged
            // with PropertyModifications.Value. The same kind is passed to SetByReferences, so the
            // notification and the helper agree.
            SetByReferences(logoList, inValue, v => { logoList = v; OnPropertyChanged(nameof(LogoList), PropertyModifications.Value); }, nameof(LogoList), PropertyModifications.Value, inManageUndoRedo);
        }
        /// <summary>
        /// ModifyBackReferencesRaw is given the old set before the field is overwritten, since the
        /// old contents cannot be reached afterwards. This path raises no notification and takes no
        /// undo flag.
        /// </summary>
        public void SetLogoListRaw(HashSet<ILogo> inValue) { this.ModifyBackReferencesRaw(logoList, inValue, nameof(LogoList), PropertyModifications.Value); logoList = inValue; }

        /// <summary>
        /// Same pattern as GatheringPlaceIds: null yields null, and deserialization builds a fresh
        /// set filled by ResolveReferences.
        /// </summary>
        [DataMember]
        public int[] LogoIds
        {
            get => logoList?.ToRefIds();
            set
            {
                if (value == null)
                    return;
                // A fresh set replaces the old one instead of clearing it, matching the comparer
                // created in the constructor.
                logoList = new HashSet<ILogo>(new SceneObjectReferenceEqualityComparer<ILogo>());
                ResolveReferences<ILogo>(value, logoList, (i, r) => logoList.Add((ILogo)r), nameof(LogoList), PropertyModifications.Value);
            }
        }

        /// <summary>
        /// List of tetxures that belong under this scene.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<ITexture> TextureList { get => textureList; set => SetTextureList(value, inManageUndoRedo: true); }
        public void SetTextureList(HashSet<ITexture> inValue, bool inManageUndoRedo)
        {
            // Textures use PropertyModifications.Texture instead of Value, both in the
            // notification and in the kind passed to the helper. The Raw and Ids paths below use
            // Texture as well, so all three should change together.
            SetByReferences(textureList, inValue, v => { textureList = v; OnPropertyChanged(nameof(TextureList), PropertyModifications.Texture); }, nameof(TextureList), PropertyModifications.Texture, inManageUndoRedo);
        }
        /// <summary>
        /// Unlike the other lists, the Raw back-reference update is tagged with Texture.
        /// </summary>
        public void SetTextureListRaw(HashSet<ITexture> inValue) { this.ModifyBackReferencesRaw(textureList, inValue, nameof(TextureList), PropertyModifications.Texture); textureList = inValue; }

        [DataMember]
        public int[] TextureIds
        {
            get => textureList?.ToRefIds();
            set
            {
                if (value == null)
                    return;
                textureList = new HashSet<ITexture>(new SceneObjectReferenceEqualityComparer<ITexture>());
                // The resolution is tagged with Texture, consistent with SetTextureList.
                ResolveReferences<ITexture>(value, textureList, (i, r) => textureList.Add((ITexture)r), nameof(TextureList), PropertyModifications.Texture);
            }
        }

        /// <summary>
        /// List of spatial mapping results that belong under this scene.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<ISpatialMappingResult> SpatialMappingResultList { get => spatialMappingResultList; set => SetSpatialMappingResultList(value, inManageUndoRedo: true); }
        public void SetSpatialMappingResultList(HashSet<ISpatialMappingResult> inValue, bool inManageUndoRedo)
        {
            // Same flow as SetLogoList, reporting the SpatialMappingResultList name with kind
            // Value.
            SetByReferences(spatialMappingResultList, inValue, v => { spatialMappingResultList = v; OnPropertyChanged(nameof(SpatialMappingResultList), PropertyModifications.Value); }, nameof(SpatialMappingResultList), PropertyModifications.Value, inManageUndoRedo);
        }
        public void SetSpatialMappingResultListRaw(HashSet<ISpatialMappingResult> inValue) { this.ModifyBackReferencesRaw(spatialMappingResultList, inValue, nameof(SpatialMappingResultList), PropertyModifications.Value); spatialMappingResultList = inValue; }

        [DataMember]
        public int[] SpatialMappingResultIds
        {
            get => spatialMappingResultList?.ToRefIds();
            set
            {
                if (value == null)
                    return;
                // Replaced rather than cleared, and only when the incoming array is non-null.
                spatialMappingResultList = new HashSet<ISpatialMappingResult>(new SceneObjectReferenceEqualityComparer<ISpatialMappingResult>());
                ResolveReferences<ISpatialMappingResult>(value, spatialMappingResultList, (i, r) => spatialMappingResultList.Add((ISpatialMappingResult)r), nameof(SpatialMappingResultList), PropertyModifications.Value);
            }
        }

        /// <summary>
        /// World anchor of this scene.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public WorldAnchor Anchor { get => anchor; set => SetAnchor(value, inManageUndoRedo: true); }
        public void SetAnchor(WorldAnchor inValue, bool inManageUndoRedo)
        {
            // Single-reference form: SetByReference receives the current anchor, the new one and
            // an assigning callback, instead of the set-based SetByReferences.
            SetByReference(anchor, inValue, v => { anchor = v; OnPropertyChanged(nameof(Anchor), PropertyModifications.Value); }, nameof(Anchor), PropertyModifications.Value, inManageUndoRedo);
        }
        public void SetAnchorRaw(WorldAnchor inValue) { this.ModifyBackReferencesRaw(anchor, inValue, nameof(Anchor), PropertyModifications.Value); anchor = inValue; }

        /// <summary>
        /// Serialized under the element name Anchor, so the data uses that name even though the C#
        /// Anchor property itself is ignored by the serializer.
        /// </summary>
        [DataMember(Name = "Anchor")]
        public int AnchorId
        {
            // -1 stands for no anchor. For example, a null anchor gives -1, and an anchor whose
            // RefId is 7 gives 7.
            get => anchor == null ? -1 : anchor.RefId;
            // An int cannot be null, so there is no early return as in the list setters. The id,
            // the current anchor and the assigning callback go to ResolveReference, which decides
            // how an id such as -1 is handled.
            set => ResolveReference(value, anchor, r => anchor = (WorldAnchor)r, nameof(Anchor), PropertyModifications.Value);
        }

        /// <summary>
        /// List of POIs that belong under this scene.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IPOI> POIList { get => poiList; set => SetPOIList(value, inManageUndoRedo: true); }
        public void SetPOIList(HashSet<IPOI> inValue, bool inManageUndoRedo)
        {
            // Same flow as the other list setters, reporting POIList with kind Value.
            SetByReferences(poiList, inValue, v => { poiList = v; OnPropertyChanged(nameof(POIList), PropertyModifications.Value); }, nameof(POIList), PropertyModifications.Value, inManageUndoRedo);
        }
        public void SetPOIListRaw(HashSet<IPOI> inValue) { this.ModifyBackReferencesRaw(poiList, inValue, nameof(POIList), PropertyModifications.Value); poiList = inValue; }

        [DataMember]
        public int[] POIIds
        {
            get => poiList?.ToRefIds();
            set
            {
                if (value == null)
                    return;
                poiList = new HashSet<IPOI>(new SceneObjectReferenceEqualityComparer<IPOI>());
                ResolveReferences<IPOI>(value, poiList, (i, r) => poiList.Add((IPOI)r), nameof(POIList), PropertyModifications.Value);
            }
        }

        /// <summary>
        /// List of AR environments that belong under this scene.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public HashSet<IArEnvironment> ArEnvironmentList { get => arEnvironmentList; set => SetArEnvironmentList(value, inManageUndoRedo: true); }
        public void SetArEnvironmentList(HashSet<IArEnvironment> inValue, bool inManageUndoRedo)
        {
            SetByReferences(arEnvironmentList, inValue, v => { arEnvironmentList = v; OnPropertyChanged(nameof(ArEnvironmentList), PropertyModifications.Value); }, nameof(ArEnvironmentList), PropertyModifications.Value, inManageUndoRedo);
        }
        /// <summary>
        /// This overload of SetPOIListRaw takes an IArEnvironment set and writes arEnvironmentList,
        /// not poiList. The compiler picks it by argument type.
        /// </summary>
        public void SetPOIListRaw(HashSet<IArEnvironment> inValue) { this.ModifyBackReferencesRaw(arEnvironmentList, inValue, nameof(ArEnvironmentList), PropertyModifications.Value); arEnvironmentList = inValue; }

        [DataMember]
        public int[] ArEnvironmentIds
        {
            get => arEnvironmentList?.ToRefIds();
            set
            {
                if (value == null)
                    return;
                // Replaced rather than cleared, using the comparer type the constructor gives
                // arEnvironmentList.
                arEnvironmentList = new HashSet<IArEnvironment>(new SceneObjectReferenceEqualityComparer<IArEnvironment>());
                ResolveReferences<IArEnvironment>(value, arEnvironmentList, (i, r) => arEnvironmentList.Add((IArEnvironment)r), nameof(ArEnvironmentList), PropertyModifications.Value);
            }
        }

        /// <summary>
        /// Describes the Unity main camera's position, orientation and scale relative to its parent frames.
        /// </summary>
        /// <example>
        /// <![CDATA[  
        /// <MainCameraFrame>
        ///   <Position
        ///     X='900'
        ///     Y='750'
        ///     Z='1200'
        ///     CoordinateSystem='Cartesian'
        ///     Unit='Centimeters' />
        ///   <Orientation
        ///     X='10'
        ///     Y='45'
        ///     Z='20'
        ///     Angles='Angles'
        ///     Unit='Degrees' />
        ///   <Scale
        ///     X='1'
        ///     Y='1'
        ///     Z='1' />
        /// </MainCameraFrame>
        /// ]]>
        /// </example>
        [DataMember(Name = "MainCameraFrame")]
        public Frame? MainCameraFrame
        {
            get => mainCameraFrame;
            // Unlike the list properties, this frame property is itself the DataMember, so
            // deserialization reaches SetMainCameraFrame with undo management on.
            set => SetMainCameraFrame(value, inManageUndoRedo: true);
        }
        public void SetMainCameraFrame(Frame? inValue, bool inManageUndoRedo)
        {
            // SetNullableFrame takes no modification kind. The kind Frame appears only in the
            // callback's notification.
            SetNullableFrame(mainCameraFrame, inValue, v => { mainCameraFrame = v; OnPropertyChanged(nameof(MainCameraFrame), PropertyModifications.Frame); }, nameof(MainCameraFrame), inManageUndoRedo);
        }
        /// <summary>
        /// Assigns only. No back references are touched and no notification is raised, unlike the
        /// Raw setters for referenced objects.
        /// </summary>
        public void SetMainCameraFrameRaw(Frame? inValue) { mainCameraFrame = inValue; }

        /// <summary>
        /// Describes the Unity workspace object container's position, orientation and scale relative to its parent frames.
        /// </summary>
        /// <example>
        /// <![CDATA[  
        /// <WorkspaceFrame>
        ///   <Position
        ///     X='900'
        ///     Y='750'
        ///     Z='1200'
        ///     CoordinateSystem='Cartesian'
        ///     Unit='Centimeters' />
        ///   <Orientation
        ///     X='10'
        ///     Y='45'
        ///     Z='20'
        ///     Angles='Angles'
        ///     Unit='Degrees' />
        ///   <Scale
        ///     X='1'
        ///     Y='1'
        ///     Z='1' />
        /// </WorkspaceFrame>
        /// ]]>
        /// </example>
        [DataMember(Name = "WorkspaceFrame")]
        public Frame? WorkspaceFrame
        {
            get => workspaceFrame;
            // As with MainCameraFrame, deserialization goes through the undo-managed setter.
            set => SetWorkspaceFrame(value, inManageUndoRedo: true);
        }
        public void SetWorkspaceFrame(Frame? inValue, bool inManageUndoRedo)
        {
            // Same flow as SetMainCameraFrame, reporting WorkspaceFrame with kind Frame.
            SetNullableFrame(workspaceFrame, inValue, v => { workspaceFrame = v; OnPropertyChanged(nameof(WorkspaceFrame), PropertyModifications.Frame); }, nameof(WorkspaceFrame), inManageUndoRedo);
        }
        /// <summary>
        /// Plain assignment with no notification or undo.
        /// </summary>
        public void SetWorkspaceFrameRaw(Frame? inValue) { workspaceFrame = inValue; }

        /// <summary>
        /// Starts with capacity 50 to avoid early reallocations. The field is not readonly, so it
        /// can be replaced.
        /// </summary>
        private List<IAfterRegisteredAction> afterRegisteredActions = new List<IAfterRegisteredAction>(50);
        /// <summary>
        /// A separate readonly lock object keeps the lock target fixed even when
        /// afterRegisteredActions is reassigned. Locking on the list itself would not guarantee
        /// that.
        /// </summary>
        private readonly object lockAfterRegisteredActions = new object();

        /// <summary>
        /// ReaderWriterLockSlim lets many readers hold the lock at once but only one writer. It is
        /// IDisposable.
        /// </summary>
        private readonly System.Threading.ReaderWriterLockSlim cacheLock = new System.Threading.ReaderWriterLockSlim();
        
        /// <summary>
        /// Initalizes a new Scene object.
        /// </summary>
        public Scene()
        {
            // Every collection starts as an empty set, so a new scene returns empty sets rather
            // than null from its list properties.
            assemblyList = new HashSet<IAssembly>(new SceneObjectReferenceEqualityComparer<IAssembly>());
            shapeList = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
            kinematicList = new HashSet<Kinematic>(new SceneObjectReferenceEqualityComparer<Kinematic>());
            animationList = new HashSet<Animation>(new SceneObjectReferenceEqualityComparer<Animation>());
            // configurationList uses ReferenceEqualityComparer instead of the SceneObject comparer
            // the other sets use. Any code that recreates this set should use the same comparer.
            configurationList = new HashSet<Configuration>(new ReferenceEqualityComparer<Configuration>());
            // layerList uses IdentifiableReferenceEqualityComparer, the only set built with that
            // comparer here.
            layerList = new HashSet<Layer>(new IdentifiableReferenceEqualityComparer<Layer>());
            materialList = new HashSet<IMaterial>(new SceneObjectReferenceEqualityComparer<IMaterial>());
            lightList = new HashSet<Light>(new SceneObjectReferenceEqualityComparer<Light>());
            reflectionProbeList = new HashSet<IReflectionProbe>(new SceneObjectReferenceEqualityComparer<IReflectionProbe>());
            // The comparer types here match the ones the Ids setters use when they rebuild these
            // sets, so a deserialized set matches a constructed one.
            textureList = new HashSet<ITexture>(new SceneObjectReferenceEqualityComparer<ITexture>());
            spatialMappingResultList = new HashSet<ISpatialMappingResult>(new SceneObjectReferenceEqualityComparer<ISpatialMappingResult>());
            poiList = new HashSet<IPOI>(new SceneObjectReferenceEqualityComparer<IPOI>());
            arEnvironmentList = new HashSet<IArEnvironment>(new SceneObjectReferenceEqualityComparer<IArEnvironment>());
            annotationList = new HashSet<IAnnotation>(new SceneObjectReferenceEqualityComparer<IAnnotation>());
            gatheringPlaceList = new HashSet<IGatheringPlace>(new SceneObjectReferenceEqualityComparer<IGatheringPlace>());
            logoList = new HashSet<ILogo>(new SceneObjectReferenceEqualityComparer<ILogo>());
            planeList = new HashSet<IPlaneReferenceable>(new SceneObjectReferenceEqualityComparer<IPlaneReferenceable>());
            pointList = new HashSet<IPointReferenceable>(new SceneObjectReferenceEqualityComparer<IPointReferenceable>());
            curveList = new HashSet<ICurveReferenceable>(new SceneObjectReferenceEqualityComparer<ICurveReferenceable>());
            axisList = new HashSet<IAxisReferenceable>(new SceneObjectReferenceEqualityComparer<IAxisReferenceable>());
            frameList = new HashSet<IFrameReferenceable>(new SceneObjectReferenceEqualityComparer<IFrameReferenceable>());
            // With anchor null, AnchorId reports -1 until a reference is set or resolved.
            anchor = null;
            // Both frames start as null. The properties report no frame until one of their setters
            // assigns a value.
            mainCameraFrame = null;
            workspaceFrame = null;
        }
    }
}
