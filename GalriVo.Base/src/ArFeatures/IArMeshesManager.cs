namespace GalriVo.Base.ArFeatures
{
    /// <summary>
    /// Interface that provide method to be called when manager resources needs to be updated.
    /// </summary>
    public interface IArMeshesManager : IArManager
    {
        /// <summary>
        /// Called when CreateArMeshes service property changed.
        /// </summary>
        void OnCreateArMeshesChanged(bool inCreateArMeshes);

        /// <summary>
        /// Called when MeshDensity service property changed.
        /// </summary>
        void OnMeshDensityChanged(double inMeshDensity);
    }
}
