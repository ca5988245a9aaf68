using GalriVo.Core.Helpers;

namespace GalriVo.Base.Helpers
{
    /// <inheritdoc />
    public interface IARSceneHelper : IHelper
    {
        /// <summary>
        /// Gets if a scene capture can be requested.
        /// </summary>
        bool CanRequestSceneCapture { get; }

        /// <summary>
        /// Requests the scene capture.
        /// </summary>
        void RequestSceneCapture();
    }
}
