/*
 * Declares the clip contracts of the animation timeline. A clip is a scene object that can be
 * started, played to a given time, stopped and reset, and it exposes key frames. IClipGroup
 * extends IClip, so a group holds an ordered list of child clips and can itself sit inside another
 * group. Two further interfaces narrow a group to lists of scene objects and of positionable scene
 * objects. IClipHandleTo repeats the playback members without deriving from IClip. IClipProvider
 * checks whether a clip may be added to an animation or a group before it hands one out.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Kinematics;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System.Collections.Generic;

namespace GalriVo.Geometry.Animations.Clips
{
    public interface IClip
                    : ISceneObject, GalriVo.Base.Documents.IExternalPathProvider
    {
        #region Query --------------------------------------------------

        bool HasDuration(out float outDuration);

        bool IsGroup(out IClipGroup outClipGroup);

        /// <summary>
        /// The class constraint lets an implementation return null through the out parameter, and
        /// the type argument selects which group type is looked for.
        /// </summary>
        bool HasParentGroup<TClipGroup>(out TClipGroup outClipGroup)
                where TClipGroup : class, IClipGroup;

        #endregion

        #region Properties ---------------------------------------------

        ISceneObject AssociatedSceneObject { get; }

        IEnumerable<KeyFrame> KeyFrames { get; }

        bool IsActive { get; set; }

        /// <summary>
        /// Besides the property, IsActive has two method forms: one takes an inManageUndoRedo flag
        /// and a Raw one takes no flag.
        /// </summary>
        void SetIsActive(bool inValue, bool inManageUndoRedo);

        void SetIsActiveRaw(bool inValue);
        
        float TotalTime { get; }
        
        string Description { get; }

        #endregion

        #region Functions ----------------------------------------------

        void Start();

        void PlayTo(float inTime);

        void Stop();

        void Reset();

        bool RemoveKeyFrame(KeyFrame inKeyFrame);

        void PrepareClipToPlay();

        bool Search(RigidGroupDefinition inRigidGroupDefinition);

        /// <summary>
        /// Fills a set that the caller supplies instead of returning one, so results from several
        /// clips can be gathered into one set, where repeated definitions are stored only once.
        /// </summary>
        void GetRigidGroupDefinitions(HashSet<RigidGroupDefinition> inRigidGroupDefinitions);

        #endregion
    }

    public interface IClipHandleTo
    {
        #region Functions ----------------------------------------------

        void Start();

        void PlayTo(float inTime);

        void Stop();

        void Reset();

        void PrepareClipToPlay();

        #endregion
    }

    public interface IClipGroup
                    : IClip
    {
        #region Query -------------------------------------------------

        IClip SearchClip(KeyFrame inKeyFrame);

        #endregion

        #region Properties --------------------------------------------

        IReadOnlyList<IClip> ClipList { get; }

        #endregion

        #region Functions -------------------------------------------

        void Reverse(bool inManageUndoRedo);

        bool Up(IClip inClip, bool inManageUndoRedo);

        bool Down(IClip inClip, bool inManageUndoRedo);

        int IndexOf(IClip inClip);

        /// <summary>
        /// Adding a clip takes a handle context and an inRegister flag as well as the undo/redo
        /// flag, while RemoveClip takes only the undo/redo flag.
        /// </summary>
        void AddClip(IClip inClip, bool inRegister, Handles.HandleContext inContext, bool inManageUndoRedo);

        bool RemoveClip(IClip inClip, bool inManageUndoRedo);

        #endregion
    }

    public interface ISceneObjectListClipGroup 
                        : IClipGroup
    {
        #region Properties ---------------------------------------------

        IReadOnlyList<ISceneObject> SceneObjects { get; }

        #endregion
    }

    public interface IPositionableSceneObjectListClipGroup
                        : ISceneObjectListClipGroup
    {
        #region Properties ---------------------------------------------

        IReadOnlyList<IPositionableSceneObject> PositionableSceneObjects { get; }
        #endregion
    }

    public interface IClipProvider
    {
        #region Properties ---------------------------------------------
        
        string ClipProviderName { get; }

        #endregion

        #region Functions ---------------------------------------------

        bool CanAddClip(Animation inAnimation);

        bool CanAddClip(IClipGroup inClipGroup);

        IClip GetClip();

        #endregion
    }
}
