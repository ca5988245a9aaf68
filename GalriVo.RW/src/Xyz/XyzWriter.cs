/*
 * Writes an XyzFile as ASCII text through the current IXyzMapper. The first line is the point
 * count and each following line is "x y z r g b a" in invariant culture. That layout matches
 * XyzReader's integer first-line path and its default column order. The StreamWriter leaves the
 * caller's stream open and flushes when disposed.
 */
using System.Globalization;
using System.IO;
using System.Text;

namespace GalriVo.RW.Xyz
{
    /// <summary>
    /// Internal class.
    /// </summary>
    internal class XyzWriter
    {
        #region Constants

        private const int DefaultBufferSize = 1024;
        /// <summary>
        /// Only digits, signs, dots, spaces and line breaks are written, all within ASCII.
        /// </summary>
        private static readonly Encoding BinaryEncoding = Encoding.ASCII;

        #endregion

        #region Attributes

        private readonly XyzFileWriterOptions options;
        private readonly IXyzMapper xyzMapper;
        private readonly XyzFile xyzFile;

        #endregion

        #region Constructor / Destructor

        public XyzWriter(XyzFile inXyzFile)
        {
            options = null;
            xyzMapper = XyzMapperStore.Current.GetMapper();
            xyzFile = inXyzFile;
        }

        public XyzWriter(XyzFile inXyzFile, XyzFileWriterOptions inOptions)
        {
            options = inOptions;
            xyzMapper = XyzMapperStore.Current.GetMapper();
            xyzFile = inXyzFile;
        }

        #endregion

        #region Methods

        public void WriteText(Stream inStream)
        {
            xyzMapper.SetWriteOptions(options);

            // The last argument keeps inStream open after the writer is disposed, so the caller
            // still owns and closes it.
            using (var writer = new StreamWriter(inStream, BinaryEncoding, DefaultBufferSize, true))
            {
                // First write the number of points in the first line.
                int filePoints = xyzMapper.GetPointsNumber(xyzFile);
                // The count line lets XyzReader read the total directly instead of counting lines
                // and rewinding.
                writer.WriteLine(filePoints.ToString(CultureInfo.InvariantCulture));

                for (int i = 0; i < filePoints; ++i)
                {
                    xyzMapper.GetPointCoordinates(xyzFile, i, out float x, out float y, out float z, out byte r, out byte g, out byte b, out byte a);
                    // Invariant culture makes '.' the decimal separator, which is the character
                    // Parse.TryReadCoordinates looks for, whatever the machine's locale.
                    writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5} {6}", x, y, z, r, g, b, a));
                }
            }
        }

        #endregion
    }
}
