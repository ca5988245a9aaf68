using System;
using System.IO;

namespace GalriVo.Base.Videos
{
    /// <summary>
    /// Reads the frame size of an MP4 video.
    /// </summary>
    public static class Mp4SizeHelper
    {
        /// <summary>
        /// Returns the width (Item1) and height (Item2), in pixels, of the first video track, as
        /// its track header gives them. Disposes the stream unless inLeaveOpen is true.
        /// </summary>
        /// <exception cref="InvalidDataException">The stream holds no readable video track.</exception>
        public static Tuple<int, int> GetVideoSize(Stream inStream, bool inLeaveOpen)
        {
            byte[] trackHeader = Mp4TrackHeaderReader.ReadVideoTrackHeader(inStream, inLeaveOpen);
            int offset = Mp4TrackHeaderReader.GetMatrixOffset(trackHeader) + 36;

            // Width and height are 16.16 fixed-point values; the integer part is the size.
            int width = (int)((uint)Mp4TrackHeaderReader.ReadInt32(trackHeader, offset) >> 16);
            int height = (int)((uint)Mp4TrackHeaderReader.ReadInt32(trackHeader, offset + 4) >> 16);
            return new Tuple<int, int>(width, height);
        }
    }
}
