/*
 * Reads a LAS point cloud from a stream through the laszip library and hands each point to the
 * ILasMapper that LasMapperStore supplied when the reader was built. Read passes the options to
 * the mapper first, then the point count, then every point with its colour and full alpha, and
 * finally calls EndRead. A mapper can rely on that order of calls. Points whose format carries no
 * RGB are coloured from their classification code.
 */
using System;
using System.IO;
using System.Threading;
using GalriVo.Base.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.Base.Context;

namespace GalriVo.RW.Las
{
    /// <summary>
    /// Reader of Las file.
    /// </summary>
    internal class LasReader
    {
        /// <summary>
        /// Null when the parameterless constructor is used; it is still passed to the mapper, which
        /// then picks its own defaults.
        /// </summary>
        private readonly LasFileReaderOptions options;
        private readonly ILasMapper lasMapper;

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public LasReader()
        {
            options = null;
            // The mapper is taken once here, so a later SetMapper or RestoreDefault on the store
            // does not change the mapper this reader uses.
            lasMapper = LasMapperStore.Current.GetMapper();
        }
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="inOptions">Options.</param>
        public LasReader(LasFileReaderOptions inOptions)
        {
            options = inOptions;
            lasMapper = LasMapperStore.Current.GetMapper();
        }
        #endregion

        #region Read Functions

        /// <summary>
        /// Reads stream.
        /// </summary>
        /// <param name="inStream">Stream.</param>
        /// <param name="inCancellationToken">Cancellation token.</param>
        /// <param name="inProgress">Progress object.</param>
        /// <returns>Las file.</returns>
        public LasFile Read(Stream inStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            LasFile file = new LasFile();

            // Must come before any point is passed, because the mapper derives its length factor
            // from these options.
            lasMapper.SetReadOptions(options);

            laszip laszip = new laszip();
            bool isCompressed = true;
            // A non-zero result from open_reader_stream means the stream was not accepted. The out
            // argument replaces the initial isCompressed value.
            if (laszip.open_reader_stream(inStream, out isCompressed, false) != 0)
            {
                throw new InvalidDataException("The stream could not be opened as a LAS file.");
            }

            // Uses the legacy point count when it is above zero, and otherwise the extended count.
            int pointsNumber = (int)(laszip.header.number_of_point_records > 0 ? laszip.header.number_of_point_records : laszip.header.extended_number_of_point_records);
            
            lasMapper.SetPointsNumber(file, pointsNumber);

            byte type = laszip.header.point_data_format;
            // Only point formats 2, 3, 5, 7, 8 and 10 are treated as carrying RGB. Every other format is
            // coloured from the classification.
            bool rgb = type == 2 || type == 3 || type == 5 || type == 7 || type == 8 || type == 10;

            int lastStep = 0;
            // This is the number of points per percent. With 500 points it is 5.0, so i = 5 gives
            // step 1 and i = 10 gives step 2.
            double stepNumber = pointsNumber / 100.0;
            double[] targetCoords = new double[3];
            for (int i = 0; i < pointsNumber; ++i)
            {
                if (!(inProgress is null))
                {
                    int step = (int)(i / stepNumber);
                    // Reports only when the percentage grows, so there is at most one report per
                    // percent. The loop never reports 100 itself.
                    if (step > lastStep)
                    {
                        lastStep = step;
                        inProgress.Report(new ProgressValue(step));
                    }
                }

                // read_point must come before get_coordinates and the point fields, which all
                // describe the point just read.
                laszip.read_point();
                laszip.get_coordinates(targetCoords);

                byte r = 0, g = 0, b = 0;

                if (rgb)
                {
                    // Keeps the high byte of each 16-bit channel, e.g. 65280 >> 8 = 255 and 255 >>
                    // 8 = 0.
                    r = (byte)(laszip.point.rgb[0] >> 8);
                    g = (byte)(laszip.point.rgb[1] >> 8);
                    b = (byte)(laszip.point.rgb[2] >> 8);
                }
                else
                {
                    // Codes without their own case, including 1, 7, 8 and 10 to 18, leave the
                    // colour black.
                    switch (laszip.point.classification)
                    {
                        case 0:
                            r = 170;
                            g = 170;
                            b = 170;
                            break;
                        case 2:
                            r = 170;
                            g = 85;
                            b = 0;
                            break;
                        case 3:
                            r = 0;
                            g = 170;
                            b = 170;
                            break;
                        case 4:
                            r = 85;
                            g = 255;
                            b = 85;
                            break;
                        case 5:
                            r = 0;
                            g = 170;
                            b = 0;
                            break;
                        case 6:
                            r = 255;
                            g = 85;
                            b = 85;
                            break;
                        case 9:
                            r = 85;
                            g = 255;
                            b = 255;
                            break;
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 16:
                        case 17:
                        case 18:
                        default:
                            break;
                    }
                }

                // Every point read here gets alpha 255.
                lasMapper.SetPoint(file, i, (float)targetCoords[0], (float)targetCoords[1], (float)targetCoords[2], r, g, b, 255);

                // Checked after the point is handed over, so a cancel leaves the points delivered
                // so far in the file and skips EndRead.
                inCancellationToken.ThrowIfCancellationRequested();
            }

            // EndRead receives the same token and progress object, so the mapper can report on and
            // cancel its own finishing work.
            lasMapper.EndRead(file, inCancellationToken, inProgress);

            ApplicationContext.Current.GarbageCollectorHelper.Collect();

            return file;
        }
        #endregion
    }
}
