using GalriVo.Base.Types;
using System;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Used to manage video extensions
    /// </summary>
    public static class VideoExtensions
    {
        /// <summary>
        /// Retrieve a video extension type from a file extension
        /// </summary>
        /// <param name="inExt">The file extension</param>
        /// <returns>The video type, depending on the extension</returns>
        public static VideoBinaryType VideoBinaryTypeFromFileExt(this string inExt)
        {
            if (String.IsNullOrEmpty(inExt)) {
                return VideoBinaryType.Unknown;
            }
            // ToLower makes the match case-insensitive. The leading dot is required, so "mp4"
            // without it gives Unknown.
            string ext = inExt.ToLower();
            switch (ext) {
                case ".mp4":
                    return VideoBinaryType.Mp4;

                default:
                    return VideoBinaryType.Unknown;
            }
        }
    }
}
