using GalriVo.Base.Geometry;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Handles
{
    /// <summary>
    /// Provides the handle for a scene object.
    /// </summary>
    public interface ISceneObjectHandleTo : IHandleTo
    {
        /// <summary>
        /// Sets the local display frame.
        /// </summary>
        /// <param name="inFrame">The frame.</param>
        void SetLocalDisplayFrame(Frame inFrame);

        /// <summary>
        /// Gets the local display frame if it is ready, else the ids scene object local frame.
        /// </summary>
        Frame GetLocalDisplayFrame();

        /// <summary>
        /// Gets the global display frame if it is ready, else the ids scene object global frame.
        /// </summary>
        Frame GetGlobalDisplayFrame();

        /// <summary>
        /// Takes a png snapshot based on the native size of the generated object screen.
        /// </summary>
        /// <returns>A raw png data.</returns>
        byte[] TakePngSnapshot();

        /// <summary>
        /// Takes a png snapshot based on the given size.
        /// </summary>
        /// <param name="inWidth">The width of the x screen.</param>
        /// <param name="inHeight">The height of the x screen.</param>
        /// <returns>A raw png data</returns>
        byte[] TakePngSnapshot(int inWidth, int inHeight);
    }
}
