using GalriVo.Base.Types;

namespace GalriVo.Base.ArFeatures
{
    /// <summary>
    /// Interface that provide methods to be called when manager resources needs to be updated.
    /// </summary>
    public interface IArManager
    {
        /// <summary>
        /// Gets the value that determine if the manager is actif or no.
        /// </summary>
        bool IsManagerActive { get; }

        /// <summary>
        /// Called when the scene changed and resources needs to be updated.
        /// </summary>
        void OnSceneChanged();

        /// <summary>
        /// Called when environment was captured and resources needs to be updated.
        /// </summary>
        void OnArEnvironmentChanged();

        /// <summary>
        /// Called when XRMode changed and resources needs to be updated.
        /// </summary>
        /// <param name="inXRMode">New XRMode (Wireframe or Default for example)</param>
        void OnXRModeChanged(XRMode inXRMode);

        /// <summary>
        /// Called when CreateArFeatures service property changed.
        /// </summary>
        void OnCreateArItemsChanged(bool inCreateArItems);
    }
}
