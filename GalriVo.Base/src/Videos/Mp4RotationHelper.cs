using System;
using System.IO;

namespace GalriVo.Base.Videos
{
    /// <summary>
    /// Reads how an MP4 video is meant to be turned for display.
    /// </summary>
    public static class Mp4RotationHelper
    {
        /// <summary>
        /// Returns the clockwise rotation, in degrees (0, 90, 180 or 270), of the first video track,
        /// read from its track header's transformation matrix. Disposes the stream unless
        /// inLeaveOpen is true.
        /// </summary>
        /// <exception cref="InvalidDataException">The stream holds no readable video track.</exception>
        public static int GetRotationDegrees(Stream inStream, bool inLeaveOpen)
        {
            byte[] trackHeader = Mp4TrackHeaderReader.ReadVideoTrackHeader(inStream, inLeaveOpen);
            int offset = Mp4TrackHeaderReader.GetMatrixOffset(trackHeader);

            // The matrix is { a, b, u, c, d, v, x, y, w } with a, b, c, d in 16.16 fixed point; a
            // rotation by t has a = cos t and b = sin t.
            double a = Mp4TrackHeaderReader.ReadInt32(trackHeader, offset) / 65536.0;
            double b = Mp4TrackHeaderReader.ReadInt32(trackHeader, offset + 4) / 65536.0;

            int degrees = (int)Math.Round(Math.Atan2(b, a) * 180.0 / Math.PI);
            degrees = ((degrees % 360) + 360) % 360;
            // Snap to the nearest quarter turn.
            return ((degrees + 45) / 90 % 4) * 90;
        }
    }
}
