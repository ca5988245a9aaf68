// Part of the stand-in for the Autodesk FBX SDK (Autodesk.Fbx), written from the FBX file format, no SDK code: reads
// an FBX 7.x file, binary or ASCII, into its tree of records (name, property values, nested records), which
// FbxImporter turns into a scene. Integers are read as longs, other numbers and numeric arrays as doubles, strings
// as strings, raw data as bytes; a file that is neither form, or that is cut short, throws.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Autodesk.Fbx
{
    /// <summary>
    /// One record of an FBX file: its name, its property values (long, double, string, double[] or byte[]) and its
    /// nested records.
    /// </summary>
    internal sealed class FbxRecord
    {
        public string Name;
        public readonly List<object> Properties = new List<object>();
        public readonly List<FbxRecord> Children = new List<FbxRecord>();

        /// <summary>
        /// The first nested record named inName, or null.
        /// </summary>
        public FbxRecord Child(string inName) => this.Children.Find(c => c.Name == inName);

        /// <summary>
        /// The first property of the nested record inName: a number, string or array; null when there is none.
        /// </summary>
        public object Value(string inName)
        {
            FbxRecord child = this.Child(inName);
            return child != null && child.Properties.Count > 0 ? child.Properties[0] : null;
        }

        /// <summary>
        /// The numbers of the array that is the first property of the nested record inName; none when it has none.
        /// </summary>
        public double[] Doubles(string inName) => this.Value(inName) as double[] ?? new double[0];

        /// <summary>
        /// The values of the Properties70 entry inName (its properties after name, type, label and flags), or
        /// null when the record has no such entry.
        /// </summary>
        public List<object> Property70(string inName)
        {
            FbxRecord entry = this.Child("Properties70")?.Children.Find(p => p.Properties.Count > 4 && (p.Properties[0] as string) == inName);
            return entry?.Properties.GetRange(4, entry.Properties.Count - 4);
        }

        /// <summary>
        /// The three numbers of the Properties70 entry inName (a vector or a colour), or null when there is none.
        /// </summary>
        public FbxDouble3? Double3(string inName)
        {
            List<object> values = this.Property70(inName);
            return values != null && values.Count >= 3 ? new FbxDouble3(Convert.ToDouble(values[0]), Convert.ToDouble(values[1]), Convert.ToDouble(values[2])) : null;
        }
    }

    internal static class FbxParser
    {
        private static readonly byte[] BinaryMagic = Encoding.ASCII.GetBytes("Kaydara FBX Binary  \0\x1a\0");

        /// <summary>
        /// Reads the file inPath into a root record holding its top-level records; outVersion is the file's
        /// version (7400 for 7.4). Throws InvalidDataException or EndOfStreamException when it is no FBX file or
        /// is cut short.
        /// </summary>
        public static FbxRecord Parse(string inPath, out int outVersion)
        {
            byte[] data = File.ReadAllBytes(inPath);
            FbxRecord root = new FbxRecord { Name = string.Empty };
            if (data.AsSpan().StartsWith(BinaryMagic))
            {
                using BinaryReader reader = new BinaryReader(new MemoryStream(data));
                reader.BaseStream.Position = BinaryMagic.Length;
                outVersion = reader.ReadInt32();
                ReadBinaryList(reader, root, outVersion >= 7500);
                return root;
            }
            int position = 0;
            ReadAsciiList(Encoding.UTF8.GetString(data), ref position, root, false);
            outVersion = Convert.ToInt32(root.Child("FBXHeaderExtension")?.Value("FBXVersion") ?? throw new InvalidDataException("No FBXHeaderExtension with an FBXVersion: not an FBX file"));
            return root;
        }

        /// <summary>
        /// Reads binary records into inParent until the null record that ends the list.
        /// </summary>
        private static void ReadBinaryList(BinaryReader inReader, FbxRecord inParent, bool inWide)
        {
            while (true)
            {
                long endOffset = inWide ? inReader.ReadInt64() : inReader.ReadUInt32();
                long propertyCount = inWide ? inReader.ReadInt64() : inReader.ReadUInt32();
                long propertyListLength = inWide ? inReader.ReadInt64() : inReader.ReadUInt32();
                int nameLength = inReader.ReadByte();
                if (endOffset == 0)
                    return;
                if (endOffset > inReader.BaseStream.Length)
                    throw new EndOfStreamException("FBX record ends past the end of the file");
                FbxRecord record = new FbxRecord { Name = Encoding.ASCII.GetString(inReader.ReadBytes(nameLength)) };
                for (long i = 0; i < propertyCount; ++i)
                    record.Properties.Add(ReadBinaryProperty(inReader));
                if (inReader.BaseStream.Position < endOffset)
                    ReadBinaryList(inReader, record, inWide);
                inReader.BaseStream.Position = endOffset;
                inParent.Children.Add(record);
            }
        }

        private static object ReadBinaryProperty(BinaryReader inReader)
        {
            char type = (char)inReader.ReadByte();
            switch (type)
            {
                case 'Y': return (long)inReader.ReadInt16();
                case 'C': return (long)inReader.ReadByte();
                case 'I': return (long)inReader.ReadInt32();
                case 'F': return (double)inReader.ReadSingle();
                case 'D': return inReader.ReadDouble();
                case 'L': return inReader.ReadInt64();
                case 'S': return Encoding.UTF8.GetString(ReadBytes(inReader, inReader.ReadInt32()));
                case 'R': return ReadBytes(inReader, inReader.ReadInt32());
            }
            int elementSize = type == 'b' ? 1 : type == 'f' || type == 'i' ? 4 : type == 'd' || type == 'l' ? 8 : throw new InvalidDataException("Unknown FBX property type '" + type + "'");
            int count = inReader.ReadInt32();
            int encoding = inReader.ReadInt32();
            byte[] stored = ReadBytes(inReader, inReader.ReadInt32());
            byte[] bytes = stored;
            if (encoding == 1)
            {
                bytes = new byte[count * elementSize];
                using ZLibStream zlib = new ZLibStream(new MemoryStream(stored), CompressionMode.Decompress);
                zlib.ReadExactly(bytes);
            }
            else if (encoding != 0 || stored.Length != count * elementSize)
                throw new InvalidDataException("Bad FBX array encoding or length");
            double[] values = new double[count];
            for (int i = 0; i < count; ++i)
            {
                int at = i * elementSize;
                values[i] = type == 'b' ? bytes[at] : type == 'f' ? BitConverter.ToSingle(bytes, at) : type == 'i' ? BitConverter.ToInt32(bytes, at)
                    : type == 'd' ? BitConverter.ToDouble(bytes, at) : BitConverter.ToInt64(bytes, at);
            }
            return values;
        }

        private static byte[] ReadBytes(BinaryReader inReader, int inCount)
        {
            byte[] bytes = inReader.ReadBytes(inCount);
            return bytes.Length == inCount ? bytes : throw new EndOfStreamException("FBX file cut short");
        }

        /// <summary>
        /// Reads ASCII records (`Name: value, value {` ... `}`) into inParent until the closing brace of a nested
        /// list, or the end of the text for the top level.
        /// </summary>
        private static void ReadAsciiList(string inText, ref int ioPosition, FbxRecord inParent, bool inNested)
        {
            while (true)
            {
                string token = NextToken(inText, ref ioPosition);
                if (token == null && !inNested || token == "}" && inNested)
                    return;
                if (token == null || !token.EndsWith(':') || token.Length == 1)
                    throw new InvalidDataException("Expected an FBX record name, found " + (token ?? "the end of the file"));
                FbxRecord record = new FbxRecord { Name = token.Substring(0, token.Length - 1) };
                inParent.Children.Add(record);
                int next = ioPosition;
                token = NextToken(inText, ref next);
                while (token != null && token != "{" && token != "}" && !token.EndsWith(':'))
                {
                    ioPosition = next;
                    if (token.StartsWith('*'))
                    {
                        // An array: *N { a: v, v, ... }
                        FbxRecord array = new FbxRecord();
                        if (NextToken(inText, ref ioPosition) != "{")
                            throw new InvalidDataException("Expected { after an FBX array's length");
                        ReadAsciiList(inText, ref ioPosition, array, true);
                        record.Properties.Add((array.Child("a")?.Properties ?? new List<object>()).ConvertAll(Convert.ToDouble).ToArray());
                    }
                    else
                        record.Properties.Add(token.StartsWith('"') ? token.Substring(1, token.Length - 2)
                            : long.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out long integer) ? integer
                            : double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) ? number : token);
                    token = NextToken(inText, ref next);
                    if (token != ",")
                        break;
                    ioPosition = next;
                    token = NextToken(inText, ref next);
                }
                if (token == "{")
                {
                    ioPosition = next;
                    ReadAsciiList(inText, ref ioPosition, record, true);
                }
            }
        }

        /// <summary>
        /// The next token from ioPosition: a record name with its colon, a quoted string with its quotes, a comma,
        /// a brace, or a plain word (number, *N or letters); null at the end. Comments (; to the end of the line)
        /// are skipped.
        /// </summary>
        private static string NextToken(string inText, ref int ioPosition)
        {
            while (ioPosition < inText.Length && (char.IsWhiteSpace(inText[ioPosition]) || inText[ioPosition] == ';'))
            {
                int lineEnd = inText[ioPosition] == ';' ? inText.IndexOf('\n', ioPosition) : ioPosition + 1;
                ioPosition = lineEnd >= 0 ? lineEnd : inText.Length;
            }
            if (ioPosition >= inText.Length)
                return null;
            int start = ioPosition;
            char first = inText[ioPosition++];
            if (first == ',' || first == '{' || first == '}')
                return first.ToString();
            if (first == '"')
            {
                ioPosition = inText.IndexOf('"', ioPosition) + 1;
                if (ioPosition == 0)
                    throw new EndOfStreamException("FBX string not closed");
                return inText.Substring(start, ioPosition - start);
            }
            while (ioPosition < inText.Length && !char.IsWhiteSpace(inText[ioPosition]) && ",{}\";".IndexOf(inText[ioPosition]) < 0 && inText[ioPosition - 1] != ':')
                ++ioPosition;
            return inText.Substring(start, ioPosition - start);
        }
    }
}
