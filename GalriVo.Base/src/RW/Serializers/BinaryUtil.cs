using System;
using System.Buffers.Binary;
using System.Text;

namespace GalriVo.Base.RW.Serializers
{
    /// <summary>
    /// Reads and writes primitive values in a byte buffer, little-endian, for the binary reader and
    /// writer. The "Unsafe" writers expect the caller to have made room in the buffer; each writer
    /// returns the number of bytes it wrote.
    /// </summary>
    public static class BinaryUtil
    {
        #region Sizes

        public const int BooleanSize = 1;
        public const int ByteSize = 1;
        public const int Int32Size = 4;
        public const int Int64Size = 8;
        public const int SingleSize = 4;
        public const int DoubleSize = 8;
        public const int GuidSize = 16;
        /// <summary>A DateTime is stored as its 64-bit binary form (ticks and kind).</summary>
        public const int DateTimeSize = 8;

        #endregion

        private static readonly UTF8Encoding encoding = new UTF8Encoding(false, false);

        #region Write

        public static int WriteBooleanUnsafe(ref byte[] ioBuffer, int inOffset, bool inValue)
        {
            ioBuffer[inOffset] = inValue ? (byte)1 : (byte)0;
            return BooleanSize;
        }

        public static int WriteByteUnsafe(ref byte[] ioBuffer, int inOffset, byte inValue)
        {
            ioBuffer[inOffset] = inValue;
            return ByteSize;
        }

        public static int WriteInt32Unsafe(ref byte[] ioBuffer, int inOffset, int inValue)
        {
            BinaryPrimitives.WriteInt32LittleEndian(ioBuffer.AsSpan(inOffset, Int32Size), inValue);
            return Int32Size;
        }

        public static int WriteInt64Unsafe(ref byte[] ioBuffer, int inOffset, long inValue)
        {
            BinaryPrimitives.WriteInt64LittleEndian(ioBuffer.AsSpan(inOffset, Int64Size), inValue);
            return Int64Size;
        }

        public static int WriteSingleUnsafe(ref byte[] ioBuffer, int inOffset, float inValue)
        {
            BinaryPrimitives.WriteSingleLittleEndian(ioBuffer.AsSpan(inOffset, SingleSize), inValue);
            return SingleSize;
        }

        public static int WriteDoubleUnsafe(ref byte[] ioBuffer, int inOffset, double inValue)
        {
            BinaryPrimitives.WriteDoubleLittleEndian(ioBuffer.AsSpan(inOffset, DoubleSize), inValue);
            return DoubleSize;
        }

        public static int WriteGuidUnsafe(ref byte[] ioBuffer, int inOffset, Guid inValue)
        {
            inValue.TryWriteBytes(ioBuffer.AsSpan(inOffset, GuidSize));
            return GuidSize;
        }

        public static int WriteDateTimeUnsafe(ref byte[] ioBuffer, int inOffset, ref DateTime inValue)
        {
            return WriteInt64Unsafe(ref ioBuffer, inOffset, inValue.ToBinary());
        }

        /// <summary>
        /// Writes the UTF-8 bytes of a string (no length prefix); the buffer must hold
        /// <see cref="GetStringSize"/> bytes from the offset.
        /// </summary>
        public static int WriteStringUnsafe(ref byte[] ioBuffer, int inOffset, string inValue)
        {
            if (string.IsNullOrEmpty(inValue))
                return 0;
            return encoding.GetBytes(inValue, 0, inValue.Length, ioBuffer, inOffset);
        }

        /// <summary>
        /// Writes the UTF-8 bytes of a string (no length prefix), replacing the buffer by a larger
        /// one when it is too small.
        /// </summary>
        public static int WriteString(ref byte[] ioBuffer, int inOffset, string inValue)
        {
            if (string.IsNullOrEmpty(inValue))
                return 0;
            int size = encoding.GetByteCount(inValue);
            if (ioBuffer == null || ioBuffer.Length < inOffset + size)
            {
                byte[] larger = new byte[inOffset + size];
                if (ioBuffer != null)
                    Buffer.BlockCopy(ioBuffer, 0, larger, 0, Math.Min(ioBuffer.Length, inOffset));
                ioBuffer = larger;
            }
            return encoding.GetBytes(inValue, 0, inValue.Length, ioBuffer, inOffset);
        }

        /// <summary>
        /// Gets the most bytes the UTF-8 form of a string can take.
        /// </summary>
        public static int GetStringSize(string inValue)
        {
            return string.IsNullOrEmpty(inValue) ? 0 : encoding.GetMaxByteCount(inValue.Length);
        }

        #endregion

        #region Read

        public static bool ReadBoolean(ref byte[] inBuffer, int inOffset)
        {
            return inBuffer[inOffset] != 0;
        }

        public static byte ReadByte(ref byte[] inBuffer, int inOffset)
        {
            return inBuffer[inOffset];
        }

        public static int ReadInt32(ref byte[] inBuffer, int inOffset)
        {
            return BinaryPrimitives.ReadInt32LittleEndian(inBuffer.AsSpan(inOffset, Int32Size));
        }

        public static long ReadInt64(ref byte[] inBuffer, int inOffset)
        {
            return BinaryPrimitives.ReadInt64LittleEndian(inBuffer.AsSpan(inOffset, Int64Size));
        }

        public static float ReadSingle(ref byte[] inBuffer, int inOffset)
        {
            return BinaryPrimitives.ReadSingleLittleEndian(inBuffer.AsSpan(inOffset, SingleSize));
        }

        public static double ReadDouble(ref byte[] inBuffer, int inOffset)
        {
            return BinaryPrimitives.ReadDoubleLittleEndian(inBuffer.AsSpan(inOffset, DoubleSize));
        }

        public static Guid ReadGuid(ref byte[] inBuffer, int inOffset)
        {
            return new Guid(inBuffer.AsSpan(inOffset, GuidSize));
        }

        public static DateTime ReadDateTime(ref byte[] inBuffer, int inOffset)
        {
            return DateTime.FromBinary(ReadInt64(ref inBuffer, inOffset));
        }

        /// <summary>
        /// Reads a string from its UTF-8 bytes.
        /// </summary>
        public static string ReadString(ref byte[] inBuffer, int inOffset, int inLength)
        {
            return inLength <= 0 ? string.Empty : encoding.GetString(inBuffer, inOffset, inLength);
        }

        #endregion
    }
}
