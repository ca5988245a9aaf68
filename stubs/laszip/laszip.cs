// Stand-in for the LASzip engine (the `laszip` reader class of the LASzip library, of which
// GalriVo.RW.Las embeds only a few internals). It holds only the members
// LasReader calls and reads uncompressed LAS 1.0 to 1.4 files (public header block, point data
// record formats 0 to 10). Compressed (LAZ) data is refused: this stand-in has no decompressor.
// Errors (not LAS, truncated, compressed) throw an InvalidDataException carrying the engine's
// error text, since the caller does not look at the return codes.

using System;
using System.IO;
using System.Text;

namespace GalriVo.RW.Las
{
    /// <summary>
    /// The public header block of a LAS file (the fields the reader uses).
    /// </summary>
    internal sealed class laszip_header
    {
        public ushort header_size;
        public uint offset_to_point_data;
        public uint number_of_variable_length_records;
        public byte point_data_format;
        public ushort point_data_record_length;
        public uint number_of_point_records;
        public double x_scale_factor;
        public double y_scale_factor;
        public double z_scale_factor;
        public double x_offset;
        public double y_offset;
        public double z_offset;
        public ulong extended_number_of_point_records;
    }

    /// <summary>
    /// The current point record.
    /// </summary>
    internal sealed class laszip_point
    {
        public int X;
        public int Y;
        public int Z;
        public byte classification;
        public ushort[] rgb = new ushort[3];
    }

    /// <summary>
    /// LAS reading engine: open_reader_stream reads the header, read_point reads the next point
    /// record into point, get_coordinates scales it.
    /// </summary>
    internal sealed class laszip
    {
        private const int MinimumHeaderSize = 227;

        private BinaryReader reader;
        private ulong pointsRead;
        private ulong pointsCount;

        public laszip_header header = new laszip_header();
        public laszip_point point = new laszip_point();

        /// <summary>
        /// Reads the header and the variable length records and leaves the stream at the first
        /// point record. is_compressed tells whether the points are LAZ-compressed (then refused).
        /// </summary>
        public int open_reader_stream(Stream streamin, out bool is_compressed, bool leaveOpen = false)
        {
            is_compressed = false;
            if (streamin == null)
                return error("streamin pointer is zero");

            reader = new BinaryReader(streamin, Encoding.ASCII, leaveOpen);
            byte[] block = reader.ReadBytes(MinimumHeaderSize);
            if (block.Length < 4 || Encoding.ASCII.GetString(block, 0, 4) != "LASF")
                return error("wrong file signature: not a LAS/LAZ file");
            if (block.Length < MinimumHeaderSize)
                return error("reading header: file is truncated");

            header.header_size = BitConverter.ToUInt16(block, 94);
            header.offset_to_point_data = BitConverter.ToUInt32(block, 96);
            header.number_of_variable_length_records = BitConverter.ToUInt32(block, 100);
            header.point_data_format = block[104];
            header.point_data_record_length = BitConverter.ToUInt16(block, 105);
            header.number_of_point_records = BitConverter.ToUInt32(block, 107);
            header.x_scale_factor = BitConverter.ToDouble(block, 131);
            header.y_scale_factor = BitConverter.ToDouble(block, 139);
            header.z_scale_factor = BitConverter.ToDouble(block, 147);
            header.x_offset = BitConverter.ToDouble(block, 155);
            header.y_offset = BitConverter.ToDouble(block, 163);
            header.z_offset = BitConverter.ToDouble(block, 171);

            if (header.header_size < MinimumHeaderSize)
                return error($"header size {header.header_size} is smaller than {MinimumHeaderSize}");
            if (header.offset_to_point_data < header.header_size)
                return error($"offset to point data {header.offset_to_point_data} is smaller than header size {header.header_size}");

            // The rest of the header (LAS 1.3 and 1.4 fields) and the variable length records.
            byte[] rest = reader.ReadBytes((int)(header.offset_to_point_data - MinimumHeaderSize));
            if (rest.Length < header.offset_to_point_data - MinimumHeaderSize)
                return error("reading header: file is truncated");

            // LAS 1.4: extended number of point records at byte 247.
            if (header.header_size >= 255)
                header.extended_number_of_point_records = BitConverter.ToUInt64(rest, 247 - MinimumHeaderSize);

            // LASzip marks compressed points with bit 7 (and 6) of the point data format, and
            // registers a "laszip encoded" variable length record.
            if ((header.point_data_format & 0xC0) != 0 || HasLaszipRecord(rest, header.header_size - MinimumHeaderSize))
            {
                is_compressed = true;
                return error("file is compressed (LAZ): this LASzip engine reads uncompressed LAS only");
            }

            if (header.point_data_format > 10)
                return error($"unknown point data format {header.point_data_format}");
            if (header.point_data_record_length < MinimumRecordLength[header.point_data_format])
                return error($"point data record length {header.point_data_record_length} is too small for point data format {header.point_data_format}");

            pointsCount = header.number_of_point_records > 0 ? header.number_of_point_records : header.extended_number_of_point_records;
            pointsRead = 0;
            return 0;
        }

        /// <summary>
        /// Reads the next point record into point.
        /// </summary>
        public int read_point()
        {
            if (reader == null)
                return error("reading points before reader was opened");
            if (pointsRead >= pointsCount)
                return error($"reading point {pointsRead} of {pointsCount}: no more points");

            byte[] record = reader.ReadBytes(header.point_data_record_length);
            if (record.Length < header.point_data_record_length)
                return error($"reading point {pointsRead} of {pointsCount}: file is truncated");

            point.X = BitConverter.ToInt32(record, 0);
            point.Y = BitConverter.ToInt32(record, 4);
            point.Z = BitConverter.ToInt32(record, 8);

            int format = header.point_data_format;
            int rgbOffset = -1;
            if (format <= 5)
            {
                // Legacy formats: 5 classification bits in byte 15; RGB after the 20 core bytes (and
                // after the GPS time in formats 3 and 5).
                point.classification = (byte)(record[15] & 0x1F);
                if (format == 2)
                    rgbOffset = 20;
                else if (format == 3 || format == 5)
                    rgbOffset = 28;
            }
            else
            {
                // LAS 1.4 formats: a full classification byte (values above 31 read as 0); RGB
                // after the 30 core bytes.
                point.classification = (byte)(record[16] < 32 ? record[16] : 0);
                if (format == 7 || format == 8 || format == 10)
                    rgbOffset = 30;
            }

            if (rgbOffset >= 0)
            {
                point.rgb[0] = BitConverter.ToUInt16(record, rgbOffset);
                point.rgb[1] = BitConverter.ToUInt16(record, rgbOffset + 2);
                point.rgb[2] = BitConverter.ToUInt16(record, rgbOffset + 4);
            }
            else
            {
                point.rgb[0] = point.rgb[1] = point.rgb[2] = 0;
            }

            pointsRead++;
            return 0;
        }

        /// <summary>
        /// Writes the scaled and offset coordinates of the current point into coordinates[0..2].
        /// </summary>
        public int get_coordinates(double[] coordinates)
        {
            if (coordinates == null)
                return error("coordinates pointer is zero");

            coordinates[0] = header.x_scale_factor * point.X + header.x_offset;
            coordinates[1] = header.y_scale_factor * point.Y + header.y_offset;
            coordinates[2] = header.z_scale_factor * point.Z + header.z_offset;
            return 0;
        }

        #region Private

        // Bytes of each point data record format 0..10.
        private static readonly int[] MinimumRecordLength = { 20, 28, 26, 34, 57, 63, 30, 36, 38, 59, 67 };

        /// <summary>
        /// Looks through the variable length records (in inRest, starting at inStart) for the
        /// LASzip record (user ID "laszip encoded", record ID 22204).
        /// </summary>
        private bool HasLaszipRecord(byte[] inRest, int inStart)
        {
            int position = inStart;
            for (uint i = 0; i < header.number_of_variable_length_records && position + 54 <= inRest.Length; i++)
            {
                string userId = Encoding.ASCII.GetString(inRest, position + 2, 16).TrimEnd('\0');
                ushort recordId = BitConverter.ToUInt16(inRest, position + 18);
                ushort length = BitConverter.ToUInt16(inRest, position + 20);
                if (userId == "laszip encoded" && recordId == 22204)
                    return true;
                position += 54 + length;
            }
            return false;
        }

        private static int error(string inMessage)
        {
            throw new InvalidDataException("LASzip: " + inMessage);
        }

        #endregion
    }
}
