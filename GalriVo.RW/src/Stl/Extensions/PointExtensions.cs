/*
 * Reads and writes STL coordinate triples in text and binary form. Text reading takes one line and
 * looks for "facet normal" or "vertex" followed by three whitespace-separated tokens, which are
 * parsed as floats with the invariant culture. Binary reading takes twelve bytes and reads them as
 * three floats. Each reader returns false when there is nothing to read or the line has another
 * shape, and throws FormatException when the data is present but malformed. The normal and vertex
 * variants differ only in the type they return.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using GalriVo.Base.Geometry;

namespace GalriVo.RW.Stl.Extensions {
    public static class PointExtensions {

        /// <summary>
        /// These are byte offsets of the second and third float in a 12-byte triple, and the size
        /// of the whole triple.
        /// </summary>
        private const int oneFloatSize = 4;
        private const int twoFloatSize = 8;
        private const int threeFloatSize = 12;

        /// <summary>
        /// The pattern is not anchored, so trailing text after Z is ignored. It matches without
        /// regard to case, so "VERTEX 1 2 3" is accepted. Lines such as "outer loop" do not match
        /// at all.
        /// </summary>
        private const string regex = @"\s*(facet normal|vertex)\s+(?<X>[^\s]+)\s+(?<Y>[^\s]+)\s+(?<Z>[^\s]+)";
        private static readonly Regex rgx = new Regex(regex, RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Thousands separators and surrounding whitespace are not allowed. For example, "-1.5e-3"
        /// parses, but "1,5" fails and throws.
        /// </summary>
        private const NumberStyles numberStyle = NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign;

        #region Writing

        public static void WriteNormal(this BinaryWriter inWriter, VectorF inVector)
        {
            // X, Y and Z are written in the same order that the binary TryReadCoordinates reads
            // them back.
            inWriter.Write(inVector.X);
            inWriter.Write(inVector.Y);
            inWriter.Write(inVector.Z);
        }

        public static void WriteVertex(this StreamWriter inWriter, PointF inPoint)
        {
            // The invariant culture writes '.' as the decimal point, so the text parser, which
            // also uses the invariant culture, can read the value back.
            var data = string.Format(CultureInfo.InvariantCulture, "\t\t\tvertex {0} {1} {2}", inPoint.X, inPoint.Y, inPoint.Z);
            inWriter.WriteLine(data);
        }

        public static void WriteVertex(this BinaryWriter inWriter, PointF inPoint)
        {
            inWriter.Write(inPoint.X);
            inWriter.Write(inPoint.Y);
            inWriter.Write(inPoint.Z);
        }

        #endregion


        #region Text Reading

        public static bool TryReadNormal(this StreamReader inReader, out VectorF outVector)
        {
            if (inReader.TryReadCoordinates(out float x, out float y, out float z)) {
                outVector = new VectorF(x, y, z);
                return true;
            }

            // On failure the out value is the zero vector, and the caller must check the return
            // value.
            outVector = VectorF.V0;
            return false;
        }

        public static bool TryReadVertex(this StreamReader inReader, out PointF outPoint)
        {
            if (inReader.TryReadCoordinates(out float x, out float y, out float z)) {
                outPoint = new PointF(x, y, z);
                return true;
            }
            outPoint = PointF.P0;
            return false;
        }

        public static bool TryReadCoordinates(this StreamReader inReader, out float outX, out float outY, out float outZ)
        {
            // The line is consumed even when parsing fails. At the end of the stream ReadLine
            // gives null, and the string overload returns false for it.
            string data = inReader.ReadLine();
            return TryReadCoordinates(data, out outX, out outY, out outZ);
        }

        public static bool TryReadCoordinates(string inData, out float outX, out float outY, out float outZ)
        {
            outX = 0;
            outY = 0;
            outZ = 0;

            // Read line
            if (string.IsNullOrEmpty(inData)) {
                return false;
            }

            // A line that does not match returns false, but a line that matches with a token that
            // is not a number throws. For example, "vertex 1 x 3" throws on Y.
            Match m = rgx.Match(inData);
            if (!m.Success) {
                return false;
            }

            // Convert
            if (!float.TryParse(m.Groups[@"X"].Value, numberStyle, CultureInfo.InvariantCulture, out outX)) {
                throw new FormatException($@"Could not parse X coordinate ""{m.Groups[@"X"]}"" as a decimal.");
            }
            if (!float.TryParse(m.Groups[@"Y"].Value, numberStyle, CultureInfo.InvariantCulture, out outY)) {
                throw new FormatException($@"Could not parse Y coordinate ""{m.Groups[@"Y"]}"" as a decimal.");
            }
            if (!float.TryParse(m.Groups[@"Z"].Value, numberStyle, CultureInfo.InvariantCulture, out outZ)) {
                throw new FormatException($@"Could not parse Z coordinate ""{m.Groups[@"Z"]}"" as a decimal.");
            }
            return true;
        }

        #endregion


        #region Binary reading

        public static bool TryReadNormal(this BinaryReader inReader, out VectorF outPoint)
        {
            if (inReader.TryReadCoordinates(out float x, out float y, out float z)) {
                outPoint = new VectorF(x, y, z);
                return true;
            }
            outPoint = VectorF.V0;
            return false;
        }

        public static bool TryReadVertex(this BinaryReader inReader, out PointF outPoint)
        {
            if (inReader.TryReadCoordinates(out float x, out float y, out float z)) {
                outPoint = new PointF(x, y, z);
                return true;
            }
            outPoint = PointF.P0;
            return false;
        }

        public static bool TryReadCoordinates(this BinaryReader inReader, out float outX, out float outY, out float outZ)
        {
            outX = 0;
            outY = 0;
            outZ = 0;

            // Read data
            var data = new byte[threeFloatSize];
            // The buffer is sized for exactly one triple.
            var read = inReader.Read(data, 0, data.Length);

            // Zero bytes means the stream has ended cleanly, which callers treat as the end of the
            // data and not as an error.
            if (read == 0) {
                return false;
            }
            // A partial triple is an error. For example, 7 bytes left at the end of the stream
            // throws and reports both counts.
            if (read != data.Length) {
                throw new FormatException(@"Could not convert the binary data to a vertex. Expected " + threeFloatSize + @" bytes but found " + read + @".");
            }

            // Convert result
            outX = BitConverter.ToSingle(data, 0);
            // BitConverter decodes in the machine's byte order, so the floats are read at offsets
            // 0, 4 and 8.
            outY = BitConverter.ToSingle(data, oneFloatSize);
            outZ = BitConverter.ToSingle(data, twoFloatSize);

            return true;
        }


        #endregion

    }
}
