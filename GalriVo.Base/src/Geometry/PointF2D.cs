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
    /// Represents a point object with cartesian coordinates without Z coordinate
    /// </summary>
    [DebuggerDisplay("({X}, {Y})")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public struct PointF2D : IEquatable<PointF2D>, IKnownObject, IWritable, IReadable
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
        /// Is point at Positive Infinity
        /// </summary>
        public Boolean IsPositiveInfinity => X.Equals(Single.PositiveInfinity) && Y.Equals(Single.PositiveInfinity);

        /// <summary>
        /// Is point at Negative Infinity
        /// </summary>
        public Boolean IsNegativeInfinity => X.Equals(Single.NegativeInfinity) && Y.Equals(Single.NegativeInfinity);

        /// <summary>
        /// Value Separator
        /// </summary>
        public static readonly Char Separator = ';';

        /// <summary>
        /// Zero Point
        /// </summary>
        public static readonly PointF2D P0 = new PointF2D(0.0f, 0.0f);

        /// <summary>
        /// Positive Infinity Point
        /// </summary>
        public static readonly PointF2D PositiveInfinity = new PointF2D(Single.PositiveInfinity, Single.PositiveInfinity);

        /// <summary>
        /// Negative Infinity Point
        /// </summary>
        public static readonly PointF2D NegativeInfinity = new PointF2D(Single.NegativeInfinity, Single.NegativeInfinity);

        /// <summary>
        /// Type Identifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("18E91B35-A6C5-4D33-84A4-620C0B630219");

        #region Constructors

        /// <summary>
        /// Constructor by Coordinates
        /// </summary>
        /// <param name="inX"> X Coordinate</param>
        /// <param name="inY"> Y Coordinate</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PointF2D(Single inX, Single inY)
        {
            // Field order has no effect on the result, because each field is assigned exactly once
            // from its own argument.
            this.X = inX;
            this.Y = inY;
        }

        /// <summary>
        /// Constructor by Reader
        /// </summary>
        /// <param name="inReader">Reader</param>
        private PointF2D(IReader inReader)
        {
            // X is read before Y and must stay in that order, because Write emits X first and the
            // reader takes the values in that order under these names.
            this.X = inReader.ReadFloat(nameof(this.X));
            this.Y = inReader.ReadFloat(nameof(this.Y));
        }

        /// <summary>
        /// Constructor by Copy
        /// </summary>
        /// <param name="inPoint"> Source Point</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public PointF2D(PointF2D inPoint)
        {
            this.X = inPoint.X;
            this.Y = inPoint.Y;
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Converts this point to string
        /// </summary>
        public override String ToString()
        {
            // The text is prefixed with the type name and uses the current culture, so it cannot
            // be read back by Parse, which expects invariant culture and no prefix. For example,
            // (1,5; 2) in a culture with a comma decimal separator carries an extra "PointF2D" in
            // front.
            return nameof(PointF2D) + PointF2D.ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts this point to string
        /// </summary>
        /// <param name="inFormat"> Double Format</param>
        /// <param name="inFormatProvider"> Format Provider</param>
        public String ToString(String inFormat, IFormatProvider inFormatProvider)
        {
            // Unlike ToString(), this output has no type name prefix, so Parse can read it back
            // when given the invariant culture and a format that keeps the values.
            return PointF2D.ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Converts this point to string
        /// </summary>
        /// <param name="inPoint">Pointparameter</param>
        /// <param name="inFormat">Doubleformatparameter</param>
        /// <param name="inFormatProvider">Formatproviderparameter</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        private static String ToString(PointF2D inPoint, String inFormat, IFormatProvider inFormatProvider)
        {
            // This produces "(X; Y)" with a space after the separator. Parse strips parentheses
            // and spaces before splitting on the separator, so it accepts exactly this shape.
            StringBuilder lSb = new StringBuilder();
            lSb.Append("(");
            lSb.Append(inPoint.X.ToString(inFormat, inFormatProvider));
            lSb.Append(PointF2D.Separator);
            lSb.Append(" ");
            lSb.Append(inPoint.Y.ToString(inFormat, inFormatProvider));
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
            // Only a boxed PointF2D can compare equal. Any other type, including a PointF with the
            // same X and Y, gives false.
            return (inObj is PointF2D lPoint2D) && this.Equals(lPoint2D);
        }

        /// <summary>
        /// Get Hash Code
        /// </summary>
        /// <returns>Hash Code</returns>
        [SuppressMessage("Microsoft.Usage", "CA2303:Do not hardcode locale specific strings if the application runs in languages other than the one the strings are written in", Justification = "Using GetHashCode on parameters to generate hashcode, not precise")]
        public override Int32 GetHashCode()
        {
            // Coordinates are scaled by 1000 before hashing, so values that differ by less than
            // about 0.001 tend to fall in the same bucket. Equality is tolerance based, so two
            // points that compare equal can still hash differently when they straddle a rounding
            // boundary.
            const Int32 lSeed = 1009;
            const Int32 lFactor = 9176;
            const Single lResolution = 1000.0f;

            Int32 lFinalHashCode = lSeed;

            // The running product is Int32 and is allowed to wrap on overflow in an unchecked
            // context. For example, 1009 * 9176 is already 9258584, and the next multiplication
            // exceeds the Int32 range.
            lFinalHashCode = (lFinalHashCode * lFactor) + (this.X * lResolution).GetFastHashCode();
            lFinalHashCode = (lFinalHashCode * lFactor) + (this.Y * lResolution).GetFastHashCode();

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
        public static Boolean operator ==(PointF2D inObj1, PointF2D inObj2)
        {
            // Both operators delegate to the tolerance-based Equals, so == is not transitive.
            // Small differences can chain across several points that each compare equal to the
            // next.
            return inObj1.Equals(inObj2);
        }

        /// <summary>
        /// In Equality Operator
        /// </summary>
        /// <param name="inObj1">First Point</param>
        /// <param name="inObj2">Second Point</param>
        /// <returns>False if equal</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static Boolean operator !=(PointF2D inObj1, PointF2D inObj2)
        {
            return !inObj1.Equals(inObj2);
        }

        /// <summary>
        /// Opposite Operator
        /// </summary>
        /// <param name="inP">Source Point</param>
        /// <returns>Opposite Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF2D operator -(PointF2D inP)
        {
            return new PointF2D(-inP.X, -inP.Y);
        }

        /// <summary>
        /// Substraction Operator
        /// </summary>
        /// <param name="inP1">First Point</param>
        /// <param name="inP2">Second Point</param>
        /// <returns>Subtracted Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF2D operator -(PointF2D inP1, PointF2D inP2)
        {
            return new PointF2D(inP1.X - inP2.X, inP1.Y - inP2.Y);
        }

        /// <summary>
        /// Substraction Operator
        /// </summary>
        /// <param name="inP">Point</param>
        /// <param name="inV">Vector</param>
        /// <returns>Substracted Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF2D operator -(PointF2D inP, VectorF2D inV)
        {
            return new PointF2D(inP.X - inV.X, inP.Y - inV.Y);
        }

        /// <summary>
        /// Product operator
        /// </summary>
        /// <param name="inValue">Source Value</param>
        /// <param name="inPoint">Source Point</param>
        /// <returns>Result Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF2D operator *(Single inValue, PointF2D inPoint)
        {
            return new PointF2D(inValue * inPoint.X, inValue * inPoint.Y);
        }

        /// <summary>
        /// Product Operator
        /// </summary>
        /// <param name="inPoint">Source Point</param>
        /// <param name="inValue">Source Value</param>
        /// <returns>Result Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF2D operator *(PointF2D inPoint, Single inValue)
        {
            return new PointF2D(inValue * inPoint.X, inValue * inPoint.Y);
        }

        /// <summary>
        /// Quotient operator
        /// </summary>
        /// <param name="inPoint">Source Point</param>
        /// <param name="inValue">Source Value</param>
        /// <returns>Result Point</returns>
        public static PointF2D operator /(PointF2D inPoint, Single inValue)
        {
            // Any divisor within 1e-9 of zero is refused, not just exact zero. Larger divisors use
            // one reciprocal and then two multiplications.
            if (inValue.EqualsWithTol(0.0f, 1e-9f))
            {
                throw new DivideByZeroException();
            }

            // Multiplying by the reciprocal can differ from dividing each coordinate directly in
            // the last bit of the single-precision result.
            Single lInvValue = 1.0f / inValue;
            return new PointF2D(inPoint.X * lInvValue, inPoint.Y * lInvValue);
        }

        /// <summary>
        /// Addition Operator
        /// </summary>
        /// <param name="inP1">First Point</param>
        /// <param name="inP2">Second Point</param>
        /// <returns>Added Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF2D operator +(PointF2D inP1, PointF2D inP2)
        {
            return new PointF2D(inP1.X + inP2.X, inP1.Y + inP2.Y);
        }

        /// <summary>
        ///  Last Point-First Point operator
        /// </summary>
        /// <param name="inPoint1">Starting Point</param>
        /// <param name="inPoint2">Ending Point</param>
        /// <returns>Vector</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static VectorF2D operator |(PointF2D inPoint1, PointF2D inPoint2)
        {
            // Operand order matters: a | b gives the vector from a to b, that is b minus a. For
            // example, (1,1) | (4,5) gives (3,4).
            return new VectorF2D(inPoint2.X - inPoint1.X, inPoint2.Y - inPoint1.Y);
        }

        /// <summary>
        /// Addition Operator
        /// </summary>
        /// <param name="inP">Point</param>
        /// <param name="inV">Vector</param>
        /// <returns>Added Point</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PointF2D operator +(PointF2D inP, VectorF2D inV)
        {
            return new PointF2D(inP.X + inV.X, inP.Y + inV.Y);
        }

        /// <summary>
        /// X, Y Coordinates Accessor
        /// </summary>
        /// <param name="i">the index (0: X, 1: Y)</param>
        /// <returns> scalar</returns>
        [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers")]
        public Single this[Int32 i]
        {
            // Only indexes 0 and 1 are valid. Any other value throws IndexOutOfRangeException.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                switch (i)
                {
                    case 0:
                        return X;
                    case 1:
                        return Y;
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            // The setter changes this struct in place. On a copy, such as a value returned from a
            // property, the change is lost.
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
            // The struct is scaled in place, and the method always returns true. Calling it twice
            // applies the factor twice, so the caller must ensure units are applied only once.
            Single lFactor = (Single)inConfiguration.LengthFactorFromUnit();
            this.X *= lFactor;
            this.Y *= lFactor;
            return true;
        }
        #endregion

        #region Parse

        /// <summary>
        /// Parses the point from string
        /// </summary>
        /// <param name="inString">InStringparameter</param>
        /// <returns>Point</returns>
        public static PointF2D Parse(String inString)
        {
            // When the text does not split into exactly two parts, the result is NegativeInfinity
            // rather than an exception. Callers detect this with IsNegativeInfinity.
            Single lX = Single.NegativeInfinity;
            Single lY = Single.NegativeInfinity;

            var sanitized = inString;
            sanitized = sanitized.Replace("(", "");
            sanitized = sanitized.Replace(")", "");
            // Spaces are removed before splitting, so "( 1.5 ; 2 )" parses the same as "1.5;2".
            sanitized = sanitized.Replace(" ", "");

            var lStrItems = sanitized.Split(new[] { PointF2D.Separator });

            if (lStrItems != null && lStrItems.Length == 2)
            {
                // Values are parsed with invariant culture, so "1,5;2" splits into the two parts
                // "1,5" and "2". Malformed numbers throw from Single.Parse and are not mapped to
                // infinity.
                lX = Single.Parse(lStrItems[0], CultureInfo.InvariantCulture);
                lY = Single.Parse(lStrItems[1], CultureInfo.InvariantCulture);
            }

            return new PointF2D(lX, lY);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Norm
        /// </summary>
        public Single Norm
        {
            // The sum of squares is computed in single precision before it is widened, so very
            // large coordinates can overflow to infinity before the square root is taken.
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (Single)Math.Sqrt((Double)((this.X * this.X) + (this.Y * this.Y))); }
        }

        /// <summary>
        /// Epsilon² Norm
        /// </summary>
        public Single SqrNorm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return (this.X * this.X) + (this.Y * this.Y); }
        }

        /// <summary>
        /// Checks Equality with the given point (considering COINCIDENCE_THRESHOLD)
        /// </summary>
        /// <param name="inPoint">Point</param>
        /// <returns>True if the points coincides</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Boolean CoincidesWith(PointF2D inPoint)
        {
            Single lDx = this.X - inPoint.X;
            Single lDy = this.Y - inPoint.Y;
            // Squared distances below 1e-14, that is distances below about 1e-7, count as
            // coinciding. Far from the origin, single precision cannot resolve steps that small.
            return (lDx * lDx) + (lDy * lDy) < (Single)(Double)(1e-14);
        }

        /// <summary>
        /// Checks Equality with the given point (with tolerance)
        /// </summary>
        /// <param name="inPoint">Point</param>
        /// <param name="inTolerance">inTolerance</param>
        /// <returns>True if the points coincide</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Boolean CoincidesWith(PointF2D inPoint, Single inTolerance)
        {
            Single lDx = this.X - inPoint.X;
            Single lDy = this.Y - inPoint.Y;
            // The tolerance is a distance, not a squared distance; the comparison squares it. The
            // test is strict, so a distance exactly equal to the tolerance does not coincide.
            return (lDx * lDx) + (lDy * lDy) < inTolerance * inTolerance;
        }

        /// <summary>
        /// Gets the angle in radiants between the current vector and a line parallel to the global x two-dimensional axis
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single GetAngle()
        {
            // The result lies in (-Pi, Pi], and the angle is measured from the positive X axis.
            return (Single)Math.Atan2(this.Y, this.X);
        }
        /// <summary>
        /// Gets the angle in radiants between the current vector and the given one
        /// </summary>
        /// <param name="inPoint">PointF2D</param>
        /// <param name="inWantsOriented">true if wants an oriented angle (esxample: result must range [-Pi, +Pi] instead of [0. Pi])</param>        
        /// <returns>Angle (rad)</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single GetAngle(PointF2D inPoint, Boolean inWantsOriented)
        {
            // A zero vector on either side makes the normalising factor infinite, and the angle
            // comes out NaN.
            Double lNorm = 1.0 / Math.Sqrt(this.SqrNorm * inPoint.SqrNorm);
            Double lCosTheta = lNorm * (this.X * inPoint.X + this.Y * inPoint.Y);

            if (inWantsOriented)
            {
                Double lSinTheta = lNorm * (this.X * inPoint.Y - this.Y * inPoint.X);

                // Acos loses precision when the cosine is near ±1, so above 0.999 the angle is
                // taken from the sine through Asin instead. The sign of the sine chooses the side.
                if (Math.Abs(lCosTheta) < 0.999)
                {
                    if (lSinTheta < 0.0)
                    {
                        return (Single)(-Math.Acos(lCosTheta));
                    }

                    return (Single)Math.Acos(lCosTheta);
                }

                if (lCosTheta >= 0.0)
                {
                    return (Single)Math.Asin(lSinTheta);
                }

                if (lSinTheta < 0.0)
                {
                    // For vectors that are nearly opposite, the Asin result is mirrored about ±Pi.
                    // For example, with sin = -0.01 the result is about -Pi + 0.01.
                    return (Single)(-(Math.Asin(lSinTheta)) - Math.PI);
                }

                return (Single)(-(Math.Asin(lSinTheta)) + Math.PI);

            }
            else // wants non oriented angle
            {
                if (Math.Abs(lCosTheta) < 0.999)
                {
                    return (Single)Math.Acos(lCosTheta);
                }

                Double lSinTheta = lNorm * (this.X * inPoint.Y - this.Y * inPoint.X);

                if (lCosTheta < 0.0)
                {
                    // Nearly opposite vectors give Pi minus the small angle, so the result stays
                    // within [0, Pi].
                    return (Single)(Math.PI - Math.Abs(Math.Asin(lSinTheta)));
                }
                else
                {
                    return (Single)(Math.Abs(Math.Asin(lSinTheta)));
                }
            }
        }

        /// <summary>
        /// Gets the square distance to the given point
        /// </summary>
        /// <param name="inPoint">Point</param>
        /// <returns>Square Distance</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single GetSqrDistance(PointF2D inPoint)
        {
            Single lDx = this.X - inPoint.X;
            Single lDy = this.Y - inPoint.Y;
            return (lDx * lDx) + (lDy * lDy);
        }

        /// <summary>
        ///  Gets the distance to the given point
        /// </summary>
        /// <param name="inPoint">Point</param>
        /// <returns>Distance</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public Single GetDistance(PointF2D inPoint)
        {
            Single lSqrDist = this.GetSqrDistance(inPoint);
            return (Single)Math.Sqrt(lSqrDist);
        }

        /// <summary>
        /// Gets the cylindrical coordinates of this point
        /// </summary>
        /// <param name="outR"> Radius</param>
        /// <param name="outA"> Angle</param>
        public void GetCylindricalCoordinates(out Single outR, out Single outA)
        {
            outR = (Single)Math.Sqrt(this.X * this.X + this.Y * this.Y);

            // At the origin the angle is undefined, so 0 is returned.
            if (outR.EqualsWithTol(0.0f))
            {
                // singular point
                outA = 0.0f;
                return;
            }

            // Acos gives the angle in [0, Pi]. A negative Y reflects it into (Pi, 2Pi), so the
            // final range is [0, 2Pi). For example, (0, -1) gives 3Pi/2.
            outA = (Single)Math.Acos(this.X / outR);
            if (!outA.EqualsWithTol(0.0f) && !this.Y.EqualsWithTol(0.0f) && this.Y < 0.0)
            {
                outA = (Single)(2 * Math.PI - outA);
            }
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
        public static PointF2D Lerp(PointF2D inPoint1, PointF2D inPoint2, Single inWeight)
        {
            // The weight is not clamped. Values outside [0, 1] extrapolate, for example 2 on
            // (0,0)-(1,0) gives (2,0).
            return new PointF2D(
                inPoint1.X + (inPoint2.X - inPoint1.X) * inWeight,
                inPoint1.Y + (inPoint2.Y - inPoint1.Y) * inWeight);
        }
        #endregion

        #region Other Methods
        /// <summary>
        /// Rotate the point
        /// </summary>
        /// <param name="inCenter">Center of rotation</param>
        /// <param name="inAngle">Angle of rotation</param>
        public void Rotate(PointF2D inCenter, Double inAngle)
        {
            // A positive angle rotates counterclockwise around the center, with the angle in
            // radians. The change is made in place, so on a copy it is lost.
            Single lSin = (Single)Math.Sin(inAngle);
            Single lCos = (Single)Math.Cos(inAngle);

            Single lX = this.X - inCenter.X;
            Single lY = this.Y - inCenter.Y;

            Single lX1 = lX * lCos - lY * lSin;
            Single lY1 = lX * lSin + lY * lCos;

            this.X = lX1 + inCenter.X;
            this.Y = lY1 + inCenter.Y;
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
            // Every type registered in the application's known object factory is offered to the
            // serializer, so ApplicationContext.Current must be set up before DataContract
            // serialization.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the global unique identifier (guid) for this type
        /// </summary>
        public Guid GetTypeIdentifier()
        {
            // This identifier is written with serialized data to select the type, so changing it
            // breaks reading data that was already stored.
            return TypeIdentifier;
        }

        /// <summary>
        /// Produces the zero point, which is then filled in by Read.
        /// </summary>
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PointF2D();
        }

        /// <summary>
        /// The delegate goes through the private reader constructor, which reads the fields in the
        /// same order as Write.
        /// </summary>
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => new PointF2D(reader);
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(PointF2D) };
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Determines whether the parameter's value and this instance are the same.
        /// </summary>
        /// <param name="other">Point2D</param>
        /// <returns>bool</returns>
        public Boolean Equals(PointF2D other)
        {
            // Each coordinate is compared with the default tolerance of EqualsWithTol and not bit
            // for bit.
            if ((this.X.EqualsWithTol(other.X) == false)
                || (this.Y.EqualsWithTol(other.Y) == false))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region IWritable

        /// <summary>
        /// Write PointF2D using IWriter interface
        /// </summary>
        /// <param name="inWriter">IWriter</param>
        public Int64 Write(IWriter inWriter)
        {
            // Returns the byte count reported by the writer, summed over both fields.
            Int64 lWrittenBytes = inWriter.WriteFloat(nameof(this.X), this.X);
            lWrittenBytes += inWriter.WriteFloat(nameof(this.Y), this.Y);
            return lWrittenBytes;
        }

        /// <summary>
        /// Read PointF2D using IReader interface
        /// </summary>
        /// <param name="inReader">IReader</param>
        public void Read(IReader inReader)
        {
            this.X = inReader.ReadFloat(nameof(this.X));
            this.Y = inReader.ReadFloat(nameof(this.Y));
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
