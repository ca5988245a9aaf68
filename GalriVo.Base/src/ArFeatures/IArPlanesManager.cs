namespace GalriVo.Base.ArFeatures
{
    /// <summary>
    /// Interface that provide method to be called when manager resources needs to be updated.
    /// </summary>
    public interface IArPlanesManager : IArManager
    {
        /// <summary>
        /// Called when CreateArPlanes service property changed.
        /// </summary>
        void OnCreateArPlanesChanged(bool inCreateArPlanes);
    }
}
