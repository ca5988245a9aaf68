using System;
using System.IO;
using System.Text;

namespace GalriVo.Base.Videos
{
    /// <summary>
    /// Finds the track header ('tkhd' box) of the first video track of an MP4 (ISO base media)
    /// stream: moov / trak, where the track's mdia / hdlr handler type is 'vide'.
    /// </summary>
    internal static class Mp4TrackHeaderReader
    {
        /// <summary>
        /// Reads the stream from its current position and returns the payload of the video track's
        /// tkhd box (after the box header). Disposes the stream unless inLeaveOpen is true.
        /// </summary>
        /// <exception cref="InvalidDataException">The stream holds no video track header.</exception>
        public static byte[] ReadVideoTrackHeader(Stream inStream, bool inLeaveOpen)
        {
            try
            {
                byte[] moov = FindBox(inStream, long.MaxValue, "moov");
                if (moov == null)
                    throw new InvalidDataException("MP4: no 'moov' box.");

                int offset = 0;
                while (TryNextBox(moov, ref offset, out string type, out int start, out int length))
                {
                    if (type != "trak")
                        continue;

                    byte[] tkhd = null;
                    bool isVideo = false;
                    int trakOffset = start;
                    while (TryNextBox(moov, ref trakOffset, out string trakType, out int trakStart, out int trakLength, start + length))
                    {
                        if (trakType == "tkhd")
                        {
                            tkhd = new byte[trakLength];
                            Array.Copy(moov, trakStart, tkhd, 0, trakLength);
                        }
                        else if (trakType == "mdia")
                        {
                            int mdiaOffset = trakStart;
                            while (TryNextBox(moov, ref mdiaOffset, out string mdiaType, out int mdiaStart, out int mdiaLength, trakStart + trakLength))
                            {
                                // hdlr: version and flags (4), pre_defined (4), handler_type (4).
                                if (mdiaType == "hdlr" && mdiaLength >= 12)
                                    isVideo = Encoding.ASCII.GetString(moov, mdiaStart + 8, 4) == "vide";
                            }
                        }
                    }

                    if (isVideo && tkhd != null)
                        return tkhd;
                }

                throw new InvalidDataException("MP4: no video track header.");
            }
            finally
            {
                if (!inLeaveOpen)
                    inStream.Dispose();
            }
        }

        /// <summary>
        /// Reads a 32-bit big-endian value.
        /// </summary>
        public static int ReadInt32(byte[] inBuffer, int inOffset)
        {
            return (inBuffer[inOffset] << 24) | (inBuffer[inOffset + 1] << 16) | (inBuffer[inOffset + 2] << 8) | inBuffer[inOffset + 3];
        }

        /// <summary>
        /// Offset, in the tkhd payload, of the 3x3 matrix that follows the timing fields (version 0:
        /// 32-bit times, version 1: 64-bit times), the reserved words, layer, group and volume.
        /// </summary>
        public static int GetMatrixOffset(byte[] inTrackHeader)
        {
            int version = inTrackHeader[0];
            int timesLength = version == 1 ? 8 + 8 + 4 + 4 + 8 : 4 + 4 + 4 + 4 + 4;
            int offset = 4 + timesLength + 8 + 2 + 2 + 2 + 2;
            // The matrix (36 bytes) is followed by width and height (4 bytes each).
            if (inTrackHeader.Length < offset + 36 + 8)
                throw new InvalidDataException("MP4: track header too short.");
            return offset;
        }

        /// <summary>
        /// Skips top-level boxes until one of the given type and returns its payload, or null at the
        /// end of the stream.
        /// </summary>
        private static byte[] FindBox(Stream inStream, long inLimit, string inType)
        {
            byte[] header = new byte[16];
            while (true)
            {
                if (!ReadFully(inStream, header, 0, 8))
                    return null;

                long size = (uint)ReadInt32(header, 0);
                string type = Encoding.ASCII.GetString(header, 4, 4);
                long headerLength = 8;
                if (size == 1)
                {
                    if (!ReadFully(inStream, header, 8, 8))
                        return null;
                    size = ((long)(uint)ReadInt32(header, 8) << 32) | (uint)ReadInt32(header, 12);
                    headerLength = 16;
                }

                long payloadLength = size == 0 ? -1 : size - headerLength;
                if (type == inType)
                {
                    if (payloadLength < 0)
                    {
                        using (MemoryStream rest = new MemoryStream())
                        {
                            inStream.CopyTo(rest);
                            return rest.ToArray();
                        }
                    }
                    if (payloadLength > int.MaxValue)
                        throw new InvalidDataException("MP4: '" + inType + "' box too large.");
                    byte[] payload = new byte[payloadLength];
                    if (!ReadFully(inStream, payload, 0, (int)payloadLength))
                        throw new InvalidDataException("MP4: truncated '" + inType + "' box.");
                    return payload;
                }

                if (payloadLength < 0)
                    return null;
                Skip(inStream, payloadLength);
            }
        }

        private static bool TryNextBox(byte[] inBuffer, ref int ioOffset, out string outType, out int outStart, out int outLength)
        {
            return TryNextBox(inBuffer, ref ioOffset, out outType, out outStart, out outLength, inBuffer.Length);
        }

        /// <summary>
        /// Reads the box at ioOffset within [ioOffset, inEnd) and moves ioOffset past it.
        /// </summary>
        private static bool TryNextBox(byte[] inBuffer, ref int ioOffset, out string outType, out int outStart, out int outLength, int inEnd)
        {
            outType = null;
            outStart = 0;
            outLength = 0;
            if (ioOffset + 8 > inEnd)
                return false;

            long size = (uint)ReadInt32(inBuffer, ioOffset);
            outType = Encoding.ASCII.GetString(inBuffer, ioOffset + 4, 4);
            int headerLength = 8;
            if (size == 1)
            {
                if (ioOffset + 16 > inEnd)
                    return false;
                size = ((long)(uint)ReadInt32(inBuffer, ioOffset + 8) << 32) | (uint)ReadInt32(inBuffer, ioOffset + 12);
                headerLength = 16;
            }
            else if (size == 0)
            {
                size = inEnd - ioOffset;
            }

            if (size < headerLength || ioOffset + size > inEnd)
                return false;

            outStart = ioOffset + headerLength;
            outLength = (int)size - headerLength;
            ioOffset += (int)size;
            return true;
        }

        private static bool ReadFully(Stream inStream, byte[] inBuffer, int inOffset, int inCount)
        {
            while (inCount > 0)
            {
                int read = inStream.Read(inBuffer, inOffset, inCount);
                if (read <= 0)
                    return false;
                inOffset += read;
                inCount -= read;
            }
            return true;
        }

        private static void Skip(Stream inStream, long inCount)
        {
            if (inStream.CanSeek)
            {
                inStream.Seek(inCount, SeekOrigin.Current);
                return;
            }

            byte[] buffer = new byte[81920];
            while (inCount > 0)
            {
                int read = inStream.Read(buffer, 0, (int)Math.Min(buffer.Length, inCount));
                if (read <= 0)
                    return;
                inCount -= read;
            }
        }
    }
}
