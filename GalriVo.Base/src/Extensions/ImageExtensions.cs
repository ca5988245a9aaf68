using GalriVo.Base.Types;
using System;
using System.Linq;
using System.Text;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Used to manage image extensions
    /// </summary>
    public static class ImageExtensions
    {

        #region Fields

        // used to recognize image type
        private static readonly byte[] bmp = Encoding.ASCII.GetBytes("BM");
        private static readonly byte[] gif = Encoding.ASCII.GetBytes("GIF");
        /// <summary>
        /// Every signature must be at most INT_SIZE bytes long, since only that many leading bytes
        /// are copied for comparison.
        /// </summary>
        private static readonly byte[] png = new byte[] { 0x89, 0x50, 0x4E, 0x47 };
        private static readonly byte[] tif = new byte[] { 0x49, 0x49, 0x2A };
        private static readonly byte[] tif2 = new byte[] { 0x4D, 0x4D, 0x2A };
        private static readonly byte[] jpg = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 };
        private static readonly byte[] jpg2 = new byte[] { 0xFF, 0xD8, 0xFF, 0xE1 };

        // size of an integer value
        private const int INT_SIZE = 4;

        #endregion Fields

        /// <summary>
        /// Retrieve a image extension type from binary content type
        /// </summary>
        /// <param name="inByteArray">The binary content</param>
        /// <returns>The image type, depending on the binary type</returns>
        public static ImageBinaryType ImageBinaryTypeFromBytes(this byte[] inByteArray)
        {
            // ref bytes to compare
            byte[] bytesRef = new byte[INT_SIZE];

            // copy the first 4 bytes from the byte area
            Buffer.BlockCopy(inByteArray, 0, bytesRef, 0, INT_SIZE);

            // bmp
            byte[] bmpRef = bmp;
            // Each check compares a signature with the same-length prefix of the 4 copied bytes.
            // The input must be non-null and hold at least 4 bytes, or Buffer.BlockCopy above
            // throws.
            if (bmpRef.SequenceEqual(bytesRef.Take(bmpRef.Length))) {
                return ImageBinaryType.Bmp;
            }

            // gif
            byte[] gifRef = gif;
            if (gifRef.SequenceEqual(bytesRef.Take(gifRef.Length))) {
                return ImageBinaryType.Gif;
            }

            // png
            byte[] pngRef = png;
            if (pngRef.SequenceEqual(bytesRef.Take(pngRef.Length))) {
                return ImageBinaryType.Png;
            }

            // tif
            byte[] tifRef = tif;
            // Two TIFF signatures are accepted; they differ only in their first two bytes.
            if (tifRef.SequenceEqual(bytesRef.Take(tifRef.Length))) {
                return ImageBinaryType.Tif;
            }

            // tif
            tifRef = tif2;
            if (tifRef.SequenceEqual(bytesRef.Take(tifRef.Length))) {
                return ImageBinaryType.Tif;
            }

            // jpg
            byte[] jpgRef = jpg;
            // Two JPEG signatures are accepted; they differ only in the fourth byte.
            if (jpgRef.SequenceEqual(bytesRef.Take(jpgRef.Length))) {
                return ImageBinaryType.Jpg;
            }

            // jpg
            jpgRef = jpg2;
            if (jpgRef.SequenceEqual(bytesRef.Take(jpgRef.Length))) {
                return ImageBinaryType.Jpg;
            }

            // unrecognized type
            return ImageBinaryType.Unknown;
        }

        /// <summary>
        /// Retrieve a image extension type from a file extension
        /// </summary>
        /// <param name="inExt">The file extension</param>
        /// <returns>The image type, depending on the extension</returns>
        public static ImageBinaryType ImageBinaryTypeFromFileExt(this string inExt)
        {
            if (String.IsNullOrEmpty(inExt)) {
                return ImageBinaryType.Unknown;
            }
            // ToLower uses the current culture. The match needs the leading dot, and both
            // spellings of tif and jpg are accepted.
            string ext = inExt.ToLower();
            switch (ext) {
                case ".bmp":
                    return ImageBinaryType.Bmp;

                case ".gif":
                    return ImageBinaryType.Gif;

                case ".png":
                    return ImageBinaryType.Png;

                case ".tif":
                case ".tiff":
                    return ImageBinaryType.Tif;

                case ".jpg":
                case ".jpeg":
                    return ImageBinaryType.Jpg;

                default:
                    return ImageBinaryType.Unknown;
            }
        }
    }
}
