/*
 * Parses ASCII and binary STL into an StlFile. It reports each structural event (solid, facet,
 * vertex, coordinates) to an IStlMapper, which is taken from StlMapperStore when the reader is
 * built and given the options before each read. Text reading walks the lines: a "solid" line opens
 * a solid, then facets are read by position until an endsolid line or a line that does not parse.
 * Binary reading skips an 80-byte header, reads the facet count and then reads fixed-size facets
 * until the stream ends. Both paths report progress in percent.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using GalriVo.Base.Extensions;
using GalriVo.Core.Types;
using GalriVo.RW.Stl.Extensions;

namespace GalriVo.RW.Stl {
    internal class StlReader
    {

        private readonly StlFileReaderOptions options;
        private readonly IStlMapper stlMapper;

        #region Constructors

        public StlReader()
        {
            // With this constructor the mapper later receives null from SetReadOptions.
            this.options = null;
            this.stlMapper = StlMapperStore.Current.GetMapper();
        }

        public StlReader(StlFileReaderOptions inOptions)
        {
            this.options = inOptions;
            this.stlMapper = StlMapperStore.Current.GetMapper();
        }

        #endregion

        #region Text reading

        /// <summary>
        /// The pattern is not anchored and is case-sensitive. When nothing follows the whitespace,
        /// the optional Name group gives an empty string.
        /// </summary>
        private const string regexSolid = @"solid\s+(?<Name>[^\r\n]+)?";
        private static readonly Regex solid = new Regex(regexSolid, RegexOptions.Compiled);

        public StlFile ReadText(StreamReader inReader, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            this.stlMapper.SetReadOptions(this.options);

            // Dividing the total line count by 100 lets linesRead / lineCount give a percentage
            // directly. For example, with 700 lines, lineCount is 7.0, and after 350 lines it
            // reports 50.
            var lineCount = inReader.BaseStream.CountLines() / 100d;
            long linesRead = 0;
            long percentValueRead = 0;

            var stl = new StlFile();

            var line = inReader.ReadLine();
            linesRead++;

            // Lines that are not "solid" lines are skipped. The outer loop ends at the end of the
            // stream or at the first empty line.
            while (!string.IsNullOrEmpty(line)) {
                Match m = solid.Match(line);
                if (m.Success) {
                    // Text STL has no facet count, so -1 is passed where the binary path passes
                    // the count from its header.
                    this.stlMapper.SolidBegin(stl, -1);
                    this.stlMapper.SetSolidName(stl, m.Groups[@"Name"].Value);

                    do {
                        // Compute progress
                        if (inProgress != null) {
                            // Progress is reported only when the whole percentage rises, so each
                            // value is sent at most once.
                            var lProgressValue = (int) (linesRead / lineCount);
                            if (lProgressValue > percentValueRead) {
                                percentValueRead = lProgressValue;
                                inProgress.Report(new ProgressValue(lProgressValue));
                            }
                        }

                        line = inReader.ReadLine();
                        linesRead++;

                        // The end of the stream, or a case-sensitive "endsolid" line with or
                        // without a name, stops the facet loop here.
                        if (line == null || line.StartsWith("endsolid", StringComparison.Ordinal)) {
                            break;
                        }

                        this.stlMapper.FacetBegin(stl);

                        // A line that does not parse as coordinates ends the facet loop, and the
                        // solid is then closed.
                        if (!PointExtensions.TryReadCoordinates(line, out float n1, out float n2, out float n3)) {
                            break;
                        }
                        this.stlMapper.SetFacetNormalCoordinates(stl, n1, n2, n3);

                        // This line and the endloop and endfacet lines are consumed without
                        // looking at them, so the parser assumes exactly seven lines per facet.
                        inReader.ReadLine(); // outer loop
                        linesRead++;

                        for (var i = 0; i < 3; i++) {
                            this.stlMapper.GenerateVertex(stl);
                            line = inReader.ReadLine();
                            linesRead++;

                            // If a vertex line does not parse, the remaining vertices of that
                            // facet are skipped, but endloop and endfacet are still consumed.
                            if (!PointExtensions.TryReadCoordinates(line, out float x, out float y, out float z)) {
                                break;
                            }

                            this.stlMapper.SetVertexCoordinates(stl, x, y, z);
                        }

                        inReader.ReadLine(); // endloop
                        linesRead++;

                        inReader.ReadLine(); // endfacet
                        linesRead++;

                        this.stlMapper.FacetEnd(stl);

                        // Cancellation is checked once per facet, after the facet is closed.
                        inCancellationToken.ThrowIfCancellationRequested();
                    } while (true);

                    this.stlMapper.SolidEnd(stl);
                }

                // The next line is read both after a solid is closed and after a skipped line.
                line = inReader.ReadLine();
                linesRead++;

                if (inProgress != null) {
                    var lProgressValue = (int) (linesRead / lineCount);
                    if (lProgressValue > percentValueRead) {
                        percentValueRead = lProgressValue;
                        inProgress.Report(new ProgressValue(lProgressValue));
                    }
                }
            }
            return stl;
        }


        #endregion

        #region Binary reading

        public StlFile ReadBinary(BinaryReader inReader, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var stl = new StlFile();

            // The 80-byte header is read and discarded.
            inReader.ReadBytes(80);
            int count = BitConverter.ToInt32(inReader.ReadBytes(4), 0);
            // For example, with a count of 2000, lineCount is 20, so facet 1000 reports 50.
            var lineCount = count / 100d;

            this.stlMapper.SetReadOptions(this.options);
            this.stlMapper.SolidBegin(stl, count);

            int i = 1;
            // Stream Position and Length are used, so the stream must support seeking. The loop
            // ends at the exact end of the stream or when a facet's vertex cannot be read.
            while (inReader.BaseStream.Position != inReader.BaseStream.Length && this.ReadFacetBinary(inReader, stl)) {
                inCancellationToken.ThrowIfCancellationRequested();
                if (inProgress != null) {
                    // This path reports progress after every facet, even when the percentage has
                    // not changed.
                    inProgress.Report(new ProgressValue((int) (i / lineCount)));
                    i++;
                }
            }

            this.stlMapper.SolidEnd(stl);

            return stl;
        }

        /// <summary>
        /// Reads one 50-byte facet: a 12-byte normal, three 12-byte vertices and a 2-byte
        /// attribute. It returns false when a vertex finds no bytes left.
        /// </summary>
        private bool ReadFacetBinary(BinaryReader inReader, StlFile inStlFile)
        {
            this.stlMapper.FacetBegin(inStlFile);

            // The result of reading the normal is not checked; when no bytes are left, the zeros
            // set by TryReadCoordinates are passed on.
            inReader.TryReadCoordinates(out float n1, out float n2, out float n3);
            this.stlMapper.SetFacetNormalCoordinates(inStlFile, n1, n2, n3);

            for (var i = 0; i < 3; i++) {
                this.stlMapper.GenerateVertex(inStlFile);

                // A vertex with no bytes returns false and ends the read. A partial vertex throws
                // FormatException from TryReadCoordinates.
                if (!inReader.TryReadCoordinates(out float x, out float y, out float z)) {
                    return false;
                }
                this.stlMapper.SetVertexCoordinates(inStlFile, x, y, z);
            }

            // The 16-bit value that closes each binary facet is passed to the mapper as it was
            // read.
            this.stlMapper.SetFacetAttributeValue(inStlFile, inReader.ReadUInt16());

            this.stlMapper.FacetEnd(inStlFile);

            return true;
        }


        #endregion

    }
}
