using GalriVo.Core.Helpers;
using GalriVo.Core.Types;

namespace GalriVo.Geometry.Handles
{
    /// <summary>
    /// Shows the progress of a handle context while it builds the visualization of its handles.
    /// </summary>
    public interface IHandleContextProgressHelper : IHelper
    {
        /// <summary>
        /// Opens the progress display.
        /// </summary>
        /// <param name="inTitle">The title of the progress.</param>
        void Open(string inTitle);

        /// <summary>
        /// Reports the progress.
        /// </summary>
        /// <param name="inValue">The progress value.</param>
        void Progress(ProgressValue inValue);

        /// <summary>
        /// Closes the progress display.
        /// </summary>
        void Close();
    }
}
