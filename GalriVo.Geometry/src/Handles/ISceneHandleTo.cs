using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Handles
{
    /// <summary>
    /// Provides the handle for a scene.
    /// </summary>
    public interface ISceneHandleTo : ISceneObjectHandleTo
    {
        /// <summary>
        /// Gets the main camera frame.
        /// </summary>
        /// <returns>A frame.</returns>
        Frame GetMainCameraFrame();

        /// <summary>
        /// Sets the main camera frame.
        /// </summary>
        /// <param name="inFrame">The new frame.</param>
        void SetMainCameraFrame(Frame inFrame);

        /// <summary>
        /// Gets the workspace frame.
        /// </summary>
        /// <returns>A frame.</returns>
        Frame GetWorkspaceFrame();

        /// <summary>
        /// Sets the workspace frame.
        /// </summary>
        /// <param name="inFrame">The new frame.</param>
        void SetWorkspaceFrame(Frame inFrame);
    }
}
