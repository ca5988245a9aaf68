/*
 * Keeps the scene's sets of layers, configurations, curves, reflection probes, lights, animations,
 * frames, axes and points. Each set is created on first use, and its comparer decides what counts
 * as a duplicate. Add and remove calls go through shared helpers (Add, AddByReference, Remove,
 * RemoveByReference, SetByReferences), which raise change notifications tagged with a
 * PropertyModifications category and can record undo. Id-array properties carry the reference sets
 * through DataContract serialization and rebuild them from ids on load. A lock-protected queue
 * lets callers defer an action until an object, or its whole subtree, is registered, and
 * OnRegistered drains that queue.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Comparers;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.ArFeatures;
using GalriVo.Geometry.Annotations;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Comparers;
using GalriVo.Geometry.Configurations;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Frames;
using GalriVo.Geometry.Axes;
using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Layers;
using GalriVo.Geometry.Lights;
using GalriVo.Geometry.Logos;
using GalriVo.Geometry.Parameters;
using GalriVo.Geometry.Points;
using GalriVo.Geometry.Planes;
using GalriVo.Geometry.POI;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Materials;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.SpatialMappingResult;
using GalriVo.Geometry.Textures;
using GalriVo.Geometry.ReflectionProbes;
using GalriVo.Geometry.Anchors;
using GalriVo.Base.Parameters;
using GalriVo.Base.Geometry;
using GalriVo.Base.Attributes;

namespace GalriVo.Geometry.Scenes
{
	[DataContract]
	[KnownType(nameof(GetKnownType))]
	public partial class Scene : SceneObject, IScene, IEquatable<Scene>
	{
		/// <summary>
		/// Returns early if the layer is already in the set, as judged by the
		/// IdentifiableReferenceEqualityComparer given to it. isNotFirst is true only when this
		/// call created the set, so only then does one extra LayerList notification follow the add.
		/// </summary>
		public void AddLayer(Layer inLayer, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
		{
			var isNotFirst = layerList == null;
			if (layerList == null)
				layerList = new HashSet<Layer>(new IdentifiableReferenceEqualityComparer<Layer>());
			if (layerList.Contains(inLayer))
				return;

			// An item that already has a Document keeps it; only a missing Document is filled in
			// with the scene's.
			if (inLayer.Document == null)
				inLayer.SetDocumentRaw(Document);

			AddByReference(layerList, inLayer, (v, t) => { OnPropertyChanged(nameof(LayerList), AssemblyListPM); OnPropertyChanged(nameof(LayerList), AssemblyListPM); }, nameof(LayerList), AssemblyListPM, inManageUndoRedo);

			if (isNotFirst)
				OnPropertyChanged(nameof(LayerList), AssemblyListPM);
		}

		/// <summary>
		/// Returns false with no side effects when the layer is null, when no layer set exists yet,
		/// or when the layer is not in the set. Otherwise it removes the layer through
		/// RemoveByReference, which raises the notification and may record undo, and returns true.
		/// </summary>
		public bool RemoveLayer(Layer inLayer, bool inManageUndoRedo)
		{
			if (inLayer == null)
				return false;
			if (layerList == null || !layerList.Contains(inLayer))
				return false;
			RemoveByReference(layerList, inLayer, (v, t) => { OnPropertyChanged(nameof(LayerList), AssemblyListPM); }, nameof(LayerList), AssemblyListPM, inManageUndoRedo);
			return true;
		}

		/// <summary>
		/// Follows the same flow as AddLayer, but duplicates are judged by the
		/// ReferenceEqualityComparer given to the configuration set.
		/// </summary>
		public void AddConfiguration(Configuration inConfiguration, bool inRegister, GalriVo.Geometry.Handles.HandleContext inContext, bool inManageUndoRedo)
		{
			var isNotFirst = configurationList == null;

			if (configurationList == null)
				configurationList = new HashSet<Configuration>(new ReferenceEqualityComparer<Configuration>());
			if (configurationList.Contains(inConfiguration))
				return;

			if (inConfiguration.Document == null)
				inConfiguration.SetDocumentRaw(Document);

			AddByReference(configurationList, inConfiguration, (v, t) => { OnPropertyChanged(nameof(ConfigurationList), AssemblyListPM); OnPropertyChanged(nameof(ConfigurationList), AssemblyListPM); }, nameof(ConfigurationList), AssemblyListPM, inManageUndoRedo);

			if (isNotFirst)
				OnPropertyChanged(nameof(ConfigurationList), AssemblyListPM);
		}

		public bool RemoveConfiguration(Configuration inConfiguration, bool inManageUndoRedo)
		{
			if (inConfiguration == null)
				return false;
			if (configurationList == null || configurationList.Contains(inConfiguration) == false)
				return false;
			RemoveByReference(configurationList, inConfiguration, (v, t) => { OnPropertyChanged(nameof(ConfigurationList), AssemblyListPM); }, nameof(ConfigurationList), AssemblyListPM, inManageUndoRedo);
			return true;
		}

		/// <summary>
		/// Runs inAction at once when the target is already registered; otherwise it queues an
		/// AfterRegisteredAction for OnRegistered to fire later. With inChildren set, the object
		/// and every descendant need a registered Handle; without it, only the object's own Handle
		/// is checked.
		/// </summary>
		public void AfterRegistered<TCaller>(TCaller inCaller, ISceneObject inSceneObject, bool inChildren, Action<IScene, TCaller, ISceneObject> inAction)
		{
			// The queue is shared with OnRegistered, so both sides go through the same lock; the
			// check is made under it too, so a registration cannot pass between check and queue.
			lock (lockAfterRegisteredActions)
			{
				if (inChildren == true)
				{
					// A null inSceneObject counts as registered in the recursive check, so its
					// action runs immediately.
					if (IsRegisteredRecursively(inSceneObject))
					{
						inAction(this, inCaller, inSceneObject);
						return;
					}
				}
				else if (inSceneObject.Handle != null && inSceneObject.Handle.IsRegistered)
				{
					inAction(this, inCaller, inSceneObject);
					return;
				}

				var aa = new AfterRegisteredAction<TCaller>(this, inCaller, inSceneObject, inChildren, inAction);
				afterRegisteredActions.Add(aa);
			}
		}

		/// <summary>
		/// Offers the newly registered object to each queued action, and drops from the queue those
		/// whose TryNotify returns true.
		/// </summary>
		public void OnRegistered(ISceneObject inSceneObject)
		{
			lock (lockAfterRegisteredActions)
			{
				// Walks backwards so RemoveAt only shifts entries already visited. For example,
				// with three entries where indices 2 and 0 fire, removing 2 leaves 0 and 1 in
				// place for the steps that follow.
				for (var i = afterRegisteredActions.Count - 1; i >= 0; i--)
				{
					var item = afterRegisteredActions[i];
					if (item.TryNotify(inSceneObject))
						afterRegisteredActions.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Depth-first check that returns false as soon as a node has no Handle or an unregistered
		/// one. Null nodes count as registered, so a leaf's missing child does not fail the check.
		/// </summary>
		private static Boolean IsRegisteredRecursively(ISceneObject inSceneObject)
		{
			if (inSceneObject == null)
				return true;
			if (inSceneObject.Handle == null || inSceneObject.Handle.IsRegistered == false)
				return false;
			for (int i = 0; i < inSceneObject.ChildrenCount; i++)
			{
				if (IsRegisteredRecursively(inSceneObject.GetChild(i)) == false)
					return false;
			}
			return true;
		}

		/// <summary>
		/// Overload that does not stop at the first miss: it walks the whole subtree, adds every
		/// node without a registered Handle to set, and skips null nodes.
		/// </summary>
		private static void IsRegisteredRecursively(ISceneObject inSceneObject, HashSet<ISceneObject> set)
		{
			if (inSceneObject == null)
				return;
			if (inSceneObject.Handle == null || inSceneObject.Handle.IsRegistered == false)
				set.Add(inSceneObject);
			for (int i = 0; i < inSceneObject.ChildrenCount; i++)
				IsRegisteredRecursively(inSceneObject.GetChild(i), set);
		}

		/// <summary>
		/// The attributes exclude the set itself from DataContract serialization and from
		/// entity-framework mapping; CurveIds carries it instead. Assigning through the setter
		/// passes true for undo recording.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public HashSet<ICurveReferenceable> CurveList
		{
			get => curveList;
			set => SetCurveList(value, true);
		}

		/// <summary>
		/// Replaces the whole curve set through SetByReferences. Its callback stores the new set
		/// and raises the CurveList notification, and inManageUndoRedo is handed on for undo
		/// recording.
		/// </summary>
		public void SetCurveList(HashSet<ICurveReferenceable> inValue, bool inManageUndoRedo)
		{
			SetByReferences(curveList, inValue, v => { curveList = v; OnPropertyChanged(nameof(CurveList), CurveListPM); }, nameof(CurveList), CurveListPM, inManageUndoRedo);
		}

		/// <summary>
		/// ModifyBackReferencesRaw is given the current set before the field is overwritten;
		/// swapping the two lines would pass the new set as both old and new. No notification or
		/// undo is produced.
		/// </summary>
		public void SetCurveListRaw(HashSet<ICurveReferenceable> inValue)
		{
			this.ModifyBackReferencesRaw(curveList, inValue, nameof(CurveList), CurveListPM);
			curveList = inValue;
		}

		/// <summary>
		/// Serialized form of CurveList. The getter turns the set into an id array with ToRefIds
		/// and yields null when no set exists.
		/// </summary>
		[DataMember]
		public int[] CurveIds
		{
			get => curveList == null ? null : curveList.ToRefIds();
			set
			{
				// A null array leaves any existing set untouched, while a non-null array, even an
				// empty one, replaces it with a fresh set.
				if (value == null)
					return;
				curveList = new HashSet<ICurveReferenceable>(new SceneObjectReferenceEqualityComparer<ICurveReferenceable>());
				// The fresh set is stored in the field before ResolveReferences runs, so the
				// callback adds each resolved object to that new set.
				ResolveReferences<ICurveReferenceable>(value, curveList, (i, r) => curveList.Add((ICurveReferenceable)r), nameof(CurveList), CurveListPM);
			}
		}

		/// <summary>
		/// Creates the set on first use, and the shared Add helper handles registration with
		/// inContext and undo. The extra CurveList notification fires only when this call created
		/// the set.
		/// </summary>
		public void AddCurve(ICurveReferenceable inCurve, bool inRegister, GalriVo.Geometry.Handles.HandleContext inContext, bool inManageUndoRedo)
		{
			var isNotFirst = curveList == null;
			if (curveList == null)
				curveList = new HashSet<ICurveReferenceable>(new SceneObjectReferenceEqualityComparer<ICurveReferenceable>());
			Add(curveList, inCurve, inRegister, inContext, nameof(CurveList), CurveListPM, inManageUndoRedo);
			if (isNotFirst)
				OnPropertyChanged(nameof(CurveList), CurveListPM);
		}

		public bool RemoveCurve(ICurveReferenceable inCurve, bool inManageUndoRedo)
		{
			return Remove(curveList, inCurve, nameof(CurveList), CurveListPM, inManageUndoRedo);
		}

		/// <summary>
		/// Same pattern as AddCurve, but notifications carry the ReflectionProbe category instead
		/// of Structure.
		/// </summary>
		public void AddReflectionProbe(IReflectionProbe inReflectionProbe, bool inRegister, GalriVo.Geometry.Handles.HandleContext inContext, bool inManageUndoRedo)
		{
			var isNotFirst = reflectionProbeList == null;
			if (reflectionProbeList == null)
				reflectionProbeList = new HashSet<IReflectionProbe>(new SceneObjectReferenceEqualityComparer<IReflectionProbe>());
			Add(reflectionProbeList, inReflectionProbe, inRegister, inContext, nameof(ReflectionProbeList), ReflectionProbeListPM, inManageUndoRedo);
			if (isNotFirst)
				OnPropertyChanged(nameof(ReflectionProbeList), ReflectionProbeListPM);
		}

		public bool RemoveReflectionProbe(IReflectionProbe inReflectionProbe, bool inManageUndoRedo)
		{
			return Remove(reflectionProbeList, inReflectionProbe, nameof(ReflectionProbeList), ReflectionProbeListPM, inManageUndoRedo);
		}

		/// <summary>
		/// Same pattern as AddCurve, with notifications tagged with the Light category.
		/// </summary>
		public void AddLight(Light inLight, bool inRegister, GalriVo.Geometry.Handles.HandleContext inContext, bool inManageUndoRedo)
		{
			var isNotFirst = lightList == null;
			if (lightList == null)
				lightList = new HashSet<Light>(new SceneObjectReferenceEqualityComparer<Light>());
			Add(lightList, inLight, inRegister, inContext, nameof(LightList), LightListPM, inManageUndoRedo);
			if (isNotFirst)
				OnPropertyChanged(nameof(LightList), LightListPM);
		}

		public bool RemoveLight(Light inLight, bool inManageUndoRedo)
		{
			return Remove(lightList, inLight, nameof(LightList), LightListPM, inManageUndoRedo);
		}

		/// <summary>
		/// Unlike the other add methods, this one records undo itself. The add, plus one
		/// RegistrationAction for the animation and one for each of its clips, are grouped into a
		/// single list action, and then the animation and its clips are registered.
		/// </summary>
		public void AddAnimation(Animation inAnimation, bool inRegister, GalriVo.Geometry.Handles.HandleContext inContext, bool inManageUndoRedo)
		{
			var isNotFirst = animationList == null;
			if (animationList == null)
				animationList = new HashSet<Animation>(new SceneObjectReferenceEqualityComparer<Animation>());
			if (animationList.Contains(inAnimation))
				return;

			var um = UndoRedoManager;
			// Undo is recorded only when the caller asks for it, the animation is also being
			// registered, recording is on and the manager accepts an action. With inRegister
			// false, nothing is recorded even if inManageUndoRedo is true.
			var isUndoable = inManageUndoRedo && inRegister && UndoRedoRecording && um?.CanPushAction() == true;
			var opened = false;
			// The result of OpenListAction tells whether this call opened the group, and only then
			// is the group closed below.
			if (isUndoable)
				opened = um.OpenListAction();

			if (inAnimation.Document == null)
				inAnimation.SetDocumentRaw(Document);

			// isUndoable, not inManageUndoRedo, decides whether AddByReference records its own
			// undo step, so that step lands inside the group opened above.
			AddByReference(animationList, inAnimation, (v, t) => { OnPropertyChanged(nameof(AnimationList), AnimationListPM); OnPropertyChanged(nameof(AnimationList), AnimationListPM); }, nameof(AnimationList), AnimationListPM, isUndoable);


			// RegistrationAction entries are pushed before any Register call runs: the animation's
			// first, then one per clip in ClipList order.
			if (isUndoable)
			{
				um.PushAction(new RegistrationAction(inAnimation, this, true));
				if (inAnimation.ClipList != null)
				{
					for (int i = 0; i < inAnimation.ClipList.Count; i++)
					{
						var clip = inAnimation.ClipList[i];
						um.PushAction(new RegistrationAction(clip, this, true));
					}
				}
				if (opened)
					um.CloseListAction();
			}

			// Registration follows the order of the pushed actions, the animation and then each
			// clip. A null ClipList means only the animation is registered.
			if (inRegister == true)
			{
				inAnimation.Register(this, inContext);

				if (inAnimation.ClipList != null)
				{
					for (int i = 0; i < inAnimation.ClipList.Count; i++)
					{
						var clip = inAnimation.ClipList[i];
						clip.Register(this, inContext);
					}
				}
			}

			if (isNotFirst)
				OnPropertyChanged(nameof(AnimationList), AnimationListPM);
		}

		public bool RemoveAnimation(Animation inAnimation, bool inManageUndoRedo)
		{
			return Remove(animationList, inAnimation, nameof(AnimationList), AnimationListPM, inManageUndoRedo);
		}

		/// <summary>
		/// Excluded from serialization like CurveList; FrameIds carries it, and assigning through
		/// the setter passes true for undo recording.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public HashSet<IFrameReferenceable> FrameList
		{
			get => frameList;
			set => SetFrameList(value, true);
		}

		public void SetFrameList(HashSet<IFrameReferenceable> inValue, bool inManageUndoRedo)
		{
			SetByReferences(frameList, inValue, v => { frameList = v; OnPropertyChanged(nameof(FrameList), FrameListPM); }, nameof(FrameList), FrameListPM, inManageUndoRedo);
		}

		/// <summary>
		/// The old set goes to ModifyBackReferencesRaw before the field is replaced, with no
		/// notification or undo, just as in SetCurveListRaw.
		/// </summary>
		public void SetFrameListRaw(HashSet<IFrameReferenceable> inValue)
		{
			this.ModifyBackReferencesRaw(frameList, inValue, nameof(FrameList), FrameListPM);
			frameList = inValue;
		}


		/// <summary>
		/// Id-array form of FrameList. A null array is ignored, and any other array rebuilds the
		/// set from resolved ids.
		/// </summary>
		[DataMember]
		public int[] FrameIds
		{
			get => frameList == null ? null : frameList.ToRefIds();
			set
			{
				if (value == null)
					return;
				frameList = new HashSet<IFrameReferenceable>(new SceneObjectReferenceEqualityComparer<IFrameReferenceable>());
				ResolveReferences<IFrameReferenceable>(value, frameList, (i, r) => frameList.Add((IFrameReferenceable)r), nameof(FrameList), FrameListPM);
			}
		}

		/// <summary>
		/// Same lazy creation and first-set notification as AddCurve, applied to frames.
		/// </summary>
		public void AddFrame(IFrameReferenceable inFrame, bool inRegister, GalriVo.Geometry.Handles.HandleContext inContext, bool inManageUndoRedo)
		{
			var isNotFirst = frameList == null;
			if (frameList == null)
				frameList = new HashSet<IFrameReferenceable>(new SceneObjectReferenceEqualityComparer<IFrameReferenceable>());
			Add(frameList, inFrame, inRegister, inContext, nameof(FrameList), FrameListPM, inManageUndoRedo);
			if (isNotFirst)
				OnPropertyChanged(nameof(FrameList), FrameListPM);
		}

		public bool RemoveFrame(IFrameReferenceable inFrame, bool inManageUndoRedo)
		{
			return Remove(frameList, inFrame, nameof(FrameList), FrameListPM, inManageUndoRedo);
		}

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public HashSet<IAxisReferenceable> AxisList
		{
			get => axisList;
			set => SetAxisList(value, true);
		}

		/// <summary>
		/// Replaces the axis set through SetByReferences, whose callback stores the set and raises
		/// the AxisList notification.
		/// </summary>
		public void SetAxisList(HashSet<IAxisReferenceable> inValue, bool inManageUndoRedo)
		{
			SetByReferences(axisList, inValue, v => { axisList = v; OnPropertyChanged(nameof(AxisList), AxisListPM); }, nameof(AxisList), AxisListPM, inManageUndoRedo);
		}

		public void SetAxisListRaw(HashSet<IAxisReferenceable> inValue)
		{
			this.ModifyBackReferencesRaw(axisList, inValue, nameof(AxisList), AxisListPM);
			axisList = inValue;
		}

		/// <summary>
		/// Id-array form of AxisList, written and restored in the same way as CurveIds.
		/// </summary>
		[DataMember]
		public int[] AxisIds
		{
			get => axisList == null ? null : axisList.ToRefIds();
			set
			{
				if (value == null)
					return;
				axisList = new HashSet<IAxisReferenceable>(new SceneObjectReferenceEqualityComparer<IAxisReferenceable>());
				ResolveReferences<IAxisReferenceable>(value, axisList, (i, r) => axisList.Add((IAxisReferenceable)r), nameof(AxisList), AxisListPM);
			}
		}

		/// <summary>
		/// Same lazy creation and first-set notification as AddCurve, applied to axes.
		/// </summary>
		public void AddAxis(IAxisReferenceable inAxis, bool inRegister, GalriVo.Geometry.Handles.HandleContext inContext, bool inManageUndoRedo)
		{
			var isNotFirst = axisList == null;
			if (axisList == null)
				axisList = new HashSet<IAxisReferenceable>(new SceneObjectReferenceEqualityComparer<IAxisReferenceable>());
			Add(axisList, inAxis, inRegister, inContext, nameof(AxisList), AxisListPM, inManageUndoRedo);
			if (isNotFirst)
				OnPropertyChanged(nameof(AxisList), AxisListPM);
		}

		public bool RemoveAxis(IAxisReferenceable inAxis, bool inManageUndoRedo)
		{
			return Remove(axisList, inAxis, nameof(AxisList), AxisListPM, inManageUndoRedo);
		}

		/// <summary>
		/// The set itself is not serialized, and the setter hands the value to SetPointList with
		/// undo recording enabled.
		/// </summary>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public HashSet<IPointReferenceable> PointList
		{
			get => pointList;
			set => SetPointList(value, true);
		}
	}

	public partial class Scene
	{
		/// <summary>
		/// Reference sets start as null. The add methods, the Ids setters or the set methods create
		/// them.
		/// </summary>
		HashSet<ICurveReferenceable> curveList;
		HashSet<IFrameReferenceable> frameList;
		HashSet<IAxisReferenceable> axisList;
		HashSet<IPointReferenceable> pointList;
		HashSet<IPlaneReferenceable> planeList;

		/// <summary>
		/// Category passed with each list's change notification. Most lists report Structure, while
		/// annotations, materials, lights, reflection probes and textures report their own
		/// category.
		/// </summary>
		const PropertyModifications AnnotationListPM = PropertyModifications.Mesh;
		const PropertyModifications AssemblyListPM = PropertyModifications.Structure;
		const PropertyModifications ShapeListPM = PropertyModifications.Structure;
		const PropertyModifications KinematicListPM = PropertyModifications.Structure;
		const PropertyModifications MaterialListPM = PropertyModifications.Material;
		const PropertyModifications LightListPM = PropertyModifications.Light;
		const PropertyModifications ReflectionProbeListPM = PropertyModifications.ReflectionProbe;
		const PropertyModifications TextureListPM = PropertyModifications.Texture;
		const PropertyModifications SpatialMappingResultListPM = PropertyModifications.Structure;
		const PropertyModifications AnchorPM = PropertyModifications.Structure;
		const PropertyModifications POIListPM = PropertyModifications.Structure;
		const PropertyModifications GatheringPlaceListPM = PropertyModifications.Structure;
		const PropertyModifications LogoListPM = PropertyModifications.Structure;
		const PropertyModifications ArEnvironmentListPM = PropertyModifications.Structure;
		const PropertyModifications PlaneListPM = PropertyModifications.Structure;
		const PropertyModifications PointListPM = PropertyModifications.Structure;
		const PropertyModifications CurveListPM = PropertyModifications.Structure;
		const PropertyModifications AxisListPM = PropertyModifications.Structure;
		const PropertyModifications FrameListPM = PropertyModifications.Structure;
		const PropertyModifications AnimationListPM = PropertyModifications.Structure;
		const PropertyModifications ConfigurationListPM = PropertyModifications.Structure;
		const PropertyModifications LayerListPM = PropertyModifications.Structure;

		/// <summary>
		/// Sets of scene content, also null until an add or load first creates them.
		/// </summary>
		HashSet<IAssembly> assemblyList;
		HashSet<IShape> shapeList;
		HashSet<Kinematic> kinematicList;
		HashSet<Animation> animationList;
		HashSet<Configuration> configurationList;
		HashSet<Layer> layerList;
		HashSet<IMaterial> materialList;
		HashSet<Light> lightList;
		HashSet<IReflectionProbe> reflectionProbeList;
		HashSet<IAnnotation> annotationList;
		HashSet<IGatheringPlace> gatheringPlaceList;
		HashSet<ILogo> logoList;
		HashSet<ITexture> textureList;
		HashSet<ISpatialMappingResult> spatialMappingResultList;
		WorldAnchor anchor;
		HashSet<IPOI> poiList;
		HashSet<IArEnvironment> arEnvironmentList;

		Frame? mainCameraFrame;
		Frame? workspaceFrame;
	}
}
