using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Geometry {
  /// <summary>
  /// PointF4D struct.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  [DebuggerDisplay("({X}, {Y}, {Z}, {W})")]
  public struct PointF4D : IEquatable<PointF4D>, IKnownObject, IWritable, IReadable {
    #region Properties

    #region Static

    /// <summary>
    /// The separator
    /// </summary>
    public static readonly char Separator = ';';
    
    /// <summary>
    /// This identifier keys the type in the known-object factory and must stay fixed across
    /// releases so stored data still resolves.
    /// </summary>
    private static readonly Guid TypeIdentifier = new Guid("19D98C49-4FE2-4C02-B9DC-323DD72B992A");
    public static readonly PointF4D P0 = new PointF4D(0, 0, 0, 0);

    /// <summary>
    /// seed, factor and resolution feed GetHashCode only. Changing them changes every stored or
    /// persisted hash value.
    /// </summary>
    private const int seed = 1009;
    private const int factor = 9176;
    /// <summary>
    /// Components are scaled by 1000 before hashing, so values that differ only beyond the third
    /// decimal share the quantised input.
    /// </summary>
    private const float resolution = 1000f;
    #endregion

    /// <summary>
    /// The X coordinate.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0f)]
    [XmlAttribute("X")]
    public float X;

    /// <summary>
    /// The Y coordinate.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0f)]
    [XmlAttribute("Y")]
    public float Y;

    /// <summary>
    /// The Z coordinate.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0f)]
    [XmlAttribute("Z")]
    public float Z;

    /// <summary>
    /// The W of W-Coordinate.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0f)]
    [XmlAttribute("W")]
    public float W;

    /// <summary>
    /// The norm is computed in float precision over all four components, including W.
    /// </summary>
    public float Norm => (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W);

    public float SqrNorm => X * X + Y * Y + Z * Z + W * W;

    /// <summary>
    /// Gets or sets the <see cref="float"/> at the specified i.
    /// </summary>
    /// <value>The <see cref="float"/>.</value>
    public float this[int i] {
      // Indices 0 to 3 map to X, Y, Z, W. Any other index throws, including negative ones.
      get {
        switch (i) {
          case 0: return X;
          case 1: return Y;
          case 2: return Z;
          case 3: return W;
          default: throw new IndexOutOfRangeException();
        }
      }

      // A struct setter changes the variable it is called on. Calling it through a copy, such as a
      // list element, has no effect on the stored value.
      set {
        switch (i) {
          case 0: X = value; break;
          case 1: Y = value; break;
          case 2: Z = value; break;
          case 3: W = value; break;
          default: throw new IndexOutOfRangeException();
        }
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="PointF4D"/> struct.
    /// </summary>
    /// <param name="inX">The X coordinate.</param>
    /// <param name="inY">The Y coordinate.</param>
    /// <param name="inZ">The Z coordinate.</param>
    /// <param name="inW">The W of W-Coordinate.</param>
    public PointF4D(float inX, float inY, float inZ, float inW)
        : this() {
      X = inX;
      Y = inY;
      Z = inZ;
      W = inW;
    }

    private PointF4D(IReader inReader)
        : this() {
      // The read order and keys X, Y, Z, W match Write, and the reader may depend on that order.
      X = inReader.ReadFloat("X");
      Y = inReader.ReadFloat("Y");
      Z = inReader.ReadFloat("Z");
      W = inReader.ReadFloat("W");
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PointF4D"/> struct.
    /// </summary>
    /// <param name="inPoint">The InPoint.</param>
    public PointF4D(PointF4D inPoint) {
      X = inPoint.X;
      Y = inPoint.Y;
      Z = inPoint.Z;
      W = inPoint.W;
    }

    #endregion

    #region strings

    #region ToString
    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString() {
      // Uses the current culture, while Parse uses the invariant culture. Output written under a
      // comma-decimal culture will not parse back.
      return nameof(PointF4D) + ToString(this, "0.000", CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <param name="inFormat">The in format.</param>
    /// <param name="inFormatProvider">The in format provider.</param>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public string ToString(string inFormat, IFormatProvider inFormatProvider) {
      return ToString(this, inFormat, inFormatProvider);
    }
    /// <summary>
    /// Converts to string.
    /// </summary>
    /// <param name="inPoint">The in point.</param>
    /// <param name="inFormat">The in format.</param>
    /// <param name="inFormatProvider">The in format provider.</param>
    /// <returns>System.String.</returns>
    private static string ToString(PointF4D inPoint, string inFormat, IFormatProvider inFormatProvider) {
      // The layout is "(X; Y; Z; W)", with a space after each separator. Parse strips the brackets
      // and spaces before splitting.
      var sb = new StringBuilder();
      sb.Append("(");

      sb.Append(inPoint.X.ToString(inFormat, inFormatProvider));
      sb.Append(Separator);

      sb.Append(" ");
      sb.Append(inPoint.Y.ToString(inFormat, inFormatProvider));
      sb.Append(Separator);

      sb.Append(" ");
      sb.Append(inPoint.Z.ToString(inFormat, inFormatProvider));
      sb.Append(Separator);
      
      sb.Append(" ");
      sb.Append(inPoint.W.ToString(inFormat, inFormatProvider));
      sb.Append(")");

      return sb.ToString();
    }
    #endregion

    #endregion

    /// <summary>
    /// Equalses the specified obj.
    /// </summary>
    /// <param name="obj">The obj.</param>
    /// <returns>System.Boolean.</returns>
    public override bool Equals(object obj) {
      return obj is PointF4D && Equals((PointF4D)obj);
    }
    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
    public override int GetHashCode() {
      // The hash is a multiply-and-add chain, seeded with seed and multiplied by factor at each
      // step. unchecked lets the multiplication wrap instead of throwing on overflow.
      int hashCode = seed;
      unchecked {
        hashCode = (hashCode * factor) + (X * resolution).GetFastHashCode();
        hashCode = (hashCode * factor) + (Y * resolution).GetFastHashCode();
        hashCode = (hashCode * factor) + (Z * resolution).GetFastHashCode();
        hashCode = (hashCode * factor) + (W * resolution).GetFastHashCode();
      }
      return hashCode;
    }

    /// <summary>
    /// Implements the == (equality) operator.
    /// </summary>
    /// <param name="obj1">The obj1.</param>
    /// <param name="obj2">The obj2.</param>
    /// <returns>The result of test == operator.</returns>
    public static bool operator ==(PointF4D obj1, PointF4D obj2) {
      return obj1.Equals(obj2);
    }
    /// <summary>
    /// Implements the != (inequality) operator.
    /// </summary>
    /// <param name="obj1">The obj1.</param>
    /// <param name="obj2">The obj2.</param>
    /// <returns>The result of test != operator.</returns>
    public static bool operator !=(PointF4D obj1, PointF4D obj2) {
      return !obj1.Equals(obj2);
    }

    /// <summary>
    /// Implements the - operator.
    /// </summary>
    /// <param name="inP">The in p.</param>
    /// <returns>Point.</returns>
    public static PointF4D operator -(PointF4D inP) {
      return new PointF4D(-inP.X, -inP.Y, -inP.Z, -inP.W);
    }

    /// <summary>
    /// Implements the - operator.
    /// </summary>
    /// <param name="inP1">The in p1.</param>
    /// <param name="inP2">The in p2.</param>
    /// <returns>Point.</returns>
    public static PointF4D operator -(PointF4D inP1, PointF4D inP2) {
      return new PointF4D(inP1.X - inP2.X, inP1.Y - inP2.Y, inP1.Z - inP2.Z, inP1.W - inP2.W);
    }

    /// <summary>
    /// Implements the * operator.
    /// </summary>
    /// <param name="inValue">The in value.</param>
    /// <param name="inPoint">The in point.</param>
    /// <returns>Point.</returns>
    public static PointF4D operator *(float inValue, PointF4D inPoint) {
      return new PointF4D(inValue * inPoint.X, inValue * inPoint.Y, inValue * inPoint.Z, inValue * inPoint.W);
    }

    /// <summary>
    /// Implements the * operator.
    /// </summary>
    /// <param name="inPoint">The in point.</param>
    /// <param name="inValue">The in value.</param>
    /// <returns>Point.</returns>
    public static PointF4D operator *(PointF4D inPoint, float inValue) {
      return new PointF4D(inValue * inPoint.X, inValue * inPoint.Y, inValue * inPoint.Z, inValue * inPoint.W);
    }

    /// <summary>
    /// Implements the / operator.
    /// </summary>
    /// <param name="inPoint">The in point.</param>
    /// <param name="inValue">The in value.</param>
    /// <returns>Point.</returns>
    public static PointF4D operator /(PointF4D inPoint, float inValue) {
      // A divisor within 1e-09 of zero counts as zero and throws rather than producing infinities.
      if (inValue.EqualsWithTol(0.0f, 1e-09f)) {
        throw new DivideByZeroException();
      }

      // Computing the reciprocal once turns four divisions into four multiplications. Results can
      // differ from true division in the last bit.
      float k = 1f / inValue;
      return new PointF4D(inPoint.X * k, inPoint.Y * k, inPoint.Z * k, inPoint.W * k);
    }

    /// <summary>
    /// Implements the + operator.
    /// </summary>
    /// <param name="inP1">The in p1.</param>
    /// <param name="inP2">The in p2.</param>
    /// <returns>Point.</returns>
    public static PointF4D operator +(PointF4D inP1, PointF4D inP2) {
      return new PointF4D(inP1.X + inP2.X, inP1.Y + inP2.Y, inP1.Z + inP2.Z, inP1.W + inP2.W);
    }

    #region ApplyUnits

    /// <summary>
    /// Applies the given units.
    /// </summary>
    /// <param name="inConfiguration">The InConfiguration.</param>
    /// <returns>System.Boolean.</returns>
    public bool ApplyUnits(UnitsConfiguration inConfiguration) {
      // All four components are scaled by the same length factor, W included. The factor is cast
      // from double to float first.
      float factor = (float)inConfiguration.LengthFactorFromUnit();
      X *= factor;
      Y *= factor;
      Z *= factor;
      W *= factor;
      return true;
    }
    #endregion

    #region Parse
    /// <summary>
    /// Point parser.
    /// </summary>
    /// <param name="inString">The in InString.</param>
    /// <returns>Point</returns>
    public static PointF4D Parse(string inString) {
      // If the string does not split into exactly four fields, every component stays negative
      // infinity instead of throwing. Callers need to check for that.
      float x = float.NegativeInfinity;
      float y = float.NegativeInfinity;
      float z = float.NegativeInfinity;
      float w = float.NegativeInfinity;
      var sanitized = inString;
      // Brackets and all spaces are removed, so both the ToString layout and a bare "x;y;z;w" are
      // accepted.
      if (sanitized.StartsWith(nameof(PointF4D), StringComparison.Ordinal)) {
        sanitized = sanitized.Substring(nameof(PointF4D).Length);
      }
      sanitized = sanitized.Replace("(", "");
      sanitized = sanitized.Replace(")", "");
      sanitized = sanitized.Replace(" ", "");
      var strings = sanitized.Split(Separator);
      if (strings != null && strings.Length == 4) {
        // A field that is not a number still throws FormatException from float.Parse. A null input
        // string throws before this, at Replace.
        x = float.Parse(strings[0], CultureInfo.InvariantCulture);
        y = float.Parse(strings[1], CultureInfo.InvariantCulture);
        z = float.Parse(strings[2], CultureInfo.InvariantCulture);
        w = float.Parse(strings[3], CultureInfo.InvariantCulture);
      }

      return new PointF4D(x, y, z, w);
    }
    #endregion

    #region CoincidesWith
    /// <summary>
    /// Coincides the with.
    /// </summary>
    /// <param name="inPoint">The in point.</param>
    /// <returns>True or false.</returns>
    public bool CoincidesWith(PointF4D inPoint) {
      // The default tolerance is passed through to the overload below, which squares it.
      return CoincidesWith(inPoint, 1e-18f);
    }

    /// <summary>
    /// Coincides the with.
    /// </summary>
    /// <param name="inPoint">The in point.</param>
    /// <param name="inTolerance">The in tolerance.</param>
    /// <returns>True or false.</returns>
    public bool CoincidesWith(PointF4D inPoint, float inTolerance) {
      float dx = X - inPoint.X;
      float dy = Y - inPoint.Y;
      float dz = Z - inPoint.Z;
      float dw = W - inPoint.W;
      // The squared distance is compared with the squared tolerance, which avoids a square root.
      // The comparison is strict, so a distance exactly equal to the tolerance does not coincide.
      return ((dx * dx) + (dy * dy) + (dz * dz) + (dw * dw)) < (inTolerance * inTolerance);
    }
    #endregion

    #region Distance
    /// <summary>
    /// Gets the square distance.
    /// </summary>
    /// <param name="inPoint">The in point.</param>
    /// <returns>Distance.</returns>
    public float GetSqrDistance(PointF4D inPoint) {
      float dx = X - inPoint.X;
      float dy = Y - inPoint.Y;
      float dz = Z - inPoint.Z;
      float dw = W - inPoint.W;
      
      // The sum is kept squared for cheap comparisons. GetDistance takes the root.
      return ((dx * dx) + (dy * dy) + (dz * dz) + (dw * dw));
    }

    /// <summary>
    /// Gets the distance.
    /// </summary>
    /// <param name="inPoint">The in point.</param>
    /// <returns>Distance.</returns>
    public float GetDistance(PointF4D inPoint) {
      // The square root is taken in double and cast back to float.
      return (float)Math.Sqrt(GetSqrDistance(inPoint));
    }
    #endregion

    #region GetKnownType
    ///<summary>
    /// Needed to serialize the inner points
    ///</summary>
    [Preserve]
    static IEnumerable<Type> GetKnownType() {
      // This supplies DataContract known types from the application-wide factory.
      // ApplicationContext.Current must be initialised first.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    #endregion

    #region IKnownObject Members
    /// <summary>
    /// Gets the type identifier.
    /// </summary>
    /// <returns>Guid.</returns>
    public Guid GetTypeIdentifier() {
      return TypeIdentifier;
    }
    /// <summary>
    /// Gets the instantiate known object delegate.
    /// </summary>
    /// <returns>InstanciateKnownObjectDelegate.</returns>
    public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
      return delegate {
        // Returns the zero point, which is then filled by Read.
        return new PointF4D();
      };
    }
    /// <summary>
    /// Gets the instantiate with reader known object delegate.
    /// </summary>
    /// <returns>InstanciateWithReaderKnownObjectDelegate.</returns>
    public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
      return delegate (IReader reader) {
        return new PointF4D(reader);
      };
    }
    /// <summary>
    /// Gets the known types.
    /// </summary>
    /// <returns>Known types.</returns>
    public Type[] GetKnownTypes() {
      return new[] { typeof(PointF4D) };
    }
    #endregion

    #region IEquatable<PointF4D> Members
    /// <summary>
    /// Equalses the specified other.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns><c>true</c> if it has the same values; otherwise, <c>false</c>.</returns>
    public bool Equals(PointF4D other) {
      // Components are compared one at a time with the default tolerance of EqualsWithTol,
      // stopping at the first mismatch.
      if (!X.EqualsWithTol(other.X)) {
        return false;
      }

      if (!Y.EqualsWithTol(other.Y)) {
        return false;
      }

      if (!Z.EqualsWithTol(other.Z)) {
        return false;
      }

      if (!W.EqualsWithTol(other.W)) {
        return false;
      }

      return true;
  }
  #endregion
  #region IWritable Members
  /// <summary>
  /// Write the values on the writer.
  /// </summary>
  /// <param name="inWriter">The in writer.</param>
  /// <returns>The total number of bytes written.</returns>
  public long Write(IWriter inWriter) {
    // The returned size is the sum of the four writes. The keys and order must match Read and the
    // reader constructor.
    long result = inWriter.WriteFloat("X", X);
    result += inWriter.WriteFloat("Y", Y);
    result += inWriter.WriteFloat("Z", Z);
    result += inWriter.WriteFloat("W", W);
    return result;
  }
  #endregion

  #region IReadable Members
  /// <summary>
  /// Read values from the reader.
  /// </summary>
  /// <param name="inReader">The in reader.</param>
  public void Read(IReader inReader) {
    // Read overwrites all four components from the keys used by Write.
    X = inReader.ReadFloat("X");
    Y = inReader.ReadFloat("Y");
    Z = inReader.ReadFloat("Z");
    W = inReader.ReadFloat("W");
  }

  /// <summary>
  /// Perform action after the values are read from the reader.
  /// </summary>
  /// <param name="inReader">The in reader.</param>
  public void AfterRead(IReader inReader) {
  }
  #endregion  
}
}
