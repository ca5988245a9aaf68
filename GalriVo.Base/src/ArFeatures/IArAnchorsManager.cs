namespace GalriVo.Base.ArFeatures
{
    /// <summary>
    /// Interface that provide method to be called when manager resources needs to be updated.
    /// </summary>
    public interface IArAnchorsManager : IArManager
    {
        /// <summary>
        /// Called when CreateArAnchors service property changed.
        /// </summary>
        void OnCreateArAnchorsChanged(bool inCreateArAnchors);
    }
}
