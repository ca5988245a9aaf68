/*
 * Captures a snapshot of a scene as a list of state lists and can replay that snapshot onto a
 * scene later. GetFrom walks the scene and builds at most one state list each for visibility,
 * positioning, materials and joints. It skips any category whose flag is set in the apply filter,
 * then stores the result through the undo-aware setter. SetTo hands each stored list to the scene
 * inside one grouped undo action. Each property has an undo-aware SetX(value, manageUndoRedo) that
 * raises a change notification, and a Raw variant that only writes the field. The reader
 * constructor, ReadRaw and WriteRaw handle the same three fields in the same order.
 */
namespace GalriVo.Geometry.Configurations
{
	using GalriVo.Base;
	using GalriVo.Base.Actions;
	using GalriVo.Base.Attributes;
	using GalriVo.Base.Context;
	using GalriVo.Base.Editables;
	using GalriVo.Base.RW.Serializers;
	using GalriVo.Base.Types;
	using GalriVo.Base.UndoRedo;
	using GalriVo.Geometry.Assemblies;
	using GalriVo.Geometry.ArFeatures;
	using GalriVo.Geometry.Scenes;
	using GalriVo.Geometry.POI;
	using GalriVo.Geometry.Points;
    using GalriVo.Geometry.Axes;
    using GalriVo.Geometry.Planes;
    using GalriVo.Geometry.Frames;
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.GatheringPlaces;
    using GalriVo.Geometry.Annotations;
    using GalriVo.Geometry.Logos;
    using GalriVo.Geometry.Lights;
    using GalriVo.Geometry.ReflectionProbes;
    using GalriVo.Geometry.Kinematics.Joints;
    using GalriVo.Geometry.Materials;
    using GalriVo.Geometry.Shapes;
    using GalriVo.Geometry.Configurations.States;
    using GalriVo.Geometry.Documents;
    using GalriVo.Geometry.Kinematics;
    using GalriVo.Geometry.Comparers;
    using GalriVo.Geometry.Handles;
    using System;

    using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Windows.Input;
    using GalriVo.Base.Extensions;
    using System.Linq;

    using System.Runtime.CompilerServices;

    /// <summary>
    /// Configuration Class.
    /// </summary>
    [DebuggerDisplay("Configuration State number={" + nameof(stateList) + ".Count}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class Configuration : Referenceable, IEquatable<Configuration>
	{
		#region Private Fields

		/// <summary>
		/// Represents the TypeIdentifier of the class, it is the key with which it
		/// is instantiated by the factory.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid(0x0AB8C20D, 0xA445, 0x4C6F, 0x83, 0xF9, 0x1B, 0x5A, 0x91, 0xD1, 0xBB, 0x03);

		/// <summary>
		/// The three modification flags share the value CustomType4, and each is passed along with
		/// its property's change notification and undo step.
		/// </summary>
		private const PropertyModifications CreationDateTimePM = PropertyModifications.CustomType4;

		private const PropertyModifications StateListPM = PropertyModifications.CustomType4;

		private const PropertyModifications ApplyFilterPM = PropertyModifications.CustomType4;

		/// <summary>
		/// The creation date time
		/// </summary>
		private DateTime creationDateTime;

		/// <summary>
		/// The state list
		/// </summary>
		private List<IStateList> stateList;

		/// <summary>
		/// The apply filter
		/// </summary>
		private ApplyConfigurationStatesFilters applyFilter;

		#endregion Private Fields

		#region Public Methods

		/// <summary>
		/// Creates the list when it is null, which happens after Unreference or SetStateList(null),
		/// then appends the state at index Count through InsertByReference. The callback raises the
		/// StateList change notification.
		/// </summary>
		public void AddState(IStateList inState, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
		{
			if (stateList == null)
			{
				stateList = new List<IStateList>();
			}
			InsertByReference(stateList, stateList.Count, inState, (a, b) => OnPropertyChanged(nameof(StateList), StateListPM), nameof(StateList), StateListPM, inManageUndoRedo);
		}

		/// <summary>
		/// Returns false when there is no list or the state is not in it. Otherwise it removes the
		/// state at its index through RemoveAtByReference. Example: for [A, B, C], removing B finds
		/// index 1, leaves [A, C] and returns true.
		/// </summary>
		public bool RemoveState(IStateList inState, bool inManageUndoRedo)
		{
			if (stateList == null)
			{
				return false;
			}
			if (!stateList.Contains(inState))
			{
				return false;
			}
			int index = stateList.IndexOf(inState);
			if (index == -1)
			{
				return false;
			}

			RemoveAtByReference(stateList, index, (a, b) => OnPropertyChanged(nameof(StateList), StateListPM), nameof(StateList), StateListPM, inManageUndoRedo);

			return true;
		}

		#endregion Public Methods

		#region Public Properties

		[DateTimeParameterType(Name = nameof(Properties.Resources.Configuration_CreationDateTime), ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public DateTime CreationDateTime
		{
			get { return creationDateTime; }
			// The property setter always asks for undo recording; use SetCreationDateTime(value,
			// false) or SetCreationDateTimeRaw to avoid it.
			set { SetCreationDateTime(value, true); }
		}
		
		public void SetCreationDateTime(DateTime inValue, bool inManageUndoRedo)
		{
			// Passes the old value, the new value and an apply callback to the base helper; the
			// callback writes the field and raises the change notification.
			SetDateTime(creationDateTime, inValue, v => { creationDateTime = v; OnPropertyChanged(nameof(CreationDateTime), CreationDateTimePM); }, nameof(CreationDateTime), inManageUndoRedo);
		}

		/// <summary>
		/// Writes the field directly, with no change notification and no undo step; used where
		/// state is rebuilt in bulk.
		/// </summary>
		public void SetCreationDateTimeRaw(DateTime inValue)
		{
			creationDateTime = inValue;
		}

		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IReadOnlyList<IStateList> StateList
		{
			// Returns the live internal list as read-only, not a copy, and it may be null.
			get { return stateList; }
		}

		public void SetStateList(List<IStateList> inValue, bool inManageUndoRedo)
		{
			// The list passed in is stored as is, not copied, so later changes to it by the caller
			// show up in this configuration.
			SetValue(stateList, inValue, v => { stateList = v; OnPropertyChanged(nameof(StateList), StateListPM); }, nameof(StateList), inManageUndoRedo);
		}

		public void SetStateListRaw(List<IStateList> inValue)
		{
			stateList = inValue;
		}
		
		[EnumParameterType(Name = nameof(Properties.Resources.Configuration_ApplyFilter), ResourceType = typeof(Properties.Resources), EnumType = typeof(ApplyConfigurationStatesFilters))]
		[DataMember]
		public ApplyConfigurationStatesFilters ApplyFilter
		{
			get { return applyFilter; }
			set { SetApplyFilter(value, true); }
		}
		
		public void SetApplyFilter(ApplyConfigurationStatesFilters inValue, bool inManageUndoRedo)
		{
			SetValue(applyFilter, inValue, v => { applyFilter = v; OnPropertyChanged(nameof(ApplyFilter), ApplyFilterPM); }, nameof(ApplyFilter), inManageUndoRedo);
		}

		public void SetApplyFilterRaw(ApplyConfigurationStatesFilters inValue)
		{
			applyFilter = inValue;
		}

		#endregion Public Properties

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="Configuration"/> class.
		/// </summary>
		public Configuration() : base()
		{
			// Creation time is taken in UTC. ConfigurationIdentifier finds a configuration again
			// by exact equality of this value.
			creationDateTime = DateTime.UtcNow;
			stateList = new List<IStateList>();
			applyFilter = ApplyConfigurationStatesFilters.None;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Configuration"/> class as a copy of another configuration.
		/// </summary>
		/// <param name="inConfiguration"></param>
		public Configuration(Configuration inConfiguration) : this(inConfiguration, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Configuration"/> class by the reading context. Used by Reader.
		/// </summary>
		/// <param name="inReader"></param>
		protected Configuration(IReader inReader) : base(inReader)
		{
			// Fields are read in the order WriteRaw writes them: creation time, state list,
			// filter.
			creationDateTime = inReader.ReadDateTime(nameof(CreationDateTime));
			// The first callback receives the whole list and the second stores an item at index i
			// into it.
			inReader.ReadByReferences<IStateList>(nameof(StateList), this, l => stateList = l, (i, r) => stateList[i] = r, StateListPM);
			applyFilter = (ApplyConfigurationStatesFilters)inReader.ReadEnumAsInt(nameof(ApplyFilter));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Configuration" /> class by the information
		/// about copying. Used wile copying.
		/// </summary>
		/// <param name="inConfiguration">Configuration to be copied.</param>
		/// <param name="inInfos"></param>
		public Configuration(Configuration inConfiguration, CopyingInfos inInfos) : base(inConfiguration, inInfos)
		{
			creationDateTime = inConfiguration.creationDateTime;
			// Shallow copy: a new list holding the same state objects, so the two configurations
			// share states but not the list; null stays null.
			stateList = inConfiguration.stateList != null ? new List<IStateList>(inConfiguration.stateList) : null;
			applyFilter = inConfiguration.applyFilter;
		}

		#endregion Constructors

		#region Public methods

		public override bool Equals(object obj)
		{
			return Equals(obj as Configuration);
		}
		
		public override int GetHashCode()
		{
			// Uses the identity hash, which does not change when the configuration's properties
			// change.
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Returns true at the first state list whose Filter accepts the Visibility flag, and false
		/// for an empty list. The three methods below follow the same scan for their own flag.
		/// </summary>
		public bool ContainsVisibilityStates()
		{
			for (int i = 0; i < stateList.Count; i++)
			{
				IStateList item = stateList[i];
				if (item.Filter(ApplyConfigurationStatesFilters.Visibility))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same scan as above for the Positioning flag.
		/// </summary>
		public bool ContainsPositioningStates()
		{
			for (int i = 0; i < stateList.Count; i++)
			{
				IStateList item = stateList[i];
				if (item.Filter(ApplyConfigurationStatesFilters.Positioning))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same scan for the Material flag.
		/// </summary>
		public bool ContainsMaterialStates()
		{
			for (int i = 0; i < stateList.Count; i++)
			{
				IStateList item = stateList[i];
				if (item.Filter(ApplyConfigurationStatesFilters.Material))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Same scan for the Kinematic flag.
		/// </summary>
		public bool ContainsKinematicStates()
		{
			for (int i = 0; i < stateList.Count; i++)
			{
				IStateList item = stateList[i];
				if (item.Filter(ApplyConfigurationStatesFilters.Kinematic))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Applies every stored state list to the scene in list order and always returns true.
		/// </summary>
		public bool SetTo(ISceneDocument inSceneDocument, IScene inScene, bool inManageUndoRedo)
		{
			IUndoRedoManager undoRedoManager = UndoRedoManager;
			// Grouping happens only if the caller asks for it, recording is on, a manager exists
			// and it can accept an action.
			bool manageUndoRedo = inManageUndoRedo && UndoRedoRecording && undoRedoManager != null && undoRedoManager.CanPushAction();
			bool opened = false;
			if (manageUndoRedo)
			{
				// Only a list action that actually opened is closed afterwards; that keeps open
				// and close calls paired on the manager.
				opened = undoRedoManager.OpenListAction();
			}
			for (int i = 0; i < stateList.Count; i++)
			{
				IStateList item = stateList[i];
				// Each state list receives the caller's flag rather than the computed one, so it
				// still decides for itself whether to record undo steps.
				item.SetTo(inSceneDocument, inScene, this, inManageUndoRedo);
    
            }
			if (opened)
			{
                undoRedoManager.CloseListAction();
				
			}
			return true;
		}


		/// <summary>
		/// Rebuilds the state list from the scene's current state and always returns true. Each
		/// block runs only when its category is absent from the apply filter, so the filter lists
		/// excluded categories. Example: a filter holding Material leaves the material block out,
		/// and the other three categories are still captured.
		/// </summary>
		public bool GetFrom(IScene inScene, bool inManageUndoRedo)
		{
			List<IStateList> states = new List<IStateList>(20);
			if (!(applyFilter.Contains(ApplyConfigurationStatesFilters.Visibility)))
			{
				List<VisibilitySceneObjectState> visibilityStates = new List<VisibilitySceneObjectState>(20);
				// Root assemblies and AR environments are walked as trees by AnalyzeNode, which
				// merges uniform branches. The object lists below add one flat visibility state
				// per object.
				HashSet<IAssembly> rootAssemblies = inScene.GetRootAssemblies();
				foreach (IAssembly rootAssembly in rootAssemblies)
				{
					AnalyzeNode(rootAssembly, visibilityStates);
				}
				if (inScene.ArEnvironmentList != null)
				{
					foreach (IArEnvironment arEnvironment in inScene.ArEnvironmentList)
					{
						AnalyzeNode(arEnvironment, visibilityStates);
					}
				}
				if (inScene.POIList != null)
				{
					foreach (IPOI poi in inScene.POIList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(poi));
					}
				}
				if (inScene.PointList != null)
				{
					foreach (IPointReferenceable point in inScene.PointList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(point));
					}
				}
				if (inScene.AxisList != null)
				{
					foreach (IAxisReferenceable axis in inScene.AxisList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(axis));
					}
				}
				if (inScene.PlaneList != null)
				{
					foreach (IPlaneReferenceable plane in inScene.PlaneList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(plane));
					}
				}
				if (inScene.FrameList != null)
				{
					foreach (IFrameReferenceable frame in inScene.FrameList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(frame));
					}
				}
				if (inScene.CurveList != null)
				{
					foreach (ICurveReferenceable curve in inScene.CurveList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(curve));
					}
				}
				if (inScene.GatheringPlaceList != null)
				{
					foreach (IGatheringPlace gatheringPlace in inScene.GatheringPlaceList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(gatheringPlace));
					}
				}
				if (inScene.AnnotationList != null)
				{
					foreach (IAnnotation annotation in inScene.AnnotationList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(annotation));
					}
				}
				if (inScene.LogoList != null)
				{
					foreach (ILogo logo in inScene.LogoList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(logo));
					}
				}
				if (inScene.LightList != null)
				{
					foreach (Light light in inScene.LightList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(light));
					}
				}
				if (inScene.ReflectionProbeList != null)
				{
					foreach (IReflectionProbe reflectionProbe in inScene.ReflectionProbeList)
					{
						visibilityStates.Add(new VisibilitySceneObjectState(reflectionProbe));
					}
				}
				if (inScene.Anchor != null)
				{
					visibilityStates.Add(new VisibilitySceneObjectState(inScene.Anchor));
				}
				// A category with nothing to record adds no state list at all, so the result may
				// hold from zero to four entries.
				if (visibilityStates.Count > 0)
				{
					states.Add(new VisibilitySceneObjectStateList(visibilityStates));
				}
			}
			if (!(applyFilter.Contains(ApplyConfigurationStatesFilters.Positioning)))
			{
				List<FrameRefPositionableSceneObjectState> frameRefStates = new List<FrameRefPositionableSceneObjectState>(20);
				foreach (IAssembly assembly in inScene.AssemblyList)
				{
					FrameRef frameRef = assembly.Frame;
					// Only assemblies with a frame whose IsConstrainsProvider is set are captured;
					// each gets a macro action built from that frame.
					if (frameRef != null && frameRef.IsConstrainsProvider != null)
					{
						IFrameRefMacroAction macroAction = assembly.Frame.CreateMacroAction(assembly);
						frameRefStates.Add(new FrameRefPositionableSceneObjectState(assembly, macroAction));
					}
				}
				// Annotations, gathering places and logos are merged into one set with the
				// scene-object comparer, so an object that appears in more than one list is
				// captured only once.
				HashSet<IPositionableSceneObject> set = new HashSet<IPositionableSceneObject>(new SceneObjectReferenceEqualityComparer<IPositionableSceneObject>());
				if (inScene.AnnotationList != null) set.UnionWith(inScene.AnnotationList);
				if (inScene.GatheringPlaceList != null) set.UnionWith(inScene.GatheringPlaceList);
				if (inScene.LogoList != null) set.UnionWith(inScene.LogoList);
				foreach (IPositionableSceneObject positionableSceneObject in set)
				{
					FrameRef frameRef = positionableSceneObject.Frame;
					if (frameRef != null)
					{						
						IFrameRefMacroAction macroAction = positionableSceneObject.Frame.CreateMacroAction(positionableSceneObject);
						frameRefStates.Add(new FrameRefPositionableSceneObjectState(positionableSceneObject, macroAction));
					}
				}
				if (frameRefStates.Count > 0)
				{
					states.Add(new FrameRefPositionableSceneObjectStateList(frameRefStates));
				}
			}
			if (!(applyFilter.Contains(ApplyConfigurationStatesFilters.Material)))
			{
				// Groups shapes by material and skips shapes without one. Example: S1 and S2 use M
				// and S3 uses N, which gives two states: {S1, S2} with M and {S3} with N.
				Dictionary<IMaterial, HashSet<IShape>> shapesByMaterial = new Dictionary<IMaterial, HashSet<IShape>>(new SceneObjectReferenceEqualityComparer<IMaterial>());
				foreach (IShape shape in inScene.ShapeList)
				{
					IMaterial material = shape.Material;
					if (material != null)
					{
						HashSet<IShape> shapes;
						if (!shapesByMaterial.TryGetValue(material, out shapes))
						{
							shapes = new HashSet<IShape>(new SceneObjectReferenceEqualityComparer<IShape>());
							shapesByMaterial.Add(material, shapes);
						}
						shapes.Add(shape);
					}
				}
				List<MaterialShapeSetState> materialShapeStates = new List<MaterialShapeSetState>(shapesByMaterial.Count);
				foreach (KeyValuePair<IMaterial, HashSet<IShape>> pair in shapesByMaterial)
				{
					materialShapeStates.Add(new MaterialShapeSetState(pair.Value, pair.Key));
				}
				if (materialShapeStates.Count > 0)
				{
					states.Add(new MaterialShapeSetStateList(materialShapeStates));
				}
			}
			if (!(applyFilter.Contains(ApplyConfigurationStatesFilters.Kinematic)))
			{
				List<IJointState> jointStates = new List<IJointState>(20);
				foreach (Kinematic kinematic in inScene.KinematicList)
				{
					foreach (JointDefinition joint in kinematic.JointList)
					{
						IJointState jointState;
						// Only joints that return a state for this scene are recorded.
						if (joint.TryGetJointState(inScene, out jointState))
						{
							jointStates.Add(jointState);
						}
					}
				}
				if (jointStates.Count > 0)
				{
					states.Add(new JointStateList(jointStates));
				}
			}
			// Replaces the previous list as a whole through the undo-aware setter.
			SetStateList(states, inManageUndoRedo);
			return true;
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// This computes a visibility tree, and then it minimalizes it.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="output"></param>
		/// <returns>A <see cref="Branch"/> telling whether the node and all its children share the same visibility, and that visibility.</returns>
		private static Branch AnalyzeNode(ISceneObject node, List<VisibilitySceneObjectState> output)
		{
			// Writes visibility entries for a subtree into output and returns whether the whole
			// subtree shares the node's visibility. Example: visible R with visible leaves A and B
			// collapses to a single uniform entry for R. If B is hidden instead, output gets R
			// (non-uniform), then A, then B.
			int childrenCount = node.ChildrenCount;
			bool isVisible = node.IsVisible;
			// A leaf is always uniform and is recorded with its own visibility.
			if (childrenCount == 0)
			{
				output.Add(new VisibilitySceneObjectState(node, isVisible, true));
				return new Branch(true, isVisible);
			}
			// Marks where this node's descendant entries start in output, so they can be removed
			// or preceded by the node.
			int beforeIndex = output.Count;
			bool allUniform = true;
			for (int i = 0; i < childrenCount; i++)
			{
                ISceneObject child = node.GetChild(i);
				// Ghost children are neither recorded nor counted toward uniformity, and neither
				// are their descendants.
				if (!child.IsGhost)
				{
					Branch branch = AnalyzeNode(child, output);
					// A child breaks uniformity if its own subtree is mixed or its visibility
					// differs from this node's.
					if (!branch.isUniform || branch.value != isVisible)
						allUniform = false;
				}
			}
			if (allUniform)
			{
				int count = output.Count - beforeIndex;
				if (count > 0)
				{
					// The child entries are dropped because the single uniform entry for this node
					// stands for the whole subtree.
					output.RemoveRange(beforeIndex, count);
				}
				output.Add(new VisibilitySceneObjectState(node, isVisible, true));
				return new Branch(true, isVisible);
			}
			else
			{
				VisibilitySceneObjectState state = new VisibilitySceneObjectState(node, isVisible, false);
				// Inserted before the child entries so that a parent always comes before its
				// descendants in output.
				output.Insert(beforeIndex, state);
				return new Branch(false, isVisible);
			}
		}

		private static void GetChildrenRecursively(ISceneObject inSceneObject, HashSet<ISceneObject> inSet)
		{
			if (inSceneObject == null) return;
			inSet.Add(inSceneObject);
			for (int i = 0; i < inSceneObject.ChildrenCount; i++)
			{
				GetChildrenRecursively(inSceneObject.GetChild(i), inSet);
			}
		}

		#endregion Private methods

		#region Public Overrides

		/// <summary>
		/// Clears the state list through the undoable setter before the base class unreferences
		/// this object.
		/// </summary>
		public override void Unreference(bool inManageUndoRedo)
		{
			SetStateList(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		/// <summary>
		/// Yields the base items first, then every state list, casting each one to IEditable.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (var item in base.GetReferencedItems())
			{
				yield return item;
			}

			if (stateList != null)
			{
				foreach (IEditable item in stateList)
				{
					yield return item;
				}
			}
		}

		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (var item in base.GetByReferenceItems())
			{
				yield return item;
			}

			if (stateList != null)
			{
				foreach (IEditable item in stateList)
				{
					// Each state list is reported as a by-reference item under the field's name,
					// with the same modification flag as the property.
					yield return new ByReference(item, nameof(stateList), PropertyModifications.CustomType4);
				}
			}
		}

		public override string GetDescription()
		{
			return GetTreeText();
		}

		public override string GetTreeText()
		{
			// Without a user name, the text is the localized class name followed by the creation
			// time in local time, in the short general date/time format.
			if (string.IsNullOrEmpty(userName))
			{
				return GetLocalizedName() + " " + creationDateTime.ToLocalTime().ToString("g");
			}
			return userName;
		}

		public override bool IsSimilar(object inOther)
		{
			Configuration other = inOther as Configuration;
			if (other == null) return false;

			// Similarity compares the state lists and the filter and then the base class; the
			// creation time is not considered.
			if (!AreSimilar(stateList, other.stateList)) return false;
			if (applyFilter != other.applyFilter) return false;
			
			return base.IsSimilar(other);
		}

		#endregion Public Overrides

		#region IEquatable

		public bool Equals(Configuration other)
		{
			if (other == null) return false;

			// Equality allows a tolerance on the creation time and compares the state lists with
			// ListReferenceEquals before deferring to the base.
			if (!creationDateTime.EqualsWithTol(other.creationDateTime)) return false;
			if (!stateList.ListReferenceEquals(other.stateList)) return false;
			if (applyFilter != other.applyFilter) return false;
			
			return base.Equals(other);
		}

		#endregion

		#region IEqualizable

		public override bool Equalise(object inOther)
		{
			Configuration other = inOther as Configuration;
			if (other == null) return false;
			bool differenceFound = false;

			// Copies each differing field from the other configuration through the undo-recording
			// setters and reports whether anything differed.
			if (!creationDateTime.EqualsWithTol(other.creationDateTime))
			{
				CreationDateTime = other.creationDateTime;
				differenceFound = true;
			}

			if (!stateList.ListReferenceEquals(other.stateList))
			{
				// The other configuration's list is copied, so the two configurations do not share
				// one list object.
				SetStateList(other.stateList != null ? new List<IStateList>(other.stateList) : null, true);
				differenceFound = true;
			}

			if (applyFilter != other.applyFilter)
			{
				ApplyFilter = other.applyFilter;
				differenceFound = true;
			}
			
			// The base comparison always runs, so inherited fields are synchronized even when a
			// difference was already found here.
			differenceFound |= base.Equalise(inOther);
			
			return differenceFound;
		}
		#endregion

		#region Internable
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Supplies the data-contract serializer named by the KnownType attribute with every
			// type the known-object factory holds.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public override Guid GetTypeIdentifier()
		{
			// The factory uses this fixed identifier as the key for creating Configuration
			// instances.
			return TypeIdentifier;
		}

		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new Configuration();
		}

		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new Configuration(reader);
		}

		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(Configuration), typeof(ApplyConfigurationStatesFilters)};
		}

		#endregion

		#region ICloneable
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			Configuration other = inOther as Configuration;
			if (other == null) return false;

			return base.Replace(other, inInfos);
		}

		public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
		{
			bool doneSomething = false;

			// Lets inInfos swap inOld for inNew inside the state list and write the result back
			// through the undo-aware setter.
			doneSomething |= inInfos.Replace(this, stateList, inOld, inNew, (v, b) => SetStateList(v, b));

			// The non-short-circuit | makes the base replacement run even when a reference was
			// already replaced here.
			return doneSomething | base.ReplaceReference(inOld, inNew, inInfos);
		}

		public override object Clone()
		{
			// Same shallow copy as the copy constructor, with no copying information.
			return new Configuration(this);
		}

		public override object Copy(CopyingInfos inInfos)
		{
			return new Configuration(this, inInfos);
		}
		#endregion

		#region ISerializable

		protected override long WriteRaw(IWriter inWriter)
		{
			long size = base.WriteRaw(inWriter);
			// The write order here must match the reader constructor and ReadRaw; the returned
			// size adds up what each write reports.
			size += inWriter.WriteDateTime(nameof(CreationDateTime), ref creationDateTime);
			size += inWriter.WriteByReferences(nameof(StateList), stateList);
			size += inWriter.WriteEnumAsInt<ApplyConfigurationStatesFilters>(nameof(ApplyFilter), (int)applyFilter);

			return size;
		}

		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			creationDateTime = inReader.ReadDateTime(nameof(CreationDateTime));
			inReader.ReadByReferences<IStateList>(nameof(StateList), this, l => stateList = l, (i, r) => stateList[i] = r, StateListPM);
			applyFilter = (ApplyConfigurationStatesFilters)inReader.ReadEnumAsInt(nameof(ApplyFilter));
		}

		#endregion

		#region ILocalizable
		public static string LocalizedClassName
		{
			get
			{
				return Properties.Resources.Configuration_Configuration;
			}
		}

		protected string GetLocalizedName()
		{
			return LocalizedClassName;
		}

		protected override string GetImageResourceName()
		{
			// Name of the embedded image resource, looked up in this type's assembly.
			return "GalriVo.Geometry.Images.configuration";
		}

		protected override Assembly GetResourceAssembly()
		{
			return GetType().GetTypeInfo().Assembly;
		}
		#endregion
	}

    /// <summary>
    /// Result of AnalyzeNode: whether a subtree shares one visibility, and which visibility that
    /// is.
    /// </summary>
    internal struct Branch
    {
        public bool isUniform;
        public bool value;

        public Branch(bool isUniform, bool value)
        {
            this.isUniform = isUniform;
            this.value = value;
        }

        public override bool Equals(object obj)
        {
            if (obj is Branch)
            {
                Branch other = (Branch)obj;
                if (this.isUniform == other.isUniform && this.value == other.value)
                {
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Combines the two flags with fixed multipliers, so equal Branch values give equal
            // hashes.
            var hashCode = -168414619;
            hashCode = hashCode * -1521134295 + isUniform.GetHashCode();
            hashCode = hashCode * -1521134295 + value.GetHashCode();
            return hashCode;
        }

        public void Deconstruct(out bool isUniform, out bool value)
        {
            isUniform = this.isUniform;
            value = this.value;
        }

        /// <summary>
        /// The two implicit conversions let a Branch be used as a (isUniform, value) tuple and
        /// created from one.
        /// </summary>
        public static implicit operator (bool isUniform, bool value) (Branch value)
        {
            return (value.isUniform, value.value);
        }

        public static implicit operator Branch((bool isUniform, bool value) value)
        {
            return new Branch(value.isUniform, value.value);
        }
    }


}
