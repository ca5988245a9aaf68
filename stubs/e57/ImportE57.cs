// Stand-in for the E57 import library E57File uses (its ImportE57.Chunks entry point and
// ParseConfig; the library's ValueBuffer, V3d, V3f and Utils helpers are in GalriVo.RW/src/E57). It reads
// an ASTM E2807 (E57) file for real: the 48-byte file header, the paged physical layout (pages
// ending with a CRC-32C checksum), the XML section, and for each data3D scan its pose and its
// compressed vector section (data packets holding one bit-packed byte stream per prototype
// field: Integer, ScaledInteger and Float). Cartesian (or spherical) coordinates and RGB colours
// are handed to the mapper; other fields are not decoded. Errors throw InvalidDataException.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using GalriVo.Base.Geometry;
using GalriVo.Core.Types;

namespace GalriVo.RW.E57
{
    /// <summary>
    /// Settings of an E57 import.
    /// </summary>
    internal sealed class ParseConfig
    {
        /// <summary>Checks every page's CRC-32C.</summary>
        public static readonly ParseConfig Default = new ParseConfig(true);

        public ParseConfig(bool inVerifyChecksums)
        {
            VerifyChecksums = inVerifyChecksums;
        }

        /// <summary>Whether a page whose checksum does not match is refused.</summary>
        public bool VerifyChecksums { get; }
    }

    /// <summary>
    /// Reads the point clouds of an E57 file into a mapper.
    /// </summary>
    internal static class ImportE57
    {
        #region Chunks

        /// <summary>
        /// Reads every data3D scan of the E57 file in inStream (inTotalBytes long) and gives their
        /// points to inMapper, packet by packet, in the frame of the first scan's pose. Returns
        /// false when the file holds no scan.
        /// </summary>
        public static bool Chunks(Stream inStream, long inTotalBytes, ParseConfig inConfig, E57File inFile, IE57Mapper inMapper
            , CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            var file = new PagedFile(inStream, inTotalBytes, inConfig ?? ParseConfig.Default);

            string xml = Encoding.UTF8.GetString(file.ReadLogical(file.ToLogical(file.XmlPhysicalOffset), checked((int)file.XmlLogicalLength)));
            XDocument document;
            try
            {
                document = XDocument.Parse(xml);
            }
            catch (System.Xml.XmlException e)
            {
                throw new InvalidDataException("E57: the XML section is not well-formed: " + e.Message, e);
            }

            var root = document.Root;
            var data3D = root?.Elements().FirstOrDefault(e => e.Name.LocalName == "data3D");
            var scans = data3D == null
                ? new List<Scan>()
                : data3D.Elements().Where(e => e.Name.LocalName == "vectorChild").Select(e => new Scan(e)).Where(s => s.Points != null).ToList();
            if (scans.Count == 0)
                return false;

            long total = scans.Sum(s => s.RecordCount);
            if (total > int.MaxValue)
                throw new InvalidDataException($"E57: {total} points are more than one cloud holds.");

            inMapper.SetPointsNumber(inFile, (int)total);

            // Points are given in the first scan's frame; the other scans are moved into it.
            var first = scans[0].Pose;
            inMapper.SetTransform(inFile, first.ToFrame());

            int pointIndex = 0;
            int lastPercent = 0;
            foreach (var scan in scans)
            {
                var toFirst = Pose.Relative(first, scan.Pose);
                ReadScan(file, scan, toFirst, inFile, inMapper, ref pointIndex, inCancellationToken, p =>
                {
                    if (inProgress == null || total == 0)
                        return;
                    int percent = (int)(100L * p / total);
                    if (percent > lastPercent)
                    {
                        lastPercent = percent;
                        inProgress.Report(new ProgressValue(percent));
                    }
                });
            }

            inMapper.EndRead(inFile, inCancellationToken, inProgress);
            return true;
        }

        #endregion

        #region Scans

        private static void ReadScan(PagedFile inFile, Scan inScan, Pose inToFirst, E57File inE57File, IE57Mapper inMapper
            , ref int ioPointIndex, CancellationToken inCancellationToken, Action<int> inReport)
        {
            if (inScan.RecordCount == 0)
                return;

            bool spherical = !inScan.Has(PointPropertySemantics.CartesianX) && inScan.Has(PointPropertySemantics.SphericalRange);
            var coordinates = spherical
                ? new[] { PointPropertySemantics.SphericalRange, PointPropertySemantics.SphericalAzimuth, PointPropertySemantics.SphericalElevation }
                : new[] { PointPropertySemantics.CartesianX, PointPropertySemantics.CartesianY, PointPropertySemantics.CartesianZ };
            foreach (var c in coordinates)
            {
                if (!inScan.Has(c))
                    throw new InvalidDataException($"E57: the points of a scan have no {c} field.");
            }

            var colors = new[] { PointPropertySemantics.ColorRed, PointPropertySemantics.ColorGreen, PointPropertySemantics.ColorBlue };
            bool hasColor = colors.All(inScan.Has);
            var keys = hasColor ? coordinates.Concat(colors).ToArray() : coordinates;

            var buffers = new ValueBufferSet(keys);
            var decoders = new Dictionary<int, FieldDecoder>();
            foreach (var key in keys)
            {
                var field = inScan.Fields.First(f => f.Semantics == key);
                decoders[field.Index] = new FieldDecoder(field, inScan.RecordCount);
            }

            // Binary section header: id (1 = compressed vector), 7 reserved bytes, logical
            // length, data and index physical offsets.
            long sectionStart = inFile.ToLogical(inScan.FileOffset);
            byte[] sectionHeader = inFile.ReadLogical(sectionStart, 32);
            if (sectionHeader[0] != 1)
                throw new InvalidDataException($"E57: the section at {inScan.FileOffset} is not a compressed vector section.");
            long sectionEnd = sectionStart + (long)BitConverter.ToUInt64(sectionHeader, 8);
            long position = inFile.ToLogical((long)BitConverter.ToUInt64(sectionHeader, 16));

            long done = 0;
            while (done < inScan.RecordCount)
            {
                inCancellationToken.ThrowIfCancellationRequested();
                if (position + 4 > sectionEnd)
                    throw new InvalidDataException($"E57: the compressed vector section ends after {done} of {inScan.RecordCount} points.");

                byte[] packetHeader = inFile.ReadLogical(position, 4);
                int packetLength = BitConverter.ToUInt16(packetHeader, 2) + 1;
                if (packetHeader[0] == 1)
                {
                    byte[] packet = inFile.ReadLogical(position, packetLength);
                    int streamCount = BitConverter.ToUInt16(packet, 4);
                    int offset = 6 + 2 * streamCount;
                    for (int s = 0; s < streamCount; s++)
                    {
                        int length = BitConverter.ToUInt16(packet, 6 + 2 * s);
                        if (offset + length > packetLength)
                            throw new InvalidDataException("E57: a data packet's byte streams overrun the packet.");
                        if (decoders.TryGetValue(s, out var decoder))
                            decoder.Add(packet, offset, length);
                        offset += length;
                    }

                    foreach (var decoder in decoders.Values)
                        decoder.Flush(buffers);

                    int rows = buffers.CountMin;
                    if (rows > 0)
                    {
                        var values = buffers.Consume(rows);
                        GivePoints(values, rows, spherical, hasColor, inScan, inToFirst, inE57File, inMapper, ref ioPointIndex);
                        done += rows;
                        inReport(ioPointIndex);
                    }
                }
                else if (packetHeader[0] != 0 && packetHeader[0] != 2)
                {
                    throw new InvalidDataException($"E57: unknown packet type {packetHeader[0]}.");
                }

                // Index (0) and empty (2) packets hold no point.
                position += packetLength;
            }
        }

        private static void GivePoints(Dictionary<PointPropertySemantics, Array> inValues, int inRows, bool inSpherical, bool inHasColor
            , Scan inScan, Pose inToFirst, E57File inE57File, IE57Mapper inMapper, ref int ioPointIndex)
        {
            double[] a, b, c;
            if (inSpherical)
            {
                a = (double[])inValues[PointPropertySemantics.SphericalRange];
                b = (double[])inValues[PointPropertySemantics.SphericalAzimuth];
                c = (double[])inValues[PointPropertySemantics.SphericalElevation];
            }
            else
            {
                a = (double[])inValues[PointPropertySemantics.CartesianX];
                b = (double[])inValues[PointPropertySemantics.CartesianY];
                c = (double[])inValues[PointPropertySemantics.CartesianZ];
            }

            byte[] red = inHasColor ? (byte[])inValues[PointPropertySemantics.ColorRed] : null;
            byte[] green = inHasColor ? (byte[])inValues[PointPropertySemantics.ColorGreen] : null;
            byte[] blue = inHasColor ? (byte[])inValues[PointPropertySemantics.ColorBlue] : null;

            for (int i = 0; i < inRows; i++)
            {
                V3d p;
                if (inSpherical)
                {
                    // Range, azimuth (from X towards Y) and elevation (from the XY plane).
                    double cosElevation = Math.Cos(c[i]);
                    p = new V3d(a[i] * cosElevation * Math.Cos(b[i]), a[i] * cosElevation * Math.Sin(b[i]), a[i] * Math.Sin(c[i]));
                }
                else
                {
                    p = new V3d(a[i], b[i], c[i]);
                }

                p = inToFirst.Apply(p);
                inMapper.SetPoint(inE57File, ioPointIndex++, (float)p.X, (float)p.Y, (float)p.Z
                    , inHasColor ? red[i] : (byte)255, inHasColor ? green[i] : (byte)255, inHasColor ? blue[i] : (byte)255, 255);
            }
        }

        #endregion

        #region Scan description (XML)

        /// <summary>One prototype field: its place (byte stream index), meaning and encoding.</summary>
        private sealed class Field
        {
            public int Index;
            public PointPropertySemantics? Semantics;
            public string Type;
            public double Minimum;
            public double Maximum;
            public double Scale = 1;
            public double Offset;
            public int Precision = 64;

            /// <summary>For colours: the range mapped to 0..255.</summary>
            public double ColorMinimum;
            public double ColorMaximum;
        }

        private sealed class Scan
        {
            public readonly Pose Pose;
            public readonly XElement Points;
            public readonly long RecordCount;
            public readonly long FileOffset;
            public readonly List<Field> Fields = new List<Field>();

            public Scan(XElement inScan)
            {
                Pose = Pose.Read(Child(inScan, "pose"));
                Points = Child(inScan, "points");
                if (Points == null)
                    return;
                if ((string)Points.Attribute("type") != "CompressedVector")
                    throw new InvalidDataException("E57: the points of a scan are not a CompressedVector.");

                RecordCount = long.Parse((string)Points.Attribute("recordCount") ?? "0", CultureInfo.InvariantCulture);
                FileOffset = long.Parse((string)Points.Attribute("fileOffset") ?? "0", CultureInfo.InvariantCulture);

                var prototype = Child(Points, "prototype");
                if (prototype == null)
                    throw new InvalidDataException("E57: a CompressedVector has no prototype.");

                var limits = Child(inScan, "colorLimits");
                int index = 0;
                foreach (var element in prototype.Elements())
                {
                    var field = new Field
                    {
                        Index = index++,
                        Semantics = SemanticsOf(element.Name.LocalName),
                        Type = (string)element.Attribute("type"),
                    };

                    switch (field.Type)
                    {
                        case "Integer":
                        case "ScaledInteger":
                            field.Minimum = ReadNumber(element.Attribute("minimum"), long.MinValue);
                            field.Maximum = ReadNumber(element.Attribute("maximum"), long.MaxValue);
                            field.Scale = ReadNumber(element.Attribute("scale"), 1);
                            field.Offset = ReadNumber(element.Attribute("offset"), 0);
                            break;
                        case "Float":
                            field.Precision = (string)element.Attribute("precision") == "single" ? 32 : 64;
                            break;
                        default:
                            throw new InvalidDataException($"E57: the prototype field {element.Name.LocalName} has type {field.Type}, which a point record cannot hold.");
                    }

                    if (field.Semantics is PointPropertySemantics.ColorRed or PointPropertySemantics.ColorGreen or PointPropertySemantics.ColorBlue)
                    {
                        string channel = element.Name.LocalName; // colorRed, colorGreen, colorBlue
                        double minimum = field.Type == "Float" ? 0 : field.Minimum * field.Scale + field.Offset;
                        double maximum = field.Type == "Float" ? 1 : field.Maximum * field.Scale + field.Offset;
                        field.ColorMinimum = ReadNumber(Child(limits, channel + "Minimum"), minimum);
                        field.ColorMaximum = ReadNumber(Child(limits, channel + "Maximum"), maximum);
                    }

                    Fields.Add(field);
                }
            }

            public bool Has(PointPropertySemantics inSemantics)
            {
                return Fields.Any(f => f.Semantics == inSemantics);
            }
        }

        private static PointPropertySemantics? SemanticsOf(string inName)
        {
            switch (inName)
            {
                case "cartesianX": return PointPropertySemantics.CartesianX;
                case "cartesianY": return PointPropertySemantics.CartesianY;
                case "cartesianZ": return PointPropertySemantics.CartesianZ;
                case "cartesianInvalidState": return PointPropertySemantics.CartesianInvalidState;
                case "sphericalRange": return PointPropertySemantics.SphericalRange;
                case "sphericalAzimuth": return PointPropertySemantics.SphericalAzimuth;
                case "sphericalElevation": return PointPropertySemantics.SphericalElevation;
                case "sphericalInvalidState": return PointPropertySemantics.SphericalInvalidState;
                case "rowIndex": return PointPropertySemantics.RowIndex;
                case "columnIndex": return PointPropertySemantics.ColumnIndex;
                case "returnIndex": return PointPropertySemantics.ReturnIndex;
                case "returnCount": return PointPropertySemantics.ReturnCount;
                case "timeStamp": return PointPropertySemantics.TimeStamp;
                case "isTimeStampInvalid": return PointPropertySemantics.IsTimeStampInvalid;
                case "intensity": return PointPropertySemantics.Intensity;
                case "isIntensityInvalid": return PointPropertySemantics.IsIntensityInvalid;
                case "colorRed": return PointPropertySemantics.ColorRed;
                case "colorGreen": return PointPropertySemantics.ColorGreen;
                case "colorBlue": return PointPropertySemantics.ColorBlue;
                case "isColorInvalid": return PointPropertySemantics.IsColorInvalid;
                case "nor:normalX": case "normalX": return PointPropertySemantics.NormalX;
                case "nor:normalY": case "normalY": return PointPropertySemantics.NormalY;
                case "nor:normalZ": case "normalZ": return PointPropertySemantics.NormalZ;
                default: return null;
            }
        }

        private static XElement Child(XElement inElement, string inName)
        {
            return inElement?.Elements().FirstOrDefault(e => e.Name.LocalName == inName);
        }

        private static double ReadNumber(XAttribute inAttribute, double inDefault)
        {
            return inAttribute == null ? inDefault : double.Parse(inAttribute.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static double ReadNumber(XElement inElement, double inDefault)
        {
            return inElement == null || string.IsNullOrWhiteSpace(inElement.Value)
                ? inDefault
                : double.Parse(inElement.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Pose

        /// <summary>A rigid transform: unit quaternion rotation, then translation.</summary>
        private sealed class Pose
        {
            // Rotation matrix, rows.
            private readonly double[,] r;
            private readonly V3d t;

            private Pose(double[,] inRotation, V3d inTranslation)
            {
                r = inRotation;
                t = inTranslation;
            }

            public static Pose Read(XElement inPose)
            {
                var rotation = Child(inPose, "rotation");
                var translation = Child(inPose, "translation");
                double w = ReadNumber(Child(rotation, "w"), 1), x = ReadNumber(Child(rotation, "x"), 0);
                double y = ReadNumber(Child(rotation, "y"), 0), z = ReadNumber(Child(rotation, "z"), 0);
                double n = Math.Sqrt(w * w + x * x + y * y + z * z);
                if (n == 0)
                    n = w = 1;
                w /= n; x /= n; y /= n; z /= n;

                var m = new double[3, 3]
                {
                    { 1 - 2 * (y * y + z * z), 2 * (x * y - w * z), 2 * (x * z + w * y) },
                    { 2 * (x * y + w * z), 1 - 2 * (x * x + z * z), 2 * (y * z - w * x) },
                    { 2 * (x * z - w * y), 2 * (y * z + w * x), 1 - 2 * (x * x + y * y) },
                };
                var tr = new V3d(ReadNumber(Child(translation, "x"), 0), ReadNumber(Child(translation, "y"), 0), ReadNumber(Child(translation, "z"), 0));
                return new Pose(m, tr);
            }

            public V3d Apply(V3d inPoint)
            {
                return new V3d(
                    r[0, 0] * inPoint.X + r[0, 1] * inPoint.Y + r[0, 2] * inPoint.Z + t.X,
                    r[1, 0] * inPoint.X + r[1, 1] * inPoint.Y + r[1, 2] * inPoint.Z + t.Y,
                    r[2, 0] * inPoint.X + r[2, 1] * inPoint.Y + r[2, 2] * inPoint.Z + t.Z);
            }

            /// <summary>The transform from inScan's frame to inFirst's frame.</summary>
            public static Pose Relative(Pose inFirst, Pose inScan)
            {
                var m = new double[3, 3];
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                        m[i, j] = inFirst.r[0, i] * inScan.r[0, j] + inFirst.r[1, i] * inScan.r[1, j] + inFirst.r[2, i] * inScan.r[2, j];

                var d = new V3d(inScan.t.X - inFirst.t.X, inScan.t.Y - inFirst.t.Y, inScan.t.Z - inFirst.t.Z);
                var tr = new V3d(
                    inFirst.r[0, 0] * d.X + inFirst.r[1, 0] * d.Y + inFirst.r[2, 0] * d.Z,
                    inFirst.r[0, 1] * d.X + inFirst.r[1, 1] * d.Y + inFirst.r[2, 1] * d.Z,
                    inFirst.r[0, 2] * d.X + inFirst.r[1, 2] * d.Y + inFirst.r[2, 2] * d.Z);
                return new Pose(m, tr);
            }

            /// <summary>The frame whose origin is the translation and whose axes are the rotated X, Y, Z.</summary>
            public Frame ToFrame()
            {
                return new Frame(new Point(t.X, t.Y, t.Z)
                    , new UnitVector(r[0, 0], r[1, 0], r[2, 0])
                    , new UnitVector(r[0, 1], r[1, 1], r[2, 1])
                    , new UnitVector(r[0, 2], r[1, 2], r[2, 2]));
            }
        }

        #endregion

        #region Bit-packed byte streams

        /// <summary>
        /// Decodes one byte stream: values are packed least significant bit first, each field's
        /// values taking a fixed number of bits (Float: 32 or 64, Integer and ScaledInteger:
        /// enough bits for maximum - minimum, none when they are equal), and may straddle packets.
        /// </summary>
        private sealed class FieldDecoder
        {
            private readonly Field field;
            private readonly int bits;
            private long remaining;
            private readonly List<byte> pending = new List<byte>();
            private long bitPosition;

            public FieldDecoder(Field inField, long inRecordCount)
            {
                field = inField;
                remaining = inRecordCount;
                if (field.Type == "Float")
                {
                    bits = field.Precision;
                }
                else
                {
                    double range = field.Maximum - field.Minimum;
                    bits = 0;
                    while (bits < 64 && Math.Pow(2, bits) <= range)
                        bits++;
                }
            }

            public void Add(byte[] inPacket, int inOffset, int inLength)
            {
                for (int i = 0; i < inLength; i++)
                    pending.Add(inPacket[inOffset + i]);
            }

            /// <summary>Decodes every whole value waiting and appends it to inBuffers.</summary>
            public void Flush(ValueBufferSet inBuffers)
            {
                long count = bits == 0 ? remaining : Math.Min(remaining, (pending.Count * 8L - bitPosition) / bits);
                if (count <= 0)
                    return;

                var semantics = field.Semantics.Value;
                bool color = semantics is PointPropertySemantics.ColorRed or PointPropertySemantics.ColorGreen or PointPropertySemantics.ColorBlue;
                var doubles = color ? null : new double[count];
                var bytes = color ? new byte[count] : null;

                for (long i = 0; i < count; i++)
                {
                    double value = ReadValue();
                    if (color)
                    {
                        double span = field.ColorMaximum - field.ColorMinimum;
                        double scaled = span > 0 ? (value - field.ColorMinimum) * 255.0 / span : 255.0;
                        bytes[i] = (byte)Math.Max(0, Math.Min(255, Math.Round(scaled)));
                    }
                    else
                    {
                        doubles[i] = value;
                    }
                }

                remaining -= count;
                int consumed = (int)(bitPosition / 8);
                pending.RemoveRange(0, consumed);
                bitPosition -= consumed * 8L;

                if (color)
                    inBuffers.Append(semantics, bytes);
                else
                    inBuffers.Append(semantics, doubles);
            }

            private double ReadValue()
            {
                ulong raw = 0;
                int shift = 0;
                while (shift < bits)
                {
                    int byteIndex = (int)(bitPosition / 8);
                    int bitOffset = (int)(bitPosition % 8);
                    int take = Math.Min(8 - bitOffset, bits - shift);
                    ulong part = (ulong)((pending[byteIndex] >> bitOffset) & ((1 << take) - 1));
                    raw |= part << shift;
                    shift += take;
                    bitPosition += take;
                }

                if (field.Type == "Float")
                {
                    return bits == 32
                        ? BitConverter.Int32BitsToSingle((int)(uint)raw)
                        : BitConverter.Int64BitsToDouble((long)raw);
                }

                double integer = field.Minimum + raw;
                return field.Type == "ScaledInteger" ? integer * field.Scale + field.Offset : integer;
            }
        }

        #endregion

        #region Paged file

        /// <summary>
        /// The physical layout: pages of PageSize bytes, each ending with the CRC-32C of the
        /// others; logical offsets count the bytes before the checksums only.
        /// </summary>
        private sealed class PagedFile
        {
            private readonly Stream stream;
            private readonly long length;
            private readonly ParseConfig config;
            private readonly int pageSize;
            private readonly int logicalPageSize;
            private long cachedPage = -1;
            private readonly byte[] page;

            public readonly long XmlPhysicalOffset;
            public readonly long XmlLogicalLength;

            public PagedFile(Stream inStream, long inLength, ParseConfig inConfig)
            {
                stream = inStream;
                length = inLength;
                config = inConfig;

                var header = new byte[48];
                stream.Seek(0, SeekOrigin.Begin);
                if (ReadFully(header, 0, 48) < 48 || Encoding.ASCII.GetString(header, 0, 8) != "ASTM-E57")
                    throw new InvalidDataException("E57: wrong file signature: not an E57 file.");

                uint major = BitConverter.ToUInt32(header, 8);
                if (major != 1)
                    throw new InvalidDataException($"E57: unsupported format version {major}.");

                long physicalLength = (long)BitConverter.ToUInt64(header, 16);
                XmlPhysicalOffset = (long)BitConverter.ToUInt64(header, 24);
                XmlLogicalLength = (long)BitConverter.ToUInt64(header, 32);
                pageSize = (int)BitConverter.ToUInt64(header, 40);
                if (pageSize <= 4 || pageSize % 4 != 0)
                    throw new InvalidDataException($"E57: invalid page size {pageSize}.");
                if (physicalLength > length)
                    throw new InvalidDataException($"E57: the file is truncated ({length} of {physicalLength} bytes).");

                logicalPageSize = pageSize - 4;
                page = new byte[pageSize];
                // The header lies in the first page, so its checksum is checked like any other.
                LoadPage(0);
            }

            public long ToLogical(long inPhysical)
            {
                return inPhysical / pageSize * logicalPageSize + inPhysical % pageSize;
            }

            public byte[] ReadLogical(long inLogicalOffset, int inCount)
            {
                var result = new byte[inCount];
                int done = 0;
                while (done < inCount)
                {
                    long logical = inLogicalOffset + done;
                    long pageIndex = logical / logicalPageSize;
                    int inPage = (int)(logical % logicalPageSize);
                    LoadPage(pageIndex);
                    int n = Math.Min(inCount - done, logicalPageSize - inPage);
                    Buffer.BlockCopy(page, inPage, result, done, n);
                    done += n;
                }
                return result;
            }

            private void LoadPage(long inPageIndex)
            {
                if (cachedPage == inPageIndex)
                    return;

                long offset = inPageIndex * pageSize;
                if (offset + pageSize > length)
                    throw new InvalidDataException($"E57: the file is truncated (page {inPageIndex} lies past its end).");

                stream.Seek(offset, SeekOrigin.Begin);
                if (ReadFully(page, 0, pageSize) < pageSize)
                    throw new InvalidDataException($"E57: the file is truncated (page {inPageIndex} lies past its end).");

                cachedPage = inPageIndex;
                if (config.VerifyChecksums)
                {
                    uint crc = Crc32C(page, logicalPageSize);
                    uint stored = (uint)(page[logicalPageSize] << 24 | page[logicalPageSize + 1] << 16 | page[logicalPageSize + 2] << 8 | page[logicalPageSize + 3]);
                    // The checksum is written most significant byte first; the other order is
                    // accepted too.
                    uint storedSwapped = BitConverter.ToUInt32(page, logicalPageSize);
                    if (crc != stored && crc != storedSwapped)
                    {
                        cachedPage = -1;
                        throw new InvalidDataException($"E57: checksum mismatch in page {inPageIndex}.");
                    }
                }
            }

            private int ReadFully(byte[] outBuffer, int inOffset, int inCount)
            {
                int total = 0;
                while (total < inCount)
                {
                    int n = stream.Read(outBuffer, inOffset + total, inCount - total);
                    if (n <= 0)
                        break;
                    total += n;
                }
                return total;
            }
        }

        private static readonly uint[] CrcTable = BuildCrcTable();

        private static uint[] BuildCrcTable()
        {
            var table = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0x82F63B78u ^ (c >> 1) : c >> 1;
                table[i] = c;
            }
            return table;
        }

        /// <summary>CRC-32C (Castagnoli) of the first inCount bytes.</summary>
        internal static uint Crc32C(byte[] inData, int inCount)
        {
            uint crc = 0xFFFFFFFFu;
            for (int i = 0; i < inCount; i++)
                crc = CrcTable[(crc ^ inData[i]) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }

        #endregion
    }
}
