namespace GalriVo.Core.Helpers
{
    /// <summary>
    /// Interface IVideoHelper
    /// </summary>
    public interface IVideoHelper : IHelper
    {
        /// <summary>
        /// Tries to get the size of the video file.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="outWidth">Width of the out.</param>
        /// <param name="outHeight">Height of the out.</param>
        /// <returns><c>true</c> if the return value is correct; otherwise, <c>false</c>.</returns>
        bool TryGetVideoSize(string inFile, out uint outWidth, out uint outHeight);
    }
}
