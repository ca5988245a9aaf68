using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Attributes;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// Represents a point object with cartesian coordinates.
    /// </summary>
    [DebuggerDisplay("({X}, {Y}, {Z})")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public struct PointF : IEquatable<PointF>, IKnownObject, IWritable, IReadable
    {

        /// <summary>
        /// X Coordinate
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0f)]
        [XmlAttribute("X")]
        public Single X;

        /// <summary>
        /// Y Coordinate
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0f)]
        [XmlAttribute("Y")]
        public Single Y;

        /// <summary>
        /// Z Coordinate
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(0.0f)]
        [XmlAttribute("Z")]
        public Single Z;

        /// <summary>
        /// Is point at Positive Infinity
        /// </summary>
        public Boolean IsPositiveInfinity => X.Equals(Single.PositiveInfinity) && Y.Equals(Single.PositiveInfinity) && Z.Equals(Single.PositiveInfinity);

        /// <summary>
        /// Is point at Negative Infinity
        /// </summary>
        public Boolean IsNegativeInfinity => X.Equals(Single.NegativeInfinity) && Y.Equals(Single.NegativeInfinity) && Z.Equals(Single.NegativeInfinity);

        /// <summary>
        /// Value Separator
        /// </summary>
        public static readonly Char Separator = ';';

        /// <summary>
        /// Zero Point
        /// </summary>
        public static readonly PointF P0 = new PointF(0.0f, 0.0f, 0.0f);

        /// <summary>
        /// Positive Infinity Point
        /// </summary>
        public static readonly PointF PositiveInfinity = new PointF(Single.PositiveInfinity, Single.PositiveInfinity, Single.PositiveInfinity);

        /// <summary>
        /// Negative Infinity Point
        /// </summary>
        public static readonly PointF NegativeInfinity = new PointF(Single.NegativeInfinity, Single.NegativeInfinity, Single.NegativeInfinity);

        /// <summary>
        /// North Pole Point
        /// </summary>
        public static readonly PointF NorthPole = new PointF(0.0f, 0.0f, 1.0f);

        /// <summary>
        /// Type Identifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("382F5F13-A462-45B3-B208-7B239D727D56");

        #region Constructors

        /// <summary>
        /// Constructor by Coordinates
        /// </summary>
        /// <param name="inX"> X Coordinate</param>
        /// <param name="inY"> Y Coordinate</param>
        /// <param name="inZ"> Z Coordinate</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PointF(Single inX, Single inY, Single inZ)
        {
            // Fields are assigned directly, with no normalisation or validation, so infinities and
            // NaN are stored as given.
            this.X = inX;
            this.Y = inY;
            this.Z = inZ;
        }

        /// <summary>
        /// Constructor by Point
        /// </summary>
        /// <param name="inPoint"> Source Point</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PointF(Point inPoint)
        {
            // Narrowing to single precision rounds the coordinates, and values beyond the Single
            // range become infinity.
            this.X = (Single)inPoint.X;
            this.Y = (Single)inPoint.Y;
            this.Z = (Single)inPoint.Z;
        }

        /// <summary>
        /// Constructor by Reader
        /// </summary>
        /// <param name="inReader">Reader</param>
        [SuppressMessage("GalriVo.GlobalCodeAnalyzer", "Core0003:AvoidConstructorOverloadsWithSameNameOfParameters")]
        private PointF(IReader inReader)
        {
            // The reading order X, Y, Z must match the order used by Write.
            this.X = inReader.ReadFloat(nameof(this.X));
            this.Y = inReader.ReadFloat(nameof(this.Y));
            this.Z = inReader.ReadFloat(nameof(this.Z));
        }

        /// <summary>
        /// Constructor by Copy
        /// </summary>
        /// <param name="inPoint"> Source Point</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PointF(PointF inPoint)
        {
            this.X = inPoint.X;
            this.Y = inPoint.Y;
            this.Z = inPoint.Z;
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Converts this point to string
        /// </summary>
        public override String ToString()
        {
            // The type name prefix and the current culture make this text unreadable by Parse. Use
            // the overload with invariant culture to round-trip.
            return nameof(PointF) + PointF.ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts this point to string
        /// </summary>
        /// <param name="inFormat"> Double Format</param>
        /// <param name="inFormatProvider"> Format Provider</param>
        public String ToString(String inFormat, IFormatProvider inFormatProvider)
        {
            return PointF.ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Converts this point to string
        /// </summary>
        /// <param name="inPoint">Pointparameter</param>
        /// <param name="inFormat">Doubleformatparameter</param>
        /// <param name="inFormatProvider">Formatproviderparameter</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private static String ToString(PointF inPoint, String inFormat, IFormatProvider inFormatProvider)
        {
            // This produces "(X; Y; Z)" and must keep matching the three-part split that Parse
            // expects.
            StringBuilder lSb = new StringBuilder();
            lSb.Append("(");
            lSb.Append(inPoint.X.ToString(inFormat, inFormatProvider));
            lSb.Append(PointF.Separator);
            lSb.Append(" ");
            lSb.Append(inPoint.Y.ToString(inFormat, inFormatProvider));
            lSb.Append(PointF.Separator);
            lSb.Append(" ");
            lSb.Append(inPoint.Z.ToString(inFormat, inFormatProvider));
            lSb.Append(")");
            return lSb.ToString();
        }

        #endregion

        #region Equality

        /// <summary>
        /// Verifies if the specified object is equal to this point
        /// </summary>
        /// <param name="inObj">InObjparameter</param>
        /// <returns>Trueorfalse</returns>
        public override Boolean Equals(Object inObj)
        {
            // Only a boxed PointF matches. A PointF2D or a Point never compares equal.
            return (inObj is PointF lPoint) && this.Equals(lPoint);
        }

        /// <summary>
        /// Get Hash Code
        /// </summary>
        /// <returns>Hash Code</returns>
        [SuppressMessage("Microsoft.Usage", "CA2303:Do not hardcode locale specific strings if the application runs in languages other than the one the strings are written in", Justification = "Using GetHashCode on parameters to generate hashcode, not precise")]
        public override Int32 GetHashCode()
        {
            // Same scheme as the two-dimensional point with one more step. Points that are equal
            // within tolerance can still produce different hashes.
            const Int32 lSeed = 1009;
            const Int32 lFactor = 9176;
            const Single lResolution = 1000.0f;

            Int32 lFinalHashCode = lSeed;

            lFinalHashCode = (lFinalHashCode * lFactor) + (this.X * lResolution).GetFastHashCode();
            lFinalHashCode = (lFinalHashCode * lFactor) + (this.Y * lResolution).GetFastHashCode();
            lFinalHashCode = (lFinalHashCode * lFactor) + (this.Z * lResolution).GetFastHashCode();

            return lFinalHashCode;
        }

        #endregion

        #region Operators
        /// <summary>
        /// Equality Operator
        /// </summary>
        /// <param name="inObj1">First Point</param>
        /// <param name="inObj2">Second Point</param>
        /// <returns>True if equal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Boolean operator ==(PointF inObj1, PointF inObj2)
        {
            // Tolerance-based equality, so this operator is not transitive.
            return inObj1.Equals(inObj2);
        }

        /// <summary>
        /// In Equality Operator
        /// </summary>
        /// <param name="inObj1">First Point</param>
        /// <param name="inObj2">Second Point</param>
        /// <returns>False if equal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Boolean operator !=(PointF inObj1, PointF inObj2)
        {
            return !inObj1.Equals(inObj2);
        }

        /// <summary>
        /// Opposite Operator
        /// </summary>
        /// <param name="inP">Source Point</param>
        /// <returns>Opposite Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF operator -(PointF inP)
        {
            return new PointF(-inP.X, -inP.Y, -inP.Z);
        }

        /// <summary>
        /// Substraction Operator
        /// </summary>
        /// <param name="inP1">First Point</param>
        /// <param name="inP2">Second Point</param>
        /// <returns>Subtracted Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF operator -(PointF inP1, PointF inP2)
        {
            return new PointF(inP1.X - inP2.X, inP1.Y - inP2.Y, inP1.Z - inP2.Z);
        }

        /// <summary>
        /// Substraction Operator
        /// </summary>
        /// <param name="inP">Point</param>
        /// <param name="inV">Vector</param>
        /// <returns>Substracted Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF operator -(PointF inP, VectorF inV)
        {
            return new PointF(inP.X - inV.X, inP.Y - inV.Y, inP.Z - inV.Z);
        }

        /// <summary>
        /// Product operator
        /// </summary>
        /// <param name="inValue">Source Value</param>
        /// <param name="inPoint">Source Point</param>
        /// <returns>Result Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF operator *(Single inValue, PointF inPoint)
        {
            return new PointF(inValue * inPoint.X, inValue * inPoint.Y, inValue * inPoint.Z);
        }

        /// <summary>
        /// Product Operator
        /// </summary>
        /// <param name="inPoint">Source Point</param>
        /// <param name="inValue">Source Value</param>
        /// <returns>Result Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF operator *(PointF inPoint, Single inValue)
        {
            return new PointF(inValue * inPoint.X, inValue * inPoint.Y, inValue * inPoint.Z);
        }

        /// <summary>
        /// Quotient operator
        /// </summary>
        /// <param name="inPoint">Source Point</param>
        /// <param name="inValue">Source Value</param>
        /// <returns>Result Point</returns>
        public static PointF operator /(PointF inPoint, Single inValue)
        {
            // Divisors within 1e-9 of zero throw DivideByZeroException.
            if (inValue.EqualsWithTol(0.0f, 1e-9f))
            {
                throw new DivideByZeroException();
            }

            Single lInvValue = 1.0f / inValue;
            return new PointF(inPoint.X * lInvValue, inPoint.Y * lInvValue, inPoint.Z * lInvValue);
        }

        /// <summary>
        /// Addition Operator
        /// </summary>
        /// <param name="inP1">First Point</param>
        /// <param name="inP2">Second Point</param>
        /// <returns>Added Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF operator +(PointF inP1, PointF inP2)
        {
            return new PointF(inP1.X + inP2.X, inP1.Y + inP2.Y, inP1.Z + inP2.Z);
        }

        /// <summary>
        ///  Last Point-First Point operator
        /// </summary>
        /// <param name="inPoint1">Starting Point</param>
        /// <param name="inPoint2">Ending Point</param>
        /// <returns>Vector</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static VectorF operator |(PointF inPoint1, PointF inPoint2)
        {
            // Gives the vector from the left operand to the right operand.
            return new VectorF(inPoint2.X - inPoint1.X, inPoint2.Y - inPoint1.Y, inPoint2.Z - inPoint1.Z);
        }

        /// <summary>
        /// Addition Operator
        /// </summary>
        /// <param name="inP">Point</param>
        /// <param name="inV">Vector</param>
        /// <returns>Added Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF operator +(PointF inP, VectorF inV)
        {
            return new PointF(inP.X + inV.X, inP.Y + inV.Y, inP.Z + inV.Z);
        }

        /// <summary>
        /// X, Y, Z Coordinates Accessor
        /// </summary>
        /// <param name="i">the index (0: X, 1: Y, 2: Z)</param>
        /// <returns> scalar</returns>
        [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers")]
        public Single this[Int32 i]
        {
            // Indexes 0 to 2 are valid. Any other value throws IndexOutOfRangeException.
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
                        this.X = value;
                        break;
                    case 1:
                        this.Y = value;
                        break;
                    case 2:
                        this.Z = value;
                        break;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }

        #endregion

        #region Units
        /// <summary>
        /// Apply Units
        /// </summary>
        /// <param name="inConfiguration">UnitsConfiguration</param>
        /// <returns></returns>
        public Boolean ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Scales in place with no guard against being applied twice. The method always returns
            // true.
            Single lFactor = (Single)inConfiguration.LengthFactorFromUnit();
            this.X *= lFactor;
            this.Y *= lFactor;
            this.Z *= lFactor;
            return true;
        }
        #endregion

        #region Parse

        /// <summary>
        /// Parses the point from string
        /// </summary>
        /// <param name="inString">InStringparameter</param>
        /// <returns>Point</returns>
        public static PointF Parse(String inString)
        {
            // On a part count other than three, the result is NegativeInfinity on all axes, which
            // IsNegativeInfinity detects.
            Single lX = Single.NegativeInfinity;
            Single lY = Single.NegativeInfinity;
            Single lZ = Single.NegativeInfinity;

            var sanitized = inString;
            sanitized = sanitized.Replace("(", "");
            sanitized = sanitized.Replace(")", "");
            sanitized = sanitized.Replace(" ", "");

            var lStrItems = sanitized.Split(new[] { PointF.Separator });

            // Two-dimensional text such as "(1; 2)" gives two parts and falls through to
            // NegativeInfinity.
            if (lStrItems != null && lStrItems.Length == 3)
            {
                lX = Single.Parse(lStrItems[0], CultureInfo.InvariantCulture);
                lY = Single.Parse(lStrItems[1], CultureInfo.InvariantCulture);
                lZ = Single.Parse(lStrItems[2], CultureInfo.InvariantCulture);
            }

            return new PointF(lX, lY, lZ);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Norm
        /// </summary>
        public Single Norm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (Single)Math.Sqrt((Double)((this.X * this.X) + (this.Y * this.Y) + (this.Z * this.Z))); }
        }

        /// <summary>
        /// Epsilon² Norm
        /// </summary>
        public Single SqrNorm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (this.X * this.X) + (this.Y * this.Y) + (this.Z * this.Z); }
        }

        /// <summary>
        /// Checks Equality with the given point (considering COINCIDENCE_THRESHOLD)
        /// </summary>
        /// <param name="inPoint">Point</param>
        /// <returns>True if the points coincides</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Boolean CoincidesWith(PointF inPoint)
        {
            Single lDx = this.X - inPoint.X;
            Single lDy = this.Y - inPoint.Y;
            Single lDz = this.Z - inPoint.Z;
            // The threshold 1e-18 is squared, which corresponds to a distance of 1e-9. This is far
            // below single-precision resolution, so in practice this test behaves almost like
            // exact equality, unlike the looser 2D version.
            return (lDx * lDx) + (lDy * lDy) + (lDz * lDz) < Maths.Tolerances.Length2;
        }

        /// <summary>
        /// Checks Equality with the given point (with tolerance)
        /// </summary>
        /// <param name="inPoint">Point</param>
        /// <param name="inTolerance">inTolerance</param>
        /// <returns>True if the points coincide</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Boolean CoincidesWith(PointF inPoint, Single inTolerance)
        {
            Single lDx = this.X - inPoint.X;
            Single lDy = this.Y - inPoint.Y;
            Single lDz = this.Z - inPoint.Z;
            // The tolerance is a distance and is squared here. The comparison is strict.
            return (lDx * lDx) + (lDy * lDy) + (lDz * lDz) < inTolerance * inTolerance;
        }

        /// <summary>
        /// Gets the angle in radiants between the vector (DIRECTION OF THIS POINT RELATIVATELY TO THE GLOBAL ORIGIN) and the vector (THE POINT GIVEN)
        /// </summary>
        /// <param name="inPoint1">Point</param>
        /// <param name="inPoint2">Point</param> 
        /// <returns>Angle (rad)</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single GetAngle(PointF inPoint1, PointF inPoint2)
        {
            // Measures the angle at this point, between the directions toward the first point and
            // toward the second point.
            return (this | inPoint1).GetAngle(this | inPoint2);
        }

        /// <summary>
        /// Gets the angle in radiants between the vector (DIRECTION OF THIS POINT RELATIVATELY TO THE POINT GIVEN) and the vector (THE POINT GIVEN)
        /// </summary>
        /// <param name="inPoint1">Point 1</param>
        /// <param name="inPoint2">Point 2</param>        
        /// <param name="inNormalVector">Normal Vector</param>
        /// <returns>Angle (rad)</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single GetAngle(PointF inPoint1, PointF inPoint2, VectorF inNormalVector)
        {
            // The normal vector is passed to VectorF.GetAngle together with both direction
            // vectors.
            return (this | inPoint1).GetAngle(this | inPoint2, inNormalVector);
        }

        /// <summary>
        /// Gets the square distance to the given point
        /// </summary>
        /// <param name="inPoint">Point</param>
        /// <returns>Square Distance</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single GetSqrDistance(PointF inPoint)
        {
            Single lDx = this.X - inPoint.X;
            Single lDy = this.Y - inPoint.Y;
            Single lDz = this.Z - inPoint.Z;
            return (lDx * lDx) + (lDy * lDy) + (lDz * lDz);
        }

        /// <summary>
        ///  Gets the distance to the given point
        /// </summary>
        /// <param name="inPoint">Point</param>
        /// <returns>Distance</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single GetDistance(PointF inPoint)
        {
            Single lSqrDist = this.GetSqrDistance(inPoint);
            return (Single)Math.Sqrt(lSqrDist);
        }

        /// <summary>
        /// Gets the cylindrical coordinates of this point
        /// </summary>
        /// <param name="outR"> Radius</param>
        /// <param name="outA"> Angle</param>
        /// <param name="outZ"> Elevation</param>
        public void GetCylindricalCoordinates(out Single outR, out Single outA, out Single outZ)
        {
            outR = (Single)Math.Sqrt(this.X * this.X + this.Y * this.Y);

            // On the Z axis the angle is undefined and set to 0, while the elevation is still
            // returned.
            if (outR.EqualsWithTol(0.0f))
            {
                // singular point
                outA = 0.0f;
            }
            else
            {
                // The angle range is [0, 2Pi). Values with negative Y map to (Pi, 2Pi).
                outA = (Single)Math.Acos(this.X / outR);
                if (!outA.EqualsWithTol(0.0f) && !this.Y.EqualsWithTol(0.0f) && this.Y < 0.0)
                {
                    outA = (Single)(2 * Math.PI - outA);
                }
            }
            outZ = this.Z;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Transforms this point coordinates by the input matrix
        /// </summary>
        /// <param name="inMatrix"> Source Matrix</param>
        public void Transform(Matrix4x4F inMatrix)
        {
            // The identity check skips the homogeneous divide, so the coordinates stay exactly as
            // they are.
            if (inMatrix.IsIdentity)
            {
                return;
            }

            // The point is treated as a row vector, with translation in M41..M43 and perspective
            // in the fourth column. When w is 0 the result is infinite or NaN, and there is no
            // guard against it.
            Single lInvW = 1.0f / (this.X * inMatrix.M14 + this.Y * inMatrix.M24 + this.Z * inMatrix.M34 + inMatrix.M44);

            // All three results are computed from the original coordinates before any field is
            // written, so the order of the writes does not matter.
            Single lPnx = this.X * inMatrix.M11 + this.Y * inMatrix.M21 + this.Z * inMatrix.M31 + inMatrix.M41;
            Single lPny = this.X * inMatrix.M12 + this.Y * inMatrix.M22 + this.Z * inMatrix.M32 + inMatrix.M42;
            Single lPnz = this.X * inMatrix.M13 + this.Y * inMatrix.M23 + this.Z * inMatrix.M33 + inMatrix.M43;
            this.X = lInvW * lPnx;
            this.Y = lInvW * lPny;
            this.Z = lInvW * lPnz;
        }

        /// <summary>
        /// Translates this point by the input translation vector
        /// </summary>
        /// <param name="inTranslation"> Source Translation Vector</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Shift(VectorF inTranslation)
        {
            this.X += inTranslation.X;
            this.Y += inTranslation.Y;
            this.Z += inTranslation.Z;
        }

        /// <summary>
        /// Transforms the point coordinates by the input matrix
        /// </summary>
        /// <param name="inPoint"> Source Point</param>
        /// <param name="matrix"> Source Matrix</param>
        /// <returns> Transformed Point</returns>
        public static PointF Transform(PointF inPoint, Matrix4x4F matrix)
        {
            if (matrix.IsIdentity)
            {
                return inPoint;
            }

            // Same homogeneous row-vector transform as the instance method, but it returns a new
            // point instead of changing the input.
            Single lInvW = 1.0f / (inPoint.X * matrix.M14 + inPoint.Y * matrix.M24 + inPoint.Z * matrix.M34 + matrix.M44);

            Single lPnx = inPoint.X * matrix.M11 + inPoint.Y * matrix.M21 + inPoint.Z * matrix.M31 + matrix.M41;
            Single lPny = inPoint.X * matrix.M12 + inPoint.Y * matrix.M22 + inPoint.Z * matrix.M32 + matrix.M42;
            Single lPnz = inPoint.X * matrix.M13 + inPoint.Y * matrix.M23 + inPoint.Z * matrix.M33 + matrix.M43;
            return new PointF(lInvW * lPnx, lInvW * lPny, lInvW * lPnz);
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Linear Interpolation
        /// </summary>
        /// <param name="inPoint1">First Point</param>
        /// <param name="inPoint2">Second Point</param>
        /// <param name="inWeight">Interpolation Value</param>
        /// <returns>Interpolated Point</returns>
        public static PointF Lerp(PointF inPoint1, PointF inPoint2, Single inWeight)
        {
            // The weight is not clamped. Values outside [0, 1] extrapolate.
            return new PointF(
                inPoint1.X + (inPoint2.X - inPoint1.X) * inWeight,
                inPoint1.Y + (inPoint2.Y - inPoint1.Y) * inWeight,
                inPoint1.Z + (inPoint2.Z - inPoint1.Z) * inWeight);
        }
        #endregion

        #region Other Methods
        /// <summary>
        /// Rotate the point
        /// </summary>
        /// <param name="inCenter">Center of rotation</param>
        /// <param name="inAngle">Angle of rotation</param>
        public void Rotate(PointF inCenter, Double inAngle)
        {
            // Rotation happens in the XY plane around the center's X and Y. Z is never changed,
            // and the center's Z is ignored.
            Single lSin = (Single)Math.Sin(inAngle);
            Single lCos = (Single)Math.Cos(inAngle);

            Single lX = this.X;
            Single lY = this.Y;

            lX -= inCenter.X;
            lY -= inCenter.Y;

            Single lX1 = lX * lCos - lY * lSin;
            Single lY1 = lX * lSin + lY * lCos;

            lX = lX1 + inCenter.X;
            lY = lY1 + inCenter.Y;

            this.X = lX;
            this.Y = lY;
        }

        #endregion

        #region IKnownObject

        /// <summary>
        /// Provides KnownTypes for DataContract Serializer
        /// </summary>
        /// <returns></returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Requires ApplicationContext.Current to be initialised before DataContract
            // serialization.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the global unique identifier (guid) for this type
        /// </summary>
        public Guid GetTypeIdentifier()
        {
            // This identifier is stored with serialized data, so changing it breaks reading data
            // that was already saved.
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PointF();
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new PointF(reader);
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PointF) };
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines whether the parameter's value and this instance are the same.
        /// </summary>
        /// <param name="other">Point</param>
        /// <returns>bool</returns>
        public Boolean Equals(PointF other)
        {
            // Each axis is compared within the default tolerance of EqualsWithTol.
            if ((this.X.EqualsWithTol(other.X) == false)
                || (this.Y.EqualsWithTol(other.Y) == false)
                 || (this.Z.EqualsWithTol(other.Z) == false))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Write PointF using IWriter interface
        /// </summary>
        /// <param name="inWriter">IWriter</param>
        public Int64 Write(IWriter inWriter)
        {
            // Write order X, Y, Z must match Read and the reader constructor.
            Int64 lWrittenBytes = inWriter.WriteFloat(nameof(this.X), this.X);
            lWrittenBytes += inWriter.WriteFloat(nameof(this.Y), this.Y);
            lWrittenBytes += inWriter.WriteFloat(nameof(this.Z), this.Z);
            return lWrittenBytes;
        }

        /// <summary>
        /// Read PointF using IReader interface
        /// </summary>
        /// <param name="inReader">IReader</param>
        public void Read(IReader inReader)
        {
            this.X = inReader.ReadFloat(nameof(this.X));
            this.Y = inReader.ReadFloat(nameof(this.Y));
            this.Z = inReader.ReadFloat(nameof(this.Z));
        }

        /// <summary>
        /// Post-Read initialization using IReader interface
        /// </summary>
        /// <param name="inReader">IReader</param>
        public void AfterRead(IReader inReader)
        {
        }

        #endregion
    }
}
