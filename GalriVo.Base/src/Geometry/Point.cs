/*
 * Represents a 3D point as three public doubles and supports arithmetic with other points and
 * vectors, distances, angles, cylindrical coordinates and in-place matrix, rotation and shift
 * transforms. Equality and the == and != operators go through Equals, which compares each
 * coordinate with EqualsWithTol. The point also takes part in the program's own read/write scheme:
 * Write and Read use the names "X", "Y" and "Z", and the known-object members give a type
 * identifier and delegates that build a Point either empty or from an IReader. Text output and
 * Parse share the "(x; y; z)" layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.Types;

namespace GalriVo.Base.Geometry
{
    [DebuggerDisplay("({X}, {Y}, {Z})")]
	[DataContract]
	[KnownType("GetKnownType")]
	public struct Point : IPoint, ITransformable, 
		IEquatable<Point>, IWritable, IKnownObject, IReadable, IEnumerable<double>
	{
        /// <summary>
        /// Returned by GetTypeIdentifier so that the known-object machinery can tell Point apart
        /// from other types.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("A0294B8E-D71B-4736-88F6-8DB007438478");
        public readonly static char Separator = ';';

        /// <summary>
        /// Parse does not return this on malformed input. It returns NegativeInfinity instead,
        /// which callers can test with IsNegativeInfinity.
        /// </summary>
        public readonly static Point P0 = new Point(0, 0, 0);
        public readonly static Point PositiveInfinity = new Point(double.PositiveInfinity,  double.PositiveInfinity,  double.PositiveInfinity);
        public readonly static Point NegativeInfinity = new Point(double.NegativeInfinity,  double.NegativeInfinity,  double.NegativeInfinity);
		public readonly static Point NorthPole  = new Point(0, 0, 1);

        /// <summary>
        /// With EmitDefaultValue false, a zero coordinate is left out of DataContract output.
        /// DefaultValue(0.0) lets XmlSerializer skip a zero attribute as well.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [XmlAttribute("X"), DefaultValue(0.0)]
        public double X;
        [DataMember(EmitDefaultValue = false)]
        [XmlAttribute("Y"), DefaultValue(0.0)]
        public double Y;
        [DataMember(EmitDefaultValue = false)]
        [XmlAttribute("Z"), DefaultValue(0.0)]
        public double Z;

		#region Interface

		double IPoint.X {
			get { return X; }
		}

		double IPoint.Y {
			get { return Y; }
		}

		double IPoint.Z {
			get { return Z; }
		}
		#endregion

		/// <summary>
		/// These three values drive GetHashCode: seed starts the hash, factor multiplies the
		/// running total before each coordinate is added, and resolution scales each coordinate
		/// before it is hashed.
		/// </summary>
		private const int seed = 1009;
        private const int factor = 9176;
		private const double resolution = 1000;
    
		#region Queries


		public bool IsPositiveInfinity
		{
			get
			{
				// All three coordinates must be positive infinity. A point with only X infinite
				// returns false.
				return X == double.PositiveInfinity && Y == double.PositiveInfinity && Z == double.PositiveInfinity;
			}
		}

		public bool IsNegativeInfinity
		{
			get
			{
				return X == double.NegativeInfinity && Y == double.NegativeInfinity && Z == double.NegativeInfinity;
			}
		}

		#endregion

		#region Constructors

		public Point(double inX, double inY, double inZ)
		{
			X = inX;
			Y = inY;
			Z = inZ;
		}

		/// <summary>
		/// The float values widen to double without loss.
		/// </summary>
		public Point(float inX, float inY, float inZ)
		{
			X = inX;
			Y = inY;
			Z = inZ;
		}

		public Point(IPoint inPoint)
		{
			X = inPoint.X;
			Y = inPoint.Y;
			Z = inPoint.Z;
		}

        /// <summary>
        /// Reads the same three names, in the same order, as Read.
        /// GetInstanciateWithReaderKnownObjectDelegate uses it to build a point directly from a
        /// reader.
        /// </summary>
        private Point(IReader inReader)
        {
            X = inReader.ReadDouble( "X");
            Y = inReader.ReadDouble( "Y");
            Z = inReader.ReadDouble( "Z");
        }

		public Point(Point inPoint)
        {
            X = inPoint.X;
            Y = inPoint.Y;
            Z = inPoint.Z;
        }

        #endregion

        public static implicit operator Point(GpsCoordinates inGpsCoordinates)
        {
            // Latitude becomes X, longitude becomes Y, and Z is set to 0.
            return new Point(inGpsCoordinates.Latitude, inGpsCoordinates.Longitude, 0);
        }

        public static implicit operator Point(PointF inPoint)
        {
            return new Point(inPoint.X,
                inPoint.Y,
                (double)inPoint.Z);
        }

        /// <summary>
        /// Each conversion allocates a new three-element array in X, Y, Z order.
        /// </summary>
        public static implicit operator double[] (Point inPoint)
        {
            return new double[] { inPoint.X, inPoint.Y, inPoint.Z };
        }

        #region ToString

        public override string ToString()
        {
            // Uses three decimals and the current culture, so the point 1, 2, 3 gives
            // "Point(1.000; 2.000; 3.000)" when the culture uses a dot for decimals.
            return "Point" + ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return ToString(this, inFormat, inFormatProvider);
        }

        private static string ToString(Point inPoint, string inFormat, IFormatProvider inFormatProvider)
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.Append("(");
            stringBuilder.Append(inPoint.X.ToString(inFormat, inFormatProvider));

            stringBuilder.Append(Separator);
            stringBuilder.Append(" ");

            stringBuilder.Append(inPoint.Y.ToString(inFormat, inFormatProvider));

            stringBuilder.Append(Separator);
            stringBuilder.Append(" ");

            stringBuilder.Append(inPoint.Z.ToString(inFormat, inFormatProvider));

            stringBuilder.Append(")");

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Appends to the caller's builder instead of returning a string. It formats each
        /// coordinate through FormatLengths.FormatLength instead of through a format string.
        /// </summary>
        public void ToString(StringBuilder inStringBuilder)
        {
            inStringBuilder.Append("(");
            inStringBuilder.Append(FormatLengths.FormatLength(X));

            inStringBuilder.Append(Separator);
            inStringBuilder.Append(" ");

            inStringBuilder.Append(FormatLengths.FormatLength(Y));

            inStringBuilder.Append(Separator);
            inStringBuilder.Append(" ");

            inStringBuilder.Append(FormatLengths.FormatLength(Z));

            inStringBuilder.Append(")");
        }

        #endregion

        #region Operators

        public override bool Equals(object obj)
        {
            return (obj is Point &&
                    Equals((Point) obj));
        }

		/// <summary>
		/// Int arithmetic wraps on overflow in the default unchecked context. The hash starts at
		/// 1009, and before X is added it becomes 1009 * 9176 = 9,258,584. Each coordinate is
		/// multiplied by 1000 before its own hash is taken.
		/// </summary>
		public override int GetHashCode()
		{
			int hashCode = seed;
			hashCode = hashCode * factor + (X * resolution).GetHashCode();
			hashCode = hashCode * factor + (Y * resolution).GetHashCode();
			hashCode = hashCode * factor + (Z * resolution).GetHashCode();
			return hashCode;
		}

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator ==(Point obj1, Point obj2)
        {
            // Goes through the tolerance-based Equals, so two points can compare equal without
            // being bit-identical.
            return obj1.Equals( obj2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool operator !=(Point obj1, Point obj2)
        {
            return !obj1.Equals( obj2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point operator -(Point inP)
        {
            return new Point(-inP.X, -inP.Y, -inP.Z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point operator -(Point inP1, Point inP2)
        {
            return new Point(inP1.X - inP2.X, inP1.Y - inP2.Y, inP1.Z - inP2.Z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point operator -(Point inP, Vector inV)
        {
            return new Point(inP.X - inV.X, inP.Y - inV.Y, inP.Z - inV.Z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point operator *(double inValue, Point inPoint)
        {
            return new Point(inValue * inPoint.X, inValue * inPoint.Y, inValue * inPoint.Z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point operator *(Point inPoint, double inValue)
        {
            return new Point(inValue * inPoint.X, inValue * inPoint.Y, inValue * inPoint.Z);
        }

        /// <summary>
        /// Throws DivideByZeroException when the divisor is within 1e-9 of zero. Otherwise it
        /// computes one reciprocal and multiplies by it three times, so dividing (2, 4, 6) by 2
        /// gives (1, 2, 3).
        /// </summary>
        public static Point operator /(Point inPoint, double inValue)
        {
            if (inValue.EqualsWithTol( 0.0, 1e-9))
            {
                throw new DivideByZeroException();
            }
            var reciprocal = 1.0/inValue;
            return new Point(inPoint.X*reciprocal, inPoint.Y*reciprocal, inPoint.Z*reciprocal);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point operator + (Point inP1, Point inP2)
        {
            return new Point(inP1.X + inP2.X, inP1.Y + inP2.Y, inP1.Z + inP2.Z);
        }

        /// <summary>
        /// Returns the vector from the first point to the second: (1, 1, 0) | (4, 5, 0) gives (3,
        /// 4, 0).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Vector operator |(Point inPoint1, Point inPoint2)
        {
            return new Vector(inPoint2.X - inPoint1.X, inPoint2.Y - inPoint1.Y, inPoint2.Z - inPoint1.Z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point   operator +(Point inP, Vector inV)
        {
            return new Point(inP.X + inV.X, inP.Y + inV.Y, inP.Z + inV.Z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Point operator +(Point inP, UnitVector inV)
        {
            return new Point(inP.X + inV.X, inP.Y + inV.Y, inP.Z + inV.Z);
        }

        /// <summary>
        /// Changes the caller's array in place and returns that same array. The array needs at
        /// least three elements, or indexing it throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double[]   operator +(double[] inArray, Point inPoint)
        {
            inArray[0] += inPoint.X;
            inArray[1] += inPoint.Y;
            inArray[2] += inPoint.Z;
            return inArray;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static double[]   operator -(double[] inArray, Point inPoint)
        {
            inArray[0] -= inPoint.X;
            inArray[1] -= inPoint.Y;
            inArray[2] -= inPoint.Z;
            return inArray;
        }

        #endregion

        #region Properties
		/// <summary>
		/// Index 0 is X, 1 is Y and 2 is Z, and any other index throws IndexOutOfRangeException.
		/// Because Point is a struct, the setter changes only the variable it is called on.
		/// </summary>
		public double this[int i]
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				switch (i)
				{
					case 0:
						return X;
					case 1:
						return Y;
					case 2:
						return Z;
					default:
						throw new IndexOutOfRangeException();
				}
			}
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			set
			{
				switch (i)
				{
					case 0:
						X = value;
						break;
					case 1:
						Y = value;
						break;
					case 2:
						Z = value;
						break;
					default:
						throw new IndexOutOfRangeException();
				}
			}
		}
        #endregion

        #region IRoundable

        /// <summary>
        /// Multiplies all three coordinates by LengthFactorFromUnit in place and returns true.
        /// </summary>
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            double lengthFactor = inConfiguration.LengthFactorFromUnit();
            X = X * lengthFactor;
            Y = Y * lengthFactor;
            Z = Z * lengthFactor;
            return true;
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Strips the parentheses and the spaces, splits on Separator, and parses only an exact
        /// three-part result with the invariant culture: "(1.5; 2; 3)" gives 1.5, 2, 3. Any other
        /// part count returns NegativeInfinity, and a part that is not a number makes double.Parse
        /// throw. Unlike GpsCoordinates.Parse, this does not remove a leading type name, so the
        /// "Point" prefix written by ToString() is passed on to double.Parse.
        /// </summary>
        public static Point Parse(string inString)
        {
            var x =  double.NegativeInfinity;
            var y = double.NegativeInfinity;
            var z = double.NegativeInfinity;

            var sanitized = inString;
            sanitized = sanitized.Replace("(", "");
            sanitized = sanitized.Replace(")", "");
            sanitized = sanitized.Replace(" ", "");

            var values = sanitized.Split(Separator);
            if (values != null && values.Length == 3)
            {
                x = double.Parse(values[0], CultureInfo.InvariantCulture);
                y = double.Parse(values[1], CultureInfo.InvariantCulture);
                z = double.Parse(values[2], CultureInfo.InvariantCulture);
            }

            return new Point( x, y, z);
        }

        #endregion

        #region Metrics

        /// <summary>
        /// Gives the distance from the origin: (3, 4, 0) has norm 5 and SqrNorm 25.
        /// </summary>
        public double Norm
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				return Math.Sqrt(X*X + Y*Y + Z*Z); 
			}
		}

		public double SqrNorm
		{
			[MethodImpl(MethodImplOptions.AggressiveInlining)]
			get
			{
				return X*X + Y*Y + Z*Z;
			}
		}
        #endregion

        /// <summary>
        /// Compares the squared distance with Maths.Tolerances.Distance2, so no square root is
        /// taken.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CoincidesWith(Point inPoint)
        {
            var dx = X - inPoint.X;
            var dy = Y - inPoint.Y;
            var dz = Z - inPoint.Z;
            return (dx * dx + dy * dy + dz * dz) < Maths.Tolerances.Distance2;
        }

        /// <summary>
        /// Squares the tolerance so that it can be compared with the squared distance. A tolerance
        /// of 0.1 accepts points closer than 0.1 apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool CoincidesWith(Point inPoint, double inTolerance)
        {
            var dx = X - inPoint.X;
            var dy = Y - inPoint.Y;
            var dz = Z - inPoint.Z;
            return (dx * dx + dy * dy + dz * dz) < inTolerance * inTolerance;
        }

        /// <summary>
        /// Builds the vectors from this point to each argument and passes them to Vector.GetAngle,
        /// so this point is the vertex of the angle.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetAngle(Point inPoint1, Point inPoint2)
        {
            return (this | inPoint1).GetAngle(this | inPoint2);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetAngle(Point inPoint1, Point inPoint2, Vector inNormalVector)
        {
            return (this | inPoint1).GetAngle(this | inPoint2, inNormalVector);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetSqrDistance(Point inPoint)
        {
            var dx = X - inPoint.X;
            var dy = Y - inPoint.Y;
            var dz = Z - inPoint.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetDistance(Point inPoint)
        {
            return Math.Sqrt(GetSqrDistance(inPoint));
        }

        /// <summary>
        /// Takes the unsigned distance and negates it when the product of the vector from this
        /// point to inPoint with inVector is negative.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public double GetOrientedDistance(Point inPoint, UnitVector inVector)
        {
            var distance = GetDistance(inPoint);

            if((this | inPoint) * inVector < 0)
            {
                distance = -distance;
            }

            return distance;
        }
        #region Conversions

        /// <summary>
        /// outA comes from Acos, so it starts in the range 0 to pi. When Y is negative and not near
        /// zero, it is reflected to 2*pi minus that value. For example, (0, -1, 5) gives R 1, angle
        /// 3*pi/2 and Z 5. A point on the Z axis gets angle 0, since R is near zero there.
        /// </summary>
        public void GetCylindricalCoordinates(out double outR, out double outA, out double outZ)
        {
            outR = Math.Sqrt(X * X + Y * Y);

            if (outR.EqualsWithTol(0))
            {
                outA = 0.0;
            }
            else
            {
                outA = Math.Acos(X /outR);

                if (!outA.EqualsWithTol(0) && !Y.EqualsWithTol(0) && Y < 0)
                {
                    outA = 2 * Math.PI - outA;
                }
            }
            outZ = Z;
        }

        #endregion

        #region Transformation

        /// <summary>
        /// An identity matrix returns early and leaves the point unchanged. Otherwise w is the
        /// reciprocal of the homogeneous term built from M41 to M44, and each transformed
        /// coordinate is multiplied by it. When M41, M42 and M43 are zero and M44 is 1, w is 1.
        /// </summary>
        public void Transform(Matrix4x4 inMatrix)
        {
            if(inMatrix.IsIdentity)
            {
                return;
            }

            double w = 1/(X*inMatrix.M41 + Y*inMatrix.M42 + Z*inMatrix.M43 + inMatrix.M44);

            var x = X*inMatrix.M11 + Y*inMatrix.M21 + Z*inMatrix.M31 + inMatrix.M14;
            var y = X*inMatrix.M12 + Y*inMatrix.M22 + Z*inMatrix.M32 + inMatrix.M24;
            var z = X*inMatrix.M13 + Y*inMatrix.M23 + Z*inMatrix.M33 + inMatrix.M34;

            X = w*x;
            Y = w*y;
            Z = w*z;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Shift(Vector inTranslation)
        {
            X += inTranslation.X;
            Y += inTranslation.Y;
            Z += inTranslation.Z;
        }

        #endregion

        /// <summary>
        /// A weight of 0 returns the first point, 1 returns the second and 0.5 the midpoint.
        /// Weights outside 0 to 1 extrapolate along the same line.
        /// </summary>
        public static Point Lerp(Point inPoint1, Point inPoint2, double inWeight)
        {
            return new Point(
                inPoint1.X + (inPoint2.X - inPoint1.X)*inWeight,
                inPoint1.Y + (inPoint2.Y - inPoint1.Y)*inWeight,
                inPoint1.Z + (inPoint2.Z - inPoint1.Z)*inWeight);
        }

        /// <summary>
        /// Rotates in the XY plane about the X and Y of inCenter, by an angle in radians, and
        /// leaves Z unchanged. rotatedX is kept in a separate variable because the new y still
        /// needs the old x. Rotating (1, 0) about the origin by pi/2 gives about (0, 1).
        /// </summary>
        public void Rotate(Point inCenter, double inAngle)
        {
            var sin = Math.Sin(inAngle);
            var cos = Math.Cos(inAngle);

            var x = X - inCenter.X;
            var y = Y - inCenter.Y;

            var rotatedX = x*cos - y*sin;
            y = x*sin + y*cos;

            X = rotatedX + inCenter.X;
            Y = y + inCenter.Y;
        }

        /// <summary>
        /// Named by the KnownType attribute on this struct, this supplies every type registered in
        /// the current KnownObjectFactory to DataContract serialization.
        /// </summary>
        [Preserve]
		private static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		public Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			// Returns a delegate that builds a Point with all three coordinates at zero.
			return delegate { return new Point(); };
		}
		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return delegate(IReader reader) { return new Point(reader); };
		}

		public Type[] GetKnownTypes()
		{
			return new Type[] { typeof (Point) };
		}

		#region Members

        public bool Equals(Point other)
        {
            if (!X.EqualsWithTol(other.X)) return false;
            if (!Y.EqualsWithTol(other.Y)) return false;
            if (!Z.EqualsWithTol(other.Z)) return false;
            return true;
        }

        /// <summary>
        /// Returns the sum of the values returned by the three WriteDouble calls.
        /// </summary>
        public long Write(IWriter inWriter)
        {
            long value = inWriter.WriteDouble("X", X);
            value += inWriter.WriteDouble("Y", Y);
            value += inWriter.WriteDouble("Z", Z);

            return value;
        }

        /// <summary>
        /// Must read the same names that Write writes, or values would not round-trip.
        /// </summary>
        public void Read(IReader inReader)
        {
            X = inReader.ReadDouble("X");
            Y = inReader.ReadDouble("Y");
            Z = inReader.ReadDouble("Z");
        }

		public void AfterRead(IReader inReader)
		{
		}

        #endregion

		#region IEnumerable

        /// <summary>
        /// Yields X, Y and Z in the same order as the indexer and the double[] conversion.
        /// </summary>
        public IEnumerator<double> GetEnumerator()
        {
            yield return X;
            yield return Y;
            yield return Z;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
