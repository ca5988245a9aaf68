using System.ComponentModel;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Defines the interface for an object that reports the progress of a scene operation.
    /// </summary>
    public interface ISceneProgressProvider :
        // core
        INotifyPropertyChanged
    {
        /// <summary>
        /// Gets true if an operation is in progress.
        /// </summary>
        bool IsInProgress { get; }

        /// <summary>
        /// Gets the total progress.
        /// </summary>
        int TotalProgress { get; }

        /// <summary>
        /// Gets the current progress.
        /// </summary>
        int Progress { get; }
    }
}
