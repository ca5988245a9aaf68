using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// An RGBA colour with one byte per channel.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class Color : IEquatable<Color>, IFormattable, GalriVo.Base.Types.ICloneable, IKnownObject, IWritable, IReadable
    {
        #region Static

        /// <summary>
        /// This identifier keys the type in the known-object factory and must stay fixed so stored
        /// data still resolves.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("6C0B8B9E-7A51-4C3E-9D0C-2F4E1B7A3C51");

        /// <summary>
        /// The colours handed out in turn by <see cref="Next"/>.
        /// </summary>
        private static readonly Color[] sequence =
        {
            new Color(0xE6, 0x19, 0x4B), new Color(0x3C, 0xB4, 0x4B), new Color(0xFF, 0xE1, 0x19),
            new Color(0x43, 0x63, 0xD8), new Color(0xF5, 0x82, 0x31), new Color(0x91, 0x1E, 0xB4),
            new Color(0x42, 0xD4, 0xF4), new Color(0xF0, 0x32, 0xE6), new Color(0xBF, 0xEF, 0x45),
            new Color(0xFA, 0xBE, 0xD4), new Color(0x46, 0x99, 0x90), new Color(0xDC, 0xBE, 0xFF),
            new Color(0x9A, 0x63, 0x24), new Color(0xFF, 0xFA, 0xC8), new Color(0x80, 0x00, 0x00),
            new Color(0xAA, 0xFF, 0xC3), new Color(0x80, 0x80, 0x00), new Color(0xFF, 0xD8, 0xB1),
            new Color(0x00, 0x00, 0x75), new Color(0xA9, 0xA9, 0xA9)
        };

        private static int sequenceIndex;

        private static readonly object sequenceLock = new object();

        /// <summary>Opaque white.</summary>
        public static Color White => new Color(255, 255, 255);
        /// <summary>Opaque gray.</summary>
        public static Color Gray => new Color(128, 128, 128);
        /// <summary>Fully transparent black.</summary>
        public static Color Transparent => new Color(0, 0, 0, 0);
        /// <summary>Opaque yellow.</summary>
        public static Color Yellow => new Color(255, 255, 0);
        /// <summary>Opaque purple.</summary>
        public static Color Purple => new Color(128, 0, 128);
        /// <summary>Opaque orange.</summary>
        public static Color Orange => new Color(255, 165, 0);
        /// <summary>Opaque green.</summary>
        public static Color Green => new Color(0, 128, 0);
        /// <summary>Opaque blue.</summary>
        public static Color Blue => new Color(0, 0, 255);

        #endregion

        #region Properties

        /// <summary>The red channel.</summary>
        [DataMember]
        public byte R { get; set; }

        /// <summary>The green channel.</summary>
        [DataMember]
        public byte G { get; set; }

        /// <summary>The blue channel.</summary>
        [DataMember]
        public byte B { get; set; }

        /// <summary>The alpha channel (255 is opaque).</summary>
        [DataMember]
        public byte A { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new opaque black colour.
        /// </summary>
        public Color()
        {
            A = 255;
        }

        /// <summary>
        /// Initializes a new opaque colour from its channels.
        /// </summary>
        public Color(byte inR, byte inG, byte inB)
            : this(inR, inG, inB, 255)
        {
        }

        /// <summary>
        /// Initializes a new colour from its channels.
        /// </summary>
        public Color(byte inR, byte inG, byte inB, byte inA)
        {
            R = inR;
            G = inG;
            B = inB;
            A = inA;
        }

        /// <summary>
        /// Initializes a new opaque colour from channels between 0 and 1.
        /// </summary>
        public Color(double inR, double inG, double inB)
            : this(DoubleToByte(inR), DoubleToByte(inG), DoubleToByte(inB), 255)
        {
        }

        /// <summary>
        /// Initializes a new colour from channels between 0 and 1.
        /// </summary>
        public Color(double inR, double inG, double inB, double inA)
            : this(DoubleToByte(inR), DoubleToByte(inG), DoubleToByte(inB), DoubleToByte(inA))
        {
        }

        /// <summary>
        /// Initializes a new colour as a copy of another.
        /// </summary>
        public Color(Color inColor)
            : this(inColor.R, inColor.G, inColor.B, inColor.A)
        {
        }

        private Color(IReader inReader)
        {
            Read(inReader);
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Converts a channel between 0 and 1 to a byte; values outside are clamped.
        /// </summary>
        public static byte DoubleToByte(double inValue)
        {
            if (double.IsNaN(inValue) || inValue <= 0.0)
                return 0;
            if (inValue >= 1.0)
                return 255;
            return (byte)Math.Round(inValue * 255.0);
        }

        /// <summary>
        /// Returns the next colour of a fixed sequence of distinct colours (it starts again after the last).
        /// </summary>
        public static Color Next()
        {
            lock (sequenceLock)
            {
                Color result = new Color(sequence[sequenceIndex]);
                sequenceIndex = (sequenceIndex + 1) % sequence.Length;
                return result;
            }
        }

        /// <summary>
        /// Makes <see cref="Next"/> start again from the first colour of its sequence.
        /// </summary>
        public static void Reset()
        {
            lock (sequenceLock)
            {
                sequenceIndex = 0;
            }
        }

        /// <summary>
        /// Reads a colour written as hexadecimal RRGGBB or RRGGBBAA, with or without a leading '#'.
        /// </summary>
        public static Color FromHexString(string inValue)
        {
            if (inValue == null)
                throw new ArgumentNullException(nameof(inValue));
            string text = inValue.Trim();
            if (text.StartsWith("#", StringComparison.Ordinal))
                text = text.Substring(1);
            if (text.Length != 6 && text.Length != 8)
                throw new FormatException("Invalid hexadecimal colour: " + inValue);
            uint value = uint.Parse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            if (text.Length == 6)
                return new Color((byte)(value >> 16), (byte)(value >> 8), (byte)value, 255);
            return new Color((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
        }

        /// <summary>
        /// Reads a colour written by <see cref="ToString(string, IFormatProvider)"/>: hexadecimal
        /// (see <see cref="FromHexString"/>) or the four decimal channels "R;G;B;A".
        /// </summary>
        public static Color Parse(string inValue)
        {
            if (inValue == null)
                throw new ArgumentNullException(nameof(inValue));
            string[] parts = inValue.Split(';');
            if (parts.Length == 4)
            {
                return new Color(
                    byte.Parse(parts[0], CultureInfo.InvariantCulture),
                    byte.Parse(parts[1], CultureInfo.InvariantCulture),
                    byte.Parse(parts[2], CultureInfo.InvariantCulture),
                    byte.Parse(parts[3], CultureInfo.InvariantCulture));
            }
            return FromHexString(inValue);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the red, green and blue channels from values between 0 and 1; alpha is kept.
        /// </summary>
        public void Set(double inR, double inG, double inB)
        {
            R = DoubleToByte(inR);
            G = DoubleToByte(inG);
            B = DoubleToByte(inB);
        }

        /// <summary>
        /// Returns the colour as hexadecimal RRGGBBAA.
        /// </summary>
        public string ToHexString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}{3:X2}", R, G, B, A);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Color : R={0} G={1} B={2} A={3}", R, G, B, A);
        }

        /// <summary>
        /// Formats the colour: "X", "X4" or "X8" give hexadecimal RRGGBBAA, "X3" or "X6" give RRGGBB,
        /// anything else the decimal channels "R;G;B;A".
        /// </summary>
        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            switch (inFormat)
            {
                case "X":
                case "X4":
                case "X8":
                    return ToHexString();
                case "X3":
                case "X6":
                    return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", R, G, B);
                default:
                    return string.Format(inFormatProvider ?? CultureInfo.InvariantCulture, "{0};{1};{2};{3}", R, G, B, A);
            }
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as Color);
        }

        /// <summary>
        /// Two colours are equal when their four channels are.
        /// </summary>
        public bool Equals(Color other)
        {
            if (other is null)
                return false;
            return R == other.R && G == other.G && B == other.B && A == other.A;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return (R << 24) | (G << 16) | (B << 8) | A;
        }

        /// <inheritdoc/>
        public object Clone()
        {
            return new Color(this);
        }

        #endregion

        #region GetKnownType
        ///<summary>
        /// Needed to serialize the known types.
        ///</summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IKnownObject Members

        /// <inheritdoc/>
        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc/>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new Color(); };
        }

        /// <inheritdoc/>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader) { return new Color(reader); };
        }

        /// <inheritdoc/>
        public Type[] GetKnownTypes()
        {
            return new[] { typeof(Color) };
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// Writes the four channels.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            long result = inWriter.WriteByte("R", R);
            result += inWriter.WriteByte("G", G);
            result += inWriter.WriteByte("B", B);
            result += inWriter.WriteByte("A", A);
            return result;
        }

        #endregion

        #region IReadable Members

        /// <summary>
        /// Reads the four channels written by <see cref="Write"/>.
        /// </summary>
        public void Read(IReader inReader)
        {
            R = inReader.ReadByte("R");
            G = inReader.ReadByte("G");
            B = inReader.ReadByte("B");
            A = inReader.ReadByte("A");
        }

        /// <inheritdoc/>
        public void AfterRead(IReader inReader)
        {
        }

        #endregion
    }
}
