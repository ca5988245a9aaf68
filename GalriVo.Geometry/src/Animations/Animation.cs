using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Editables;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Extensions;
using System.Diagnostics;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Animations.Clips;
using GalriVo.Geometry.Scenes;
using GalriVo.Base.Commands;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Properties;
using GalriVo.Base.Context;
using GalriVo.Geometry.Kinematics;
using GalriVo.Base.Documents;
using GalriVo.Geometry.Handles;

namespace GalriVo.Geometry.Animations
{
	/// <summary>
	/// Animation class.
	/// </summary>
	[DebuggerDisplay("Animation Clip number={clipList.Count}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class Animation : SceneObject, IExternalPathProvider, IEquatable<Animation>
	{
		/// <summary>
		/// Property-modification flag passed with every clip list change notification and
		/// by-reference entry, so that listeners can tell clip list edits apart from the Default
		/// flag used by the other properties.
		/// </summary>
		private const PropertyModifications ClipListPM = (PropertyModifications)131072;
		
		/// <summary>
		/// May be null after Unreference or SetClipListRaw(null), and the mutators check for that.
		/// IndexOf, GetTotalTime, the playback loops, Search and Equals do not check and assume a
		/// list.
		/// </summary>
		private List<IClip> clipList;
		private Vector2D displaySize;
		private float speed;
		/// <summary>
		/// A value of -1 means no time scale is chosen, which is the value given by the constructor
		/// and to files written before version 1.0.70.
		/// </summary>
		private int timeScaleIndex;

		#region Functions

		/// <summary>
		/// Reverses the clip list.
		/// </summary>
		/// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redos.</param>
		public void Reverse(bool inManageUndoRedo)
		{
			if (clipList == null) return;
			// The delegate ignores which list modification took place and raises the same ClipList
			// change for each one.
			Reverse(clipList, delegate(IList<IClip> a, ListModificationType b) { OnPropertyChanged("ClipList", ClipListPM); }, "ClipList", inManageUndoRedo);
		}

		/// <summary>
		/// Ups the specified a clip.
		/// </summary>
		/// <param name="inClip">The in clip.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redos.</param>
		public bool Up(IClip inClip, bool inManageUndoRedo)
		{
			if (clipList == null) return false;
			int lIndex = IndexOf(inClip);
			if (lIndex == -1) return false;
			// The first clip cannot move up, so index 0 returns false and nothing is recorded.
			if (lIndex < 1) return false;
			Shift(clipList, lIndex, lIndex - 1, delegate(IList<IClip> a, ListModificationType b) { OnPropertyChanged("ClipList", ClipListPM); }, "ClipList", inManageUndoRedo);
			return true;
		}
		
		/// <summary>
		/// Downs the specified a clip.
		/// </summary>
		/// <param name="inClip">The in clip.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redos.</param>
		public bool Down(IClip inClip, bool inManageUndoRedo)
		{
			if (clipList == null) return false;
			int lIndex = IndexOf(inClip);
			if (lIndex == -1) return false;
			// The last clip cannot move down. With a single clip, Count - 1 is 0, so it is
			// rejected as well.
			if (lIndex >= clipList.Count - 1) return false;
			Shift(clipList, lIndex, lIndex + 1, delegate(IList<IClip> a, ListModificationType b) { OnPropertyChanged("ClipList", ClipListPM); }, "ClipList", inManageUndoRedo);
			return true;
		}
		
		/// <summary>
		/// Indexes the of the specified clip.
		/// </summary>
		/// <param name="inClip">The in clip.</param>
		public int IndexOf(IClip inClip)
		{
			for (int i=0; i<clipList.Count; i++) {
				// This compares references, so a clip that only equals a listed one is not found.
				if (clipList[i] == inClip) return i;
			}
			return -1;
		}
		
		/// <summary>
		/// Adds a clip.
		/// </summary>
		/// <param name="inClip">The in clip.</param>
		/// <param name="inRegister">if set to <c>true</c> registers the clip.</param>
		/// <param name="inContext">The in context.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redos.</param>
		public void AddClip(IClip inClip, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
		{
			IUndoRedoManager lManager = UndoRedoManager;
			bool lState = false;
			// Undo is recorded only when the clip is also registered, because the pushed
			// RegistrationAction undoes the registration together with the insertion.
			bool lManageUndoRedo = (inManageUndoRedo && inRegister && UndoRedoRecording && lManager != null && lManager.CanPushAction());
			// lState is true only when this call opened the list action, so a list action opened
			// by an outer caller is left for that caller to close.
			if (lManageUndoRedo) lState = lManager.OpenListAction();
			if (clipList == null) clipList = new List<IClip>();
			// The last argument is inManageUndoRedo, so the insertion is recorded for undo only
			// when the caller asked for it.
			InsertByReference(clipList, clipList.Count, inClip, delegate(IList<IClip> a, ListModificationType b) { OnPropertyChanged("ClipList", ClipListPM); }, "ClipList", ClipListPM, inManageUndoRedo);
			if (lManageUndoRedo) {
				lManager.PushAction(new RegistrationAction(inClip, GetSceneFromParent(), true));
				if (lState) lManager.CloseListAction();
			}
			// Registration happens after the insert and the undo bookkeeping, and only when this
			// animation has a handle, which means it is itself registered.
			if (inRegister && Handle != null) inClip.Register(GetSceneFromParent(), inContext);
		}

		/// <summary>
		/// Removes a clip.
		/// </summary>
		/// <param name="inClip">The in clip.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redos.</param>
		public bool RemoveClip(IClip inClip, bool inManageUndoRedo)
		{
			if (clipList == null) return false;
			if (clipList.Contains(inClip) == false) return false;
			IUndoRedoManager lManager = UndoRedoManager;
			bool lState = false;
			// Like AddClip, this honours inManageUndoRedo. Whether the registration is recorded
			// also depends on the clip having a handle.
			bool lManageUndoRedo = (inManageUndoRedo && inClip.Handle != null && UndoRedoRecording && lManager != null && lManager.CanPushAction());
			if (lManageUndoRedo) {
				lState = lManager.OpenListAction();
				// The unregistration is pushed before the removal, so both end up in one list
				// action and are undone together.
				lManager.PushAction(new RegistrationAction(inClip, GetSceneFromParent(), false));
			}
			// Unregistering before the removal is what clears the handle. A clip with no handle is
			// removed without being unregistered.
			if (inClip.Handle != null) inClip.Unregister(GetSceneFromParent());
			int lIndex = clipList.IndexOf(inClip);
			if (lIndex != -1) RemoveAtByReference(clipList, lIndex, delegate(IList<IClip> a, ListModificationType b) { OnPropertyChanged("ClipList", ClipListPM); }, "ClipList", ClipListPM, inManageUndoRedo);
			if (lState) {
				lManager.CloseListAction();
			}
			return true;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the clip list.
		/// </summary>
		/// <value>
		/// The clip list.
		/// </value>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public IReadOnlyList<IClip> ClipList { get { return clipList; } }

		/// <summary>
		/// Sets the clip list.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redos.</param>
		public void SetClipList(List<IClip> inValue, bool inManageUndoRedo)
		{
			// Going through SetValue lets the swap of the whole list be undone. Passing null, as
			// Unreference does, leaves clipList null.
			SetValue(clipList, inValue, delegate(List<IClip> v) { clipList = v; OnPropertyChanged("ClipList", ClipListPM); }, "ClipList", inManageUndoRedo);
		}

		/// <summary>
		/// Sets the clip list raw.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		public void SetClipListRaw(List<IClip> inValue)
		{
			// This sends no change notification and records no undo. It is meant for loading or
			// internal setup.
			clipList = inValue;
		}

		/// <summary>
		/// Gets or sets the display size of the annimation scene.
		/// </summary>
		/// <value>
		/// The display size.
		/// </value>
		[IgnoreEntityFramework]
		[IgnoreDataMember]
		public Vector2D DisplaySize
		{
			get { return displaySize; }
			set { SetDisplaySize(value, true); }
		}

		/// <summary>
		/// Sets the display size.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redos.</param>
		public void SetDisplaySize(Vector2D inValue, bool inManageUndoRedo)
		{
			SetVector2D(displaySize, inValue, delegate(Vector2D v) { displaySize = v; OnPropertyChanged("DisplaySize", PropertyModifications.Default); }, "DisplaySize", inManageUndoRedo);
		}

		/// <summary>
		/// Gets or sets the speed of the clip.
		/// </summary>
		/// <value>
		/// The speed.
		/// </value>
		public float Speed
		{
			get { return speed; }
			set { SetSpeed(value, true); }
		}

		/// <summary>
		/// Sets the speed.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> manages the undo redos.</param>
		public void SetSpeed(float inValue, bool inManageUndoRedo)
		{
			SetValue(speed, inValue, delegate(float v) { speed = v; OnPropertyChanged("Speed", PropertyModifications.Default); }, "Speed", inManageUndoRedo);
		}

		/// <summary>
		/// Sets the speed raw.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		public void SetSpeedRaw(float inValue)
		{
			speed = inValue;
		}

		/// <summary>
		/// Gets or sets the index of the currently used time scale.
		/// </summary>
		/// <value>
		/// The index of the time scale.
		/// </value>
		public int TimeScaleIndex
		{
			get { return timeScaleIndex; }
			set { SetTimeScaleIndex(value, true); }
		}

		/// <summary>
		/// Sets the index of the time scale.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [manage undo redo].</param>
		public void SetTimeScaleIndex(int inValue, bool inManageUndoRedo)
		{
			SetValue(timeScaleIndex, inValue, delegate(int v) { timeScaleIndex = v; OnPropertyChanged("TimeScaleIndex", PropertyModifications.Default); }, "TimeScaleIndex", inManageUndoRedo);
		}

		/// <summary>
		/// Sets the index of the time scale raw.
		/// </summary>
		/// <param name="inValue">The in value.</param>
		public void SetTimeScaleIndexRaw(int inValue)
		{
			timeScaleIndex = inValue;
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Animation"/> class.
		/// </summary>
		public Animation() : base()
		{
			// Defaults are display size zero, room for 10 clips, normal speed 1, and no time scale
			// chosen (-1).
			displaySize = Vector2D.V0;
			clipList = new List<IClip>(10);
			speed = 1;
			timeScaleIndex = -1;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Animation"/> class.
		/// </summary>
		/// <param name="inAnimation">The in animation.</param>
		public Animation(Animation inAnimation) : this(inAnimation, null) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Animation"/> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		protected Animation(IReader inReader) : base(inReader)
		{
			displaySize.Read(inReader);
			inReader.ReadByReferences<IClip>("ClipList", this, l => { clipList = l; }, (i, r) => { clipList[i] = r; }, ClipListPM);
			// Speed is stored only after version 1.0.54. Older files get the neutral value of 1.
			if (inReader.FileVersion.IsAfter(1, 0, 54)) {
				speed = inReader.ReadFloat("Speed");
			}
			else {
				speed = 1.0f;
			}
			// TimeScaleIndex is stored from version 1.0.70 on. Older files get -1, meaning none
			// chosen. This must match ReadRaw.
			if (inReader.FileVersion.IsBefore(1, 0, 70)) {
				timeScaleIndex = -1;
			}
			else {
				timeScaleIndex = inReader.ReadInt("TimeScaleIndex");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Animation"/> class.
		/// </summary>
		/// <param name="inAnimation">The in animation.</param>
		/// <param name="inInfos">The in infos.</param>
		public Animation(Animation inAnimation, CopyingInfos inInfos) : base(inAnimation, inInfos)
		{
			displaySize = inAnimation.displaySize;
			// The new list holds the same clip instances, so a copy shares its clips with the
			// source. A null list stays null.
			clipList = inAnimation.clipList != null ? new List<IClip>(inAnimation.clipList) : null;
			speed = inAnimation.speed;
			timeScaleIndex = inAnimation.timeScaleIndex;
		}
		#endregion

		#region IEquatable

		/// <summary>
		/// Determines whether the specified <see cref="Object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="Object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="Object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as Animation);
		}
		#endregion

		#region Static Functions

		/// <summary>
		/// Gets the total time.
		/// </summary>
		public float GetTotalTime()
		{
			// Clips run in parallel, so the total is the longest active clip rather than the sum.
			// For example, active clips of 2 s and 5 s give 5 s. With no active clips the total is
			// 0.
			float lTotalTime = 0.0f;
			for (int i=0; i<clipList.Count; i++) {
				IClip lClip = clipList[i];
				if (lClip.IsActive == true) lTotalTime = Math.Max(lTotalTime, lClip.TotalTime);
			}
			return lTotalTime;
		}

		/// <summary>
		/// Prepares the animation to play.
		/// </summary>
		public void PrepareAnimationToPlay()
		{
			for (int i=0; i<clipList.Count; i++) {
				IClip lClip = clipList[i];
				if (lClip.IsActive == true) lClip.PrepareClipToPlay();
			}
		}

		/// <summary>
		/// Determines whether [has clip on scene object] [the specified in scene object].
		/// </summary>
		/// <param name="inSceneObject">The in scene object.</param>
		public bool HasClipOnSceneObject(ISceneObject inSceneObject)
		{
			for (int i=0; i<clipList.Count; i++) {
				IClip lClip = clipList[i];
				// Inactive clips count here too, unlike in the playback methods.
				if (lClip.AssociatedSceneObject == inSceneObject) return true;
			}
			return false;
		}

		/// <summary>
		/// Starts this instance.
		/// </summary>
		public void Start()
		{
			for (int i=0; i<clipList.Count; i++) {
				IClip lClip = clipList[i];
				if (lClip.IsActive == true) lClip.Start();
			}
		}
		
		/// <summary>
		/// Stops this instance.
		/// </summary>
		public void Stop()
		{
			for (int i=0; i<clipList.Count; i++) {
				IClip lClip = clipList[i];
				if (lClip.IsActive == true) lClip.Stop();
			}
		}
		
		/// <summary>
		/// Resets this instance.
		/// </summary>
		public void Reset()
		{
			for (int i=0; i<clipList.Count; i++) {
				IClip lClip = clipList[i];
				if (lClip.IsActive == true) lClip.Reset();
			}
		}

		/// <summary>
		/// Searches the specified in rigid group definition.
		/// </summary>
		/// <param name="inRigidGroupDefinition">The in rigid group definition.</param>
		/// <returns></returns>
		public bool Search(RigidGroupDefinition inRigidGroupDefinition)
		{
			for (int i = 0; i< clipList.Count; i++)
			{
				IClip lClip = clipList[i];
				if (lClip.Search(inRigidGroupDefinition) == true) return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the rigid group definitions.
		/// </summary>
		/// <param name="inRigidGroupDefinitions">The in rigid group definitions.</param>
		public void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions)
		{
			for (int i = 0; i < clipList.Count; i++)
			{
				IClip lClip = clipList[i];
				lClip.GetRigidGroupDefinitions(inRigidGroupDefinitions);
			}
		}

		/// <summary>
		/// Gets the external files.
		/// </summary>
		/// <param name="ioExternalFiles">The io external files.</param>
		public void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
		{
			if (clipList == null) return;
			for (int i = 0; i < clipList.Count; i++)
			{
				IClip lClip = clipList[i];
				lClip.GetExternalFiles(ioExternalFiles);
			}
		}

		/// <summary>
		/// Updates the relative link.
		/// </summary>
		/// <param name="inRootFolderBefore">The in root folder before.</param>
		/// <param name="inRootFolderAfter">The in root folder after.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> [manages the undo and redos].</param>
		public void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
		{
			if (clipList == null) return;
			for (int i = 0; i < clipList.Count; i++)
			{
				IClip lClip = clipList[i];
				lClip.UpdateRelativeLink(inRootFolderBefore, inRootFolderAfter, inManageUndoRedo);
			}
		}
		#endregion

		#region Functions

		/// <summary>
		/// Unreferences this instance.
		/// </summary>
		public override void Unreference(bool inManageUndoRedo)
		{
			// The clip list is cleared before the base runs, so the clips are no longer referenced
			// when the base unreferences itself.
			SetClipList(null, inManageUndoRedo);
			base.Unreference(inManageUndoRedo);
		}

		/// <summary>
		/// Gets the referenced items.
		/// </summary>
		protected override IEnumerable<IEditable> GetReferencedItems()
		{
			foreach (IEditable lItem in base.GetReferencedItems()) yield return lItem;
			if (clipList != null) {
				foreach (IClip lClipItem in clipList) yield return lClipItem;
			}
		}

		/// <summary>
		/// Gets the by reference items.
		/// </summary>
		protected override IEnumerable<ByReference> GetByReferenceItems()
		{
			foreach (ByReference lItem in base.GetByReferenceItems()) yield return lItem;
			if (clipList != null) {
				// Each clip is reported under the ClipList name and flag so that by-reference
				// fixups reach this list.
				foreach (IClip lClip in clipList) yield return new ByReference(lClip, "ClipList", ClipListPM);
			}
		}

		/// <summary>
		/// Determines whether the specified in other is similar.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		public override bool IsSimilar(object inOther)
		{
			Animation lAnimation = inOther as Animation;
			if (lAnimation == null) return false;
			// Display size is not compared, neither here nor in Equals.
			if (AreSimilar(clipList, lAnimation.clipList) == false) return false;
			if (speed.EqualsWithTol(lAnimation.speed) == false) return false;
			if (timeScaleIndex != lAnimation.timeScaleIndex) return false;
			return base.IsSimilar(lAnimation);
		}

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		public bool Equals(Animation other)
		{
			if (other == null) return false;
			// clipList is dereferenced without a null check, so this throws after Unreference has
			// nulled the list.
			if (clipList.ListEquals(other.clipList) == false) return false;
			if (speed.EqualsWithTol(other.speed) == false) return false;
			if (timeScaleIndex != other.timeScaleIndex) return false;
			return base.Equals(other);
		}

		/// <summary>
		/// Equalises the specified in other.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		public override bool Equalise(object inOther)
		{
			Animation lAnimation = inOther as Animation;
			if (lAnimation == null) return false;
			bool lState = false;
			if (speed.EqualsWithTol(lAnimation.speed) == false) {
				// These go through the public setters, so each change records undo.
				Speed = lAnimation.speed;
				lState = true;
			}
			if (timeScaleIndex != lAnimation.timeScaleIndex) {
				TimeScaleIndex = lAnimation.timeScaleIndex;
				lState = true;
			}
			// The non-short-circuit | makes base.Equalise run even when this level already changed
			// something.
			return lState | base.Equalise(inOther);
		}

		/// <summary>
		/// Gets the known type.
		/// </summary>
		[Preserve]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region ISerializable

		/// <summary>
		/// Type Identifier
		/// </summary>
		private readonly static Guid TypeIdentifier = new Guid("7A480C50-1834-435C-9B1C-1F3D833962AF");

		/// <summary>
		/// Gets the type identifier.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the instanciate known object delegate.
		/// </summary>
		/// <returns></returns>
		public override GalriVo.Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return delegate() { return new Animation(); };
		}

		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns></returns>
		public override GalriVo.Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader) { return new Animation(reader); };
		}

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns></returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(Animation) };
		}

		/// <summary>
		/// Replaces the specified <see cref="System.Object" /> by another.
		/// </summary>
		/// <param name="inOther">The <see cref="System.Object" />.</param>
		/// <param name="inInfos">The in infos.</param>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
		{
			Animation lAnimation = inOther as Animation;
			if (lAnimation == null) return false;
			return base.Replace(lAnimation, inInfos);
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			return new Animation(this);
		}

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <param name="inInfos">The in infos.</param>
		public override object Copy(CopyingInfos inInfos)
		{
			return new Animation(this, inInfos);
		}

		/// <summary>
		/// Writes the object to a <see cref="IWriter" /> stream.
		/// </summary>
		/// <return>The count of wrote bytes.</return>
		protected override long WriteRaw(IWriter inWriter)
		{
			long lCountByte = base.WriteRaw(inWriter);
			lCountByte += displaySize.Write(inWriter);
			// The write order must match the read order in ReadRaw and in the reader constructor:
			// display size, clips, speed, then time scale index.
			lCountByte += inWriter.WriteByReferences("ClipList", clipList);
			lCountByte += inWriter.WriteFloat("Speed", speed);
			lCountByte += inWriter.WriteInt("TimeScaleIndex", timeScaleIndex);
			return lCountByte;
		}

		/// <summary>
		/// Reads the object from a <see cref="IReader" /> stream.
		/// </summary>
		/// <remarks>
		/// The file version from reader can be used to retrieve to written object version.
		/// See inReader.FileVersion.
		/// </remarks>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			displaySize.Read(inReader);
			// Clips are resolved by reference, so each slot is filled in through the index
			// callback once its target has been read.
			inReader.ReadByReferences<IClip>("ClipList", this, l => { clipList = l; }, (i, r) => { clipList[i] = r; }, ClipListPM);
			if (inReader.FileVersion.IsAfter(1, 0, 54)) {
				speed = inReader.ReadFloat("Speed");
			}
			else {
				speed = 1.0f;
			}
			if (inReader.FileVersion.IsBefore(1, 0, 70)) {
				timeScaleIndex = -1;
			}
			else {
				timeScaleIndex = inReader.ReadInt("TimeScaleIndex");
			}
		}
		#endregion

		#region ITitled

		/// <summary>
		/// Gets the localized name of the class.
		/// </summary>
		public static string LocalizedClassName { get { return Resources.Animation_Animation; } }

		/// <summary>
		/// Gets the localized name.
		/// </summary>
		protected override string GetLocalizedName()
		{
			return LocalizedClassName;
		}
		
		/// <summary>
		/// Gets the name of the image resource.
		/// </summary>
		protected override string GetImageResourceName()
		{
			return "GalriVo.Geometry.Images.Animations";
		}

		/// <summary>
		/// Gets the resource assembly.
		/// </summary>
		protected override System.Reflection.Assembly GetResourceAssembly()
		{
			return this.GetType().GetTypeInfo().Assembly;
		}
		#endregion
	}
}
