using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Actions;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Animations.Clips
{
    /// <summary>
    /// Provides a base implementation for the animation clip group.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public abstract class ClipGroup : SceneObject, IEquatable<ClipGroup>, IClipGroup
    {
        /// <summary>
        /// Clip list changes are raised as user-defined modifications, matching the literal used in
        /// the list callbacks below.
        /// </summary>
        private const PropertyModifications ClipListPM = PropertyModifications.UserDefined;
        private List<IClip> clipList;
        private bool isActive;

        /// <inheritdoc cref="IClip.KeyFrames" />
        public IEnumerable<KeyFrame> KeyFrames
        {
            get
            {
                // Returns null, not an empty sequence, when there is no list; callers must check.
                // All key frames of all clips are returned, active or not, sorted by Time. Sort is
                // not stable, so frames with equal times may come out in any order.
                if (clipList == null) return null;
                var list = new List<KeyFrame>();
                for (int i = 0; i < clipList.Count; i++)
                {
                    var clip = clipList[i];
                    list.AddRange(clip.KeyFrames);
                }
                list.Sort((a, b) => a.Time.CompareTo(b.Time));
                return list;
            }
        }

        /// <inheritdoc cref="IClip.Search(RigidGroupDefinition)" />
        public abstract bool Search(RigidGroupDefinition inRigidGroupDefinition);

        /// <inheritdoc cref="IClipGroup.GetRigidGroupDefinitions(HashSet{RigidGroupDefinition})" />
        public abstract void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions);

        #region Methods

        /// <summary>
        /// Removes the key frame. Checks if the keyFrame is used in this groupClip
        /// </summary>
        /// <param name="inKeyFrame"></param>
        /// <returns></returns>
        public bool RemoveKeyFrame(KeyFrame inKeyFrame)
        {
            // Stops at the first clip that takes the key frame, so a key frame shared by several
            // clips is removed from one only. Throws when the list is null.
            for (int i = 0; i < clipList.Count; i++)
            {
                if (clipList[i].RemoveKeyFrame(inKeyFrame))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reverses the list
        /// </summary>
        public void Reverse(bool inManageUndoRedo)
        {
            if (clipList == null) return;
            Reverse(clipList,
                (a, b) => { OnPropertyChanged(nameof(ClipList), PropertyModifications.UserDefined); },
                nameof(ClipList), inManageUndoRedo);
        }

        /// <summary>
        /// Moves up our child in the list.
        /// </summary>
        /// <param name="inClip">The clip to move up.</param>
        /// <param name="inManageUndoRedo">Indicates if undo and redo must be managed.</param>
        /// <returns>True if the action was successful, false otherwise.</returns>
        public bool Up(IClip inClip, bool inManageUndoRedo)
        {
            if (clipList == null)
                return false;

            var targetIndex = IndexOf(inClip);
            if (targetIndex == -1)
                return false;

            // Index 0 is already the first clip and cannot move up.
            if (targetIndex < 1)
                return false;

            Shift(clipList, targetIndex, targetIndex - 1,
                (a, b) => { OnPropertyChanged(nameof(ClipList), PropertyModifications.UserDefined); },
                nameof(ClipList), inManageUndoRedo);
            return true;
        }

        /// <summary>
        /// Moves down our child in the list.
        /// </summary>
        /// <param name="inClip">The clip to move down.</param>
        /// <param name="inManageUndoRedo">Indicates if undo and redo must be managed.</param>
        /// <returns>True if the action was successful, false otherwise.</returns>
        public bool Down(IClip inClip, bool inManageUndoRedo)
        {
            if (clipList == null)
                return false;

            var targetIndex = IndexOf(inClip);
            if (targetIndex == -1)
                return false;

            // The last clip cannot move down; this also rejects any index once the list is empty.
            if (targetIndex >= clipList.Count - 1)
                return false;

            Shift(clipList, targetIndex, targetIndex + 1,
                (a, b) => { OnPropertyChanged(nameof(ClipList), PropertyModifications.UserDefined); },
                nameof(ClipList), inManageUndoRedo);
            return true;
        }

        /// <summary>
        /// Gets the index of a child.
        /// </summary>
        /// <param name="inClip">The clip to get the index of.</param>
        /// <returns>The index.</returns>
        public int IndexOf(IClip inClip)
        {
            // Compares by reference with ==, returning the first match; throws when the list is
            // null, though Up and Down check that first.
            for (int i = 0; i < clipList.Count; i++)
            {
                if (clipList[i] == inClip)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Finds the clip where this keyFrame is used.
        /// </summary>
        /// <param name="inKeyFrame">The key frame to search.</param>
        /// <returns>The clip or null.</returns>
        public virtual IClip SearchClip(KeyFrame inKeyFrame)
        {
            // Returns the first clip holding the key frame by reference, scanning in list order;
            // throws when the list is null.
            for (int i = 0; i < clipList.Count; i++)
            {
                var clip = clipList[i];
                foreach (var kf in clip.KeyFrames)
                {
                    if (kf == inKeyFrame)
                        return clip;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds a clip to a group.
        /// </summary>
        /// <param name="inClip">The clip to add.</param>
        /// <param name="inRegister">Indicates if we must register the added clip.</param>
        /// <param name="inContext">The handle context to use.</param>
        /// <param name="inManageUndoRedo">Indicates if undo and redo must be managed.</param>
        public void AddClip(IClip inClip, bool inRegister, HandleContext inContext, bool inManageUndoRedo)
        {
            var urm = UndoRedoManager;
            bool closeAction = false;
            // Undo is managed only when registration is asked for too; with inRegister false, the
            // insertion below is still recorded through InsertByReference's last argument, which
            // is always true here.
            bool mustManage = inManageUndoRedo && inRegister && UndoRedoRecording && urm != null && urm.CanPushAction();
            if (mustManage)
                closeAction = urm.OpenListAction();

            // Lists can be null after SetClipListRaw, SetClipList, loading or copying a group with
            // no list, so the list is created on first add with room for 10 clips.
            if (clipList == null)
                clipList = new List<IClip>(10);

            InsertByReference(clipList, clipList.Count, inClip,
                (a, b) => { OnPropertyChanged(nameof(ClipList), PropertyModifications.UserDefined); },
                nameof(ClipList), PropertyModifications.UserDefined, true);
            if (mustManage)
            {
                // Pushed after the insertion so that undo first unregisters the clip, then removes
                // it from the list.
                urm.PushAction(new RegistrationAction(inClip, GetSceneFromParent(), true));
                if (closeAction)
                    urm.CloseListAction();
            }

            // Registration happens only when this group itself has a Handle, that is, it is
            // registered in a scene; otherwise the clip stays unregistered until the group is.
            if (inRegister && Handle != null)
                inClip.Register(GetSceneFromParent(), inContext);
        }

        /// <summary>
        /// Removes a clip from a group.
        /// </summary>
        /// <param name="inClip">The clip to remove.</param>
        /// <param name="inManageUndoRedo">Indicates if undo and redo must be managed.</param>
        /// <returns>True if success, false otherwise.</returns>
        public bool RemoveClip(IClip inClip, bool inManageUndoRedo)
        {
            if (clipList == null)
                return false;

            int targetIndex = -1;
            // Searches from the end, so when the same clip is in the list more than once, the last
            // occurrence is removed.
            for (int i = clipList.Count - 1; i >= 0; i--)
            {
                if (clipList[i] == inClip)
                {
                    targetIndex = i;
                    break;
                }
            }

            if (targetIndex == -1)
                return false;

            var urm = UndoRedoManager;
            bool closeAction = false;
            // Undo is recorded only for a clip that is currently registered (has a Handle). The
            // registration action is pushed before Unregister and before the list change, so undo
            // replays them in reverse: the clip goes back into the list, then is registered again.
            bool mustManage = inClip.Handle != null && UndoRedoRecording && urm != null && urm.CanPushAction();
            if (mustManage)
            {
                closeAction = urm.OpenListAction();
                // Uses the same scene lookup as the unregister call below.
                urm.PushAction(new RegistrationAction(inClip, GetSceneFromParent(), false));
            }

            if (inClip.Handle != null)
                inClip.Unregister(GetSceneFromParent());


            // The removal takes inManageUndoRedo on its own, so the list change may be recorded
            // even when the registration step above was not.
            RemoveAtByReference(clipList, targetIndex,
                (a, b) => { OnPropertyChanged(nameof(ClipList), PropertyModifications.UserDefined); },
                nameof(ClipList), PropertyModifications.UserDefined, inManageUndoRedo);
            // Closes only a list action this call opened; when an outer list action was already
            // open, OpenListAction returns false and the caller closes it.
            if (closeAction)
                urm.CloseListAction();
            return true;
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the clip list.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IReadOnlyList<IClip> ClipList { get { return clipList; } }

        /// <summary>
        /// Sets the <see cref="ClipList"/> property's value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">Indicates if undo and redo must be managed.</param>
        public void SetClipList(List<IClip> inValue, bool inManageUndoRedo)
        {
            SetValue(clipList, inValue,
                                (v) => { clipList = v; OnPropertyChanged(nameof(ClipList), PropertyModifications.UserDefined); },
                                nameof(ClipList), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the <see cref="ClipList"/> property's value without any event or extra code processing.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetClipListRaw(List<IClip> inValue)
        {
            // Bypasses undo and change notification; null is accepted, and most members then treat
            // the group as empty.
            clipList = inValue;
        }

        /// <summary>
        /// Gets or sets if the clip is to be executed upon an Execute command.
        /// </summary>
        [BooleanParameterType(Name = "Animation_Clip_IsActive", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public bool IsActive
        {
            get { return isActive; }
            set { SetIsActive(value, true); }
        }

        /// <summary>
        /// Sets the <see cref="IsActive"/> property's value.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">Indicates if undo and redo must be managed.</param>
        public void SetIsActive(bool inValue, bool inManageUndoRedo)
        {
            SetValue(isActive, inValue,
                                (v) => { isActive = v; OnPropertyChanged(nameof(IsActive), PropertyModifications.UserDefined); },
                                nameof(IsActive), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the <see cref="IsActive"/> property's value without any event or extra code processing.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetIsActiveRaw(bool inValue)
        {
            isActive = inValue;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ClipGroup"/> class.
        /// </summary>
        public ClipGroup()
        {
            // A new group starts expanded and active, with room for 10 clips.
            clipList = new List<IClip>(10);
            SetIsExpandedRaw(true);
            isActive = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClipGroup"/> class.
        /// </summary>
        /// <param name="inReader">The reader to use.</param>
        public ClipGroup(IReader inReader)
            : base(inReader)
        {
            // References are resolved through the reader; the second callback fills slot i once
            // its target is read, so the list may hold placeholders until then.
            inReader.ReadByReferences<IClip>(nameof(ClipList), this,
                (l) => { clipList = l; },
                (i, r) => { clipList[i] = r; }, PropertyModifications.UserDefined);

            // Files written before version 1.0.66 hold no IsExpanded or IsActive entries, so
            // nothing more is read and both fall back to the constructor defaults, keeping old
            // groups expanded and active. Reading the booleans from such a file would misread
            // whatever follows.
            if (inReader.FileVersion.IsBefore(1, 0, 66))
            {
                SetIsExpandedRaw(true);
                isActive = true;
            }
            else
            {
                SetIsExpandedRaw(inReader.ReadBool(nameof(IsExpanded)));
                isActive = inReader.ReadBool(nameof(IsActive));
            }
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inClipGroup">The element to copy.</param>
        public ClipGroup(ClipGroup inClipGroup)
            : this(inClipGroup, null)
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="inClipGroup">The element to copy.</param>
        /// <param name="inInfos">The copying informations.</param>
        public ClipGroup(ClipGroup inClipGroup, CopyingInfos inInfos)
            : base(inClipGroup, inInfos)
        {
            // Copies the list but not the clips: both groups then point at the same clip objects.
            clipList = inClipGroup.clipList != null ? new List<IClip>(inClipGroup.clipList) : null;
            isActive = inClipGroup.isActive;
        }

        #endregion Constructors

        /// <inheritdoc cref="IClip.TotalTime" />
        public float TotalTime
        {
            get
            {
                if (clipList == null) return 0f;

                // Starts at float.MinValue so any active clip wins the Max. With clips but none
                // active, 0 is returned, as for a null list. Example:
                // active clips of 2.5 and 4 give 4, and inactive clips never count.
                float totalTime = float.MinValue;
                for (int i = 0; i < clipList.Count; i++)
                {
                    IClip clip = clipList[i];
                    if (clip.IsActive)
                    {
                        float ct = clip.TotalTime;
                        totalTime = System.Math.Max(totalTime, ct);
                    }
                }
                return totalTime == float.MinValue ? 0f : totalTime;
            }
        }

        /// <inheritdoc cref="IClip.HasDuration(out float)" />
        public virtual bool HasDuration(out float outDuration)
        {
            // A group reports no own duration; its length comes from TotalTime over its active
            // clips.
            outDuration = 0f;
            return false;
        }

        /// <inheritdoc cref="IClip.IsGroup(out IClipGroup)" />
        public virtual bool IsGroup(out IClipGroup outClipGroup)
        {
            // A group always reports itself as a group, which lets callers walk nested clips.
            outClipGroup = this;
            return true;
        }

        /// <inheritdoc cref="IClip.HasParentGroup{TClipGroup}(out TClipGroup)" />
        public virtual bool HasParentGroup<TClipGroup>(out TClipGroup outClipGroup) where TClipGroup : class, IClipGroup
        {
            outClipGroup = null;
            return false;
        }

        /// <inheritdoc cref="IClip.Description" />
        public virtual string Description
        {
            get
            {
                // A user-given name wins; an empty or null one falls back to the localized name.
                if (!string.IsNullOrEmpty(this.UserName))
                    return UserName;
                return LocalizedName;
            }
        }

        /// <inheritdoc cref="IClip.AssociatedSceneObject" />
        public virtual ISceneObject AssociatedSceneObject => null;

        /// <inheritdoc cref="IClip.Start" />
        public void Start()
        {
            if (clipList == null) return;

            // Only active clips are started; the same rule holds for PlayTo, Stop, Reset and
            // PrepareClipToPlay, in list order.
            for (int i = 0; i < clipList.Count; i++)
            {
                IClip clip = clipList[i];
                if (clip.IsActive)
                    clip.Start();
            }
        }

        /// <inheritdoc cref="IClip.PlayTo(float)" />
        public void PlayTo(float inTime)
        {
            if (clipList == null) return;

            for (int i = 0; i < clipList.Count; i++)
            {
                IClip clip = clipList[i];
                if (clip.IsActive)
                    clip.PlayTo(inTime);
            }
        }

        /// <inheritdoc cref="IClip.Stop" />
        public void Stop()
        {
            if (clipList == null) return;

            for (int i = 0; i < clipList.Count; i++)
            {
                IClip clip = clipList[i];
                if (clip.IsActive)
                    clip.Stop();
            }
        }

        /// <inheritdoc cref="IClip.Reset" />
        public void Reset()
        {
            if (clipList == null) return;

            for (int i = 0; i < clipList.Count; i++)
            {
                IClip clip = clipList[i];
                if (clip.IsActive)
                    clip.Reset();
            }
        }

        /// <inheritdoc cref="IClip.PrepareClipToPlay" />
        public void PrepareClipToPlay()
        {
            if (clipList == null) return;

            for (int i = 0; i < clipList.Count; i++)
            {
                IClip clip = clipList[i];
                if (clip.IsActive)
                    clip.PrepareClipToPlay();
            }
        }

        /// <inheritdoc cref="IClip.GetExternalFiles(List{ExternalFileInformations})" />
        public virtual void GetExternalFiles(List<ExternalFileInformations> ioExternalFiles)
        {

        }

        /// <inheritdoc cref="IClip.UpdateRelativeLink(string, string, bool)" />
        public virtual void UpdateRelativeLink(string inRootFolderBefore, string inRootFolderAfter, bool inManageUndoRedo)
        {

        }

        /// <inheritdoc cref="IEquatable{ClipGroup}.Equals(ClipGroup)" />
        public override bool Equals(object obj)
        {
            return Equals(obj as ClipGroup);
        }

        /// <inheritdoc cref="object.GetHashCode" />
        public override int GetHashCode()
        {
            // Hash is by identity while Equals compares content, so two equal groups can give
            // different hash codes; a group used as a dictionary key is found only as the same
            // instance.
            return RuntimeHelpers.GetHashCode(this);
        }

        #region SimilarType, ShallowEqual, DeepEqual, Replace, UtilMethods

        /// <inheritdoc cref="Editable.GetReferencedItems" />
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var referencedItem in base.GetReferencedItems())
                yield return referencedItem;

            if (clipList != null)
            {
                foreach (IClip clip in clipList)
                    yield return clip;
            }
        }

        /// <inheritdoc cref="Editable.GetByReferenceItems" />
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (var brItem in base.GetByReferenceItems())
                yield return brItem;

            if (clipList != null)
            {
                foreach (IClip clip in clipList)
                    yield return new ByReference(clip, nameof(ClipList), PropertyModifications.UserDefined);
            }
        }

        /// <inheritdoc cref="ISimilar.IsSimilar" />
        public override bool IsSimilar(object inOther)
        {
            ClipGroup other = inOther as ClipGroup;
            if (other == null) return false;

            if (!Editable.AreSimilar(clipList, other.clipList)) return false;
            return base.IsSimilar(other);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)" />
        public bool Equals(ClipGroup other)
        {
            if (other == null) return false;

            // Clips are compared by reference, in order; IsExpanded is not part of this check.
            if ((!EqualsExtension.ListReferenceEquals(clipList, other.clipList))) return false;
            if ((this.isActive != other.isActive)) return false;
            return base.Equals(other);
        }
        /// <inheritdoc cref="IEqualisable.Equalise(object)" />
        public override bool Equalise(object inOther)
        {
            ClipGroup other = inOther as ClipGroup;
            if (other == null) return false;

            bool isDifferent = false;
            if ((!EqualsExtension.ListReferenceEquals(this.clipList, other.clipList)))
            {
                // Assigns a copy of the other group's list, so each group keeps its own list.
                this.SetClipList(other.clipList != null ? new List<IClip>(other.clipList) : null, true);
                isDifferent = true;
            }
            if ((this.isActive != other.isActive))
            {
                this.IsActive = other.isActive;
                isDifferent = true;
            }
            // Non-short-circuit | so base.Equalise always runs, even when this level already found
            // a difference.
            return isDifferent | base.Equalise(inOther);
        }

        /// <inheritdoc cref="SceneObject.GetKnownType" />
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Supplies the types the data contract serializer may meet in the clip list, as taken
            // from the application's object factory.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Replaces the content of a the current instance with the content of another one.
        /// Can be considered as the opposite of the <see cref="Editable.Clone()"/> method.
        /// </summary>
        /// <param name="inOther">The element to copy.</param>
        /// <param name="inInfos">The copying informations.</param>
        /// <returns>True if the instance has been modified, false otherwise.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            ClipGroup other = inOther as ClipGroup;
            if (other == null) return false;

            return base.Replace(other, inInfos);
        }

        /// <inheritdoc cref="SceneObject.WriteRaw(IWriter)" />
        protected override long WriteRaw(IWriter inWriter)
        {
            // The write order here (clip references, IsExpanded, IsActive) is the read order in
            // ReadRaw and the reading constructor; changing one without the others breaks loading.
            long result = base.WriteRaw(inWriter);
            result += inWriter.WriteByReferences(nameof(ClipList), this.clipList);
            result += inWriter.WriteBool(nameof(IsExpanded), this.IsExpanded);
            result += inWriter.WriteBool(nameof(IsActive), this.isActive);
            return result;
        }

        /// <inheritdoc cref="SceneObject.ReadRaw(IReader)" />
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadByReferences<IClip>(nameof(ClipList), this,
                (l) => { clipList = l; },
                (i, r) => { clipList[i] = r; }, PropertyModifications.UserDefined);
            // Must stay in step with the reading constructor and with WriteRaw: lists first, then
            // IsExpanded, then IsActive, with the same version cut-off at 1.0.66 deciding whether
            // the booleans are present.
            if (inReader.FileVersion.IsBefore(1, 0, 66))
            {
                SetIsExpandedRaw(true);
                isActive = true;
            }
            else
            {
                SetIsExpandedRaw(inReader.ReadBool(nameof(IsExpanded)));
                isActive = inReader.ReadBool(nameof(IsActive));
            }
        }

        #endregion SimilarType, ShallowEqual, DeepEqual, Replace, UtilMethods
    }

    /// <summary>
    /// Provides comparer for key frames.
    /// </summary>
    public class KeyFrameComparer : IComparer<KeyFrame>
    {
        /// <inheritdoc cref="IComparer{KeyFrame}.Compare(KeyFrame, KeyFrame)"/>
        public int Compare(KeyFrame x, KeyFrame y)
        {
            // Orders by Time only; it does not handle null key frames, and equal times compare as
            // 0.
            return x.Time.CompareTo(y.Time);
        }
    }

}
