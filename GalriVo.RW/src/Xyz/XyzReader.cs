/*
 * Reads an XYZ text stream into an XyzFile through the IXyzMapper taken from XyzMapperStore.
 * ReadText gives the mapper its read options, then takes the point count from an integer first
 * line, or counts non-empty lines and rewinds. It passes the count to SetPointsNumber and loops
 * Parse.TryReadCoordinates until end of stream. Each Ok record goes to SetPoint with consecutive
 * indexes, while progress is reported by whole percent and cancellation is checked after every
 * line. EndRead and a garbage collection close the read.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

using GalriVo.Base.Context;
using GalriVo.Core.Types;

using RWIO = System.IO;

namespace GalriVo.RW.Xyz
{
    /// <summary>
    /// Internal class.
    /// </summary>
    internal class XyzReader
    {
        #region Attributes

        private readonly XyzFileReaderOptions options;
        private readonly IXyzMapper xyzMapper;
        /// <summary>
        /// The column layout X Y Z R G B A. Parse may rewrite color entries to their 32-bit kinds,
        /// and because the list belongs to this reader, such an upgrade holds for the rest of the
        /// lines.
        /// </summary>
        private readonly List<DataProperty> properties;

        #endregion

        #region Constructor / Destructor

        public XyzReader()
        {
            options = null;
            // The mapper is resolved once here, so a later XyzMapperStore.SetMapper does not
            // affect a reader that already exists.
            xyzMapper = XyzMapperStore.Current.GetMapper();
            properties = new List<DataProperty>()
            {
                DataProperty.SingleX, DataProperty.SingleY, DataProperty.SingleZ,
                DataProperty.R8, DataProperty.G8, DataProperty.B8, DataProperty.A8
            };
        }

        public XyzReader(XyzFileReaderOptions inOptions)
        {
            options = inOptions;
            xyzMapper = XyzMapperStore.Current.GetMapper();
            properties = new List<DataProperty>()
            {
                DataProperty.SingleX, DataProperty.SingleY, DataProperty.SingleZ,
                DataProperty.R8, DataProperty.G8, DataProperty.B8, DataProperty.A8
            };
        }

        #endregion

        #region Methods

        public XyzFile ReadText(RWIO.StreamReader inReader, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var file = new XyzFile();
            xyzMapper.SetReadOptions(options);

            // Number of points in the file:
            string firstLine = inReader.ReadLine();
            // When the first line is an integer it is consumed as the count; otherwise it is
            // treated as data.
            if (!int.TryParse(firstLine, out int filePoints))
            {
                // If there's no number, let's count them.
                filePoints = 1; // Accounting for the first line.
                string line;
                while ((line = inReader.ReadLine()) != null)
                {
                    if (line.Length > 0)
                    {
                        ++filePoints;
                    }
                }

                // Go back.
                inReader.BaseStream.Seek(0, RWIO.SeekOrigin.Begin);
                // Without discarding, the reader would keep serving characters buffered from the
                // end of the counting pass.
                inReader.DiscardBufferedData();
                // Skip a byte-order mark decoded again after the rewind.
                if (inReader.Peek() == 0xFEFF)
                {
                    inReader.Read();
                }
            }
            xyzMapper.SetPointsNumber(file, filePoints);

            // Progress
            int readPoints = 0, percent = 0;
            // With 250 points the factor is 2.5, so after 5 stored points the report is 5 / 2.5 =
            // 2 percent.
            double percentFactor = filePoints / 100d;

            // Loop
            ParseReturn result;
            while ((result = Parse.TryReadCoordinates(inReader, properties,
                out float x, out float y, out float z, out byte r, out byte g, out byte b, out byte a)) != ParseReturn.EndOfStream)
            {
                if (inProgress != null)
                {
                    int newPercent = (int)(readPoints / percentFactor);
                    if (newPercent > percent)
                    {
                        percent = newPercent;
                        inProgress.Report(new ProgressValue(newPercent));
                    }
                }

                // Empty lines still count for cancellation and progress but do not consume a point
                // index.
                if (result == ParseReturn.Ok)
                {
                    xyzMapper.SetPoint(file, readPoints++, x, y, z, r, g, b, a);
                }
                inCancellationToken.ThrowIfCancellationRequested();
            }

            xyzMapper.EndRead(file, inCancellationToken, inProgress);
            ApplicationContext.Current.GarbageCollectorHelper.Collect();
            return file;
        }

        #endregion
    }
}
