/*
 * Writes the points an ILasMapper supplies for a LasFile as plain text. The first line holds the
 * point count, then each point gets one line with x, y, z, red, green, blue and alpha separated by
 * spaces. The mapper is taken from LasMapperStore at construction. It receives the write options
 * before any point is requested, so its length factor applies to every coordinate.
 */
using System.Text;
using System.IO;
using System.Globalization;

namespace GalriVo.RW.Las
{
    /// <summary>
    /// Writer of Las file.
    /// </summary>
    internal class LasWriter
    {
        private const int DefaultBufferSize = 1024;

        private static readonly Encoding BinaryEncoding = Encoding.ASCII;

        /// <summary>
        /// Null with the single-argument constructor, in which case the default LasMapper falls
        /// back to its centimetre units configuration.
        /// </summary>
        private readonly LasFileWriterOptions options;
        private readonly ILasMapper lasMapper;
        private readonly LasFile lasFile;

        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inLasFile">Las file.</param>
        public LasWriter(LasFile inLasFile)
        {
            options = null;
            lasMapper = LasMapperStore.Current.GetMapper();
            lasFile = inLasFile;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inLasFile">Las file.</param>
        /// <param name="inOptions">Options.</param>
        public LasWriter(LasFile inLasFile, LasFileWriterOptions inOptions)
        {
            options = inOptions;
            lasMapper = LasMapperStore.Current.GetMapper();
            lasFile = inLasFile;
        }

        #region Write Functions

        /// <summary>
        /// Writes las file in stream.
        /// </summary>
        /// <param name="inStream">Stream.</param>
        public void WriteText(Stream inStream)
        {
            // Must run before GetPointsNumber and GetPointCoordinates, which depend on the factor
            // set here.
            lasMapper.SetWriteOptions(options);

            // The last argument keeps the caller's stream open after this writer is flushed and
            // disposed.
            using (StreamWriter stream = new StreamWriter(inStream, BinaryEncoding, DefaultBufferSize, true))
            {
                int pointsNumber = lasMapper.GetPointsNumber(lasFile);

                // With the default LasMapper the count is 0, so the output is this single line.
                stream.WriteLine(pointsNumber.ToString(CultureInfo.InvariantCulture));

                for (int i = 0; i < pointsNumber; ++i)
                {
                    lasMapper.GetPointCoordinates(lasFile, i, out float x, out float y, out float z, out byte r, out byte g, out byte b, out byte alpha);

                    // The invariant culture keeps '.' as the decimal separator on any locale, e.g.
                    // x = 1.5 is written as 1.5 rather than 1,5.
                    stream.WriteLine(string.Format(CultureInfo.InvariantCulture,
                                                   "{0} {1} {2} {3} {4} {5} {6}",
                                                   x,
                                                   y,
                                                   z,
                                                   r,
                                                   g,
                                                   b,
                                                   alpha));
                }
            }
        }
        #endregion
    }
}
