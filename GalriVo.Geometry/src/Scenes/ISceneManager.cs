using System;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Defines the interface for a scene manager.
    /// </summary>
    public interface ISceneManager :
        // core
        ISceneProgressProvider
    {

        /// <summary>
        /// Returns the scene this manager has initialized; callers read it after InitializeScene.
        /// </summary>
        Scene GetInitializedScene();

        bool InitializeScene(Scene inScene);

        bool StartProgress(ISceneProgressProvider inProgressProvider);

        bool EndProgress();

        bool RegisterScene();

        bool UnRegisterScene();

        bool DisposeScene();

        /// <summary>
        /// Applies a serialized value to one parameter of the scene object with the given
        /// identifier.
        /// </summary>
        bool UpdateSceneObject(Guid inSceneObjectIdentifier, string inParameterTypePathIdentifier, string inSerializedValue);

        event SceneObjectChangedEventHandler SceneObjectValueChanged;
    }

    /// <summary>
    /// Defines the interface for a scene manager that receives scene objects.
    /// </summary>
    public interface ISceneReceiverManager :
        // core
        ISceneManager
    {
        /// <summary>
        /// Writes inCount bytes of inBuffer starting at inOffset into the scene object with the
        /// given identifier.
        /// </summary>
        void WriteSceneObject(Guid inIdentifier, byte[] inBuffer, int inOffset, int inCount);
    }
}
