using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Animations.KeyFrames;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// Identifies a state belonging to a configuration.
    /// </summary>
    public interface IState : IReferenceable
    {
        /// <summary>
        /// Create a KeyFrame from current state.
        /// </summary>
        /// <param name="inTime">Time of the keyframe to create.</param>
        /// <returns>The keyframe object.</returns>
        KeyFrame ToKeyFrame(float inTime);

        /// <summary>
        /// Set the state, and available values to the scene object.
        /// </summary>
        /// <param name="inSceneDocument">Document that contains the scene object and the state to set.</param>
        /// <param name="inScene">The scene that contains the scene object.</param>
        /// <param name="inConfiguration">Configuration that contains the state.</param>
        /// <param name="inManageUndoRedo">True if the action should be performs with undo and redo support.</param>
        /// <returns>True if the action succeed, false otherwise.</returns>
        bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo);
    }
}
