/*
 * Represents a two-dimensional vector with float components, offering arithmetic operators, dot
 * and cross products, length, angles, parallel and orthogonal tests, normalization and unit
 * conversion. Equality compares each component within the EqualsWithTol tolerance. Most members
 * return new values, while ApplyUnits, TryMakeUnit, MakeUnit, Reverse, Read and the indexer setter
 * change the struct in place. It serializes through DataContract, XML attributes and the
 * IWriter/IReader pair, always as X followed by Y.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace GalriVo.Base.Geometry
{
    /// <summary>
    /// As a struct, calling an in-place method on a static readonly field like VX acts on a copy
    /// and leaves the field unchanged.
    /// </summary>
    [DebuggerDisplay("({X}, {Y})")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public struct VectorF2D : IEquatable<VectorF2D>, IKnownObject, IWritable, IReadable
    {
        #region Fields
        /// <summary>
        /// With EmitDefaultValue false, a zero component is left out of DataContract output and
        /// reads back as zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false), DefaultValue(0f)]
        [XmlAttribute(nameof(X))]
        public float X;

        [DataMember(EmitDefaultValue = false), DefaultValue(0f)]
        [XmlAttribute(nameof(Y))]
        public float Y;

        public static readonly char Separator = ';';

        public static readonly VectorF2D V0 = new VectorF2D(0, 0);

        public static readonly VectorF2D VX = new VectorF2D(1, 0);

        public static readonly VectorF2D VY = new VectorF2D(0, 1);

        /// <summary>
        /// Fixed value returned by GetTypeIdentifier for every instance.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AE62EF1D-B61F-48E4-8CE7-5DFCD3C0B758");
        #endregion

        #region Constructors
        public VectorF2D(float inX, float inY)
        {
            X = inX;
            Y = inY;
        }

        private VectorF2D(IReader inReader)
        {
            X = inReader.ReadFloat(nameof(X));
            Y = inReader.ReadFloat(nameof(Y));
        }

        public VectorF2D(VectorF2D inVector)
        {
            X = inVector.X;
            Y = inVector.Y;
        }

        /// <summary>
        /// Builds the vector from inPoint1 to inPoint2, that is, the second point minus the first.
        /// </summary>
        public VectorF2D(PointF2D inPoint1, PointF2D inPoint2)
        {
            X = inPoint2.X - inPoint1.X;
            Y = inPoint2.Y - inPoint1.Y;
        }
        #endregion

        #region Override
        public override string ToString()
        {
            return "VectorF2D" + ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Produces text such as (1.500; -2.000) for format "0.000", with Separator and a space
        /// between the components.
        /// </summary>
        private static string ToString(VectorF2D inVector, string inFormat, IFormatProvider inFormatProvider)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            sb.Append(inVector.X.ToString(inFormat, inFormatProvider));
            sb.Append(Separator);
            sb.Append(" ");
            sb.Append(inVector.Y.ToString(inFormat, inFormatProvider));
            sb.Append(")");
            return sb.ToString();
        }

        public override bool Equals(object obj)
        {
            return ((obj is VectorF2D) && this.Equals((VectorF2D)obj));
        }

        public override int GetHashCode()
        {
            // Equality is tolerance based, so no hash of X and Y can match it for every pair of
            // equal vectors. A constant hash keeps equal vectors on the same hash; lookups in
            // dictionaries and sets stay correct, though they are slower.
            return 0;
        }

        #endregion

        #region Operators
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static VectorF2D operator -(VectorF2D inVector)
        {
            return new VectorF2D(-inVector.X, -inVector.Y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static VectorF2D operator -(VectorF2D inVector1, VectorF2D inVector2)
        {
            return new VectorF2D(inVector1.X - inVector2.X, inVector1.Y - inVector2.Y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static VectorF2D operator +(VectorF2D inVector1, VectorF2D inVector2)
        {
            return new VectorF2D(inVector1.X + inVector2.X, inVector1.Y + inVector2.Y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static VectorF2D operator *(float inValue, VectorF2D inVector)
        {
            return new VectorF2D(inValue * inVector.X, inValue * inVector.Y);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static VectorF2D operator *(VectorF2D inVector, float inValue)
        {
            return new VectorF2D(inValue * inVector.X, inValue * inVector.Y);
        }

        /// <summary>
        /// Vector times vector is the dot product, a scalar; for example (1,2)·(3,4) = 11.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float operator *(VectorF2D inVector1, VectorF2D inVector2)
        {
            return inVector1.X * inVector2.X + inVector1.Y * inVector2.Y;
        }

        public static VectorF2D operator /(VectorF2D inVector, float inValue)
        {
            // Divisors within the EqualsWithTol tolerance of zero are rejected, not only exact
            // zero; otherwise the method multiplies both components by a single reciprocal.
            if (inValue.EqualsWithTol(0))
            {
                throw new DivideByZeroException();
            }

            float F = 1 / inValue;
            return new VectorF2D(inVector.X * F, inVector.Y * F);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static float operator ^(VectorF2D inVector1, VectorF2D inVector2)
        {
            return inVector1.X * inVector2.Y - inVector1.Y * inVector2.X;
        }
        #endregion

        #region Indexor
        public float this[int i]
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Index 0 is X and 1 is Y; any other index throws IndexOutOfRangeException, in
                // both get and set.
                switch (i)
                {
                    case 0:
                        return this.X;
                    case 1:
                        return this.Y;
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
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }
        #endregion

        #region Methods
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The length factor is narrowed to float before both components are scaled; the method
            // always returns true.
            float factor = (float)inConfiguration.LengthFactorFromUnit();

            X *= factor;
            Y *= factor;

            return true;
        }

        public static VectorF2D Parse(string inString)
        {
            float x = float.NegativeInfinity;
            float y = float.NegativeInfinity;

            //remove all ( )
            string str = inString;
            // Parentheses and spaces are stripped, so "(1.5; -2)" becomes "1.5;-2".
            str = str.Replace("(", "");
            str = str.Replace(")", "");
            str = str.Replace(" ", "");

            string[] values = str.Split(Separator);
            // Exactly two parts are parsed with the invariant culture; with any other count no
            // exception is raised and both components come back as negative infinity.
            if (values != null && values.Length == 2)
            {
                x = float.Parse(values[0], CultureInfo.InvariantCulture);
                y = float.Parse(values[1], CultureInfo.InvariantCulture);
            }

            return new VectorF2D(x, y);
        }

        public float Norm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                // Takes the square root of the squared components; SqrNorm gives the same
                // comparison without the root.
                return (float)Math.Sqrt(this.X * this.X + this.Y * this.Y);
            }
        }

        public float SqrNorm
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return this.X * this.X + this.Y * this.Y;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsNull()
        {
            // Compares each component with zero using the default EqualsWithTol tolerance, unlike
            // the overload below, which tests the length.
            return this.X.EqualsWithTol(0) && this.Y.EqualsWithTol(0);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsNull(float inTol)
        {
            // Uses a strict test on squared length: with inTol 0.1, (0.05, 0) passes since 0.0025
            // < 0.01, while (0.2, 0) fails.
            return this.X * this.X + this.Y * this.Y < (inTol * inTol);
        }

        public float GetAngle()
        {
            // Returns the polar angle from the X axis in radians, from Atan2, within -π to π; VY
            // gives π/2.
            return (float)Math.Atan2(this.Y, this.X);
        }

        public float GetAngle(VectorF2D inVec, bool inWantsOriented)
        {
            // A zero-length vector has no direction, so the angle is reported as 0.
            if (this.IsNull() || inVec.IsNull())
            {
                return 0;
            }

            // u is 1/(|this|·|inVec|), so c is the cosine and s the sine of the angle from this to
            // inVec.
            float u = 1 / (float)Math.Sqrt(this.SqrNorm * inVec.SqrNorm);
            float c = u * (this * inVec);
            if (inWantsOriented)
            {
                float s = u * (this ^ inVec);
                // Acos is used only when |c| < 0.999; nearer ±1 it loses precision, so the sine
                // through Asin is used instead. The oriented result lies within -π..π, with its
                // sign taken from s.
                if (Math.Abs(c) < .999)
                {
                    if (s < 0)
                    {
                        return -(float)Math.Acos(c);
                    }
                    else
                    {
                        return (float)Math.Acos(c);
                    }
                }
                else if (c >= 0)
                {
                    // For near-parallel vectors in the same sense, Asin(s) is already the small
                    // signed angle.
                    return (float)Math.Asin(s);
                }
                else
                {
                    // For near-opposite vectors the angle is π minus the small angle, placed on
                    // the side given by s: s = 0.01 gives about π - 0.01, and s = -0.01 gives
                    // about -(π - 0.01).
                    if (s < 0d)
                    {
                        return (float)(-Math.Asin(s) - Math.PI);
                    }
                    else
                    {
                        return (float)(-Math.Asin(s) + Math.PI);
                    }
                }
            }

            // The unoriented result lies within 0..π; VX and VY give π/2 in either order.
            if (Math.Abs(c) < .999)
            {
                return (float)Math.Acos(c);
            }
            else
            {
                // Near ±1 the absolute sine gives the small angle away from parallel or
                // antiparallel.
                float s = u * (this ^ inVec);
                if (c < 0d)
                {
                    return (float)(Math.PI - Math.Abs(Math.Asin(s)));
                }
                else
                {
                    return (float)(Math.Abs(Math.Asin(s)));
                }
            }
        }

        public static void Swap(ref VectorF2D ioV1, ref VectorF2D ioV2)
        {
            VectorF2D swap = ioV1;
            ioV1 = ioV2;
            ioV2 = swap;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsParallelTo(VectorF2D inV)
        {
            float s = this ^ inV;
            // Compares sin² of the angle with 1e-16, that is |sin θ| ≤ 1e-8, without normalizing
            // either vector. A zero vector makes both sides zero, so it counts as parallel to any
            // vector.
            return (s * s <= this.SqrNorm * inV.SqrNorm * 1e-16f);
        }

        public bool IsParallelTo(VectorF2D inV, bool inSense)
        {
            // With inSense, a negative dot product (an angle over 90°) rejects opposite directions
            // before the cross test.
            if (inSense && this * inV < 0d)
            {
                return false;
            }

            float s = this ^ inV;
            return (s * s <= this.SqrNorm * inV.SqrNorm * 1e-16f);
        }

        public bool IsParallelTo(VectorF2D inV, float inAngTol)
        {
            float s = this ^ inV;
            // inAngTol bounds |sin θ|: 0.01 accepts vectors within about 0.01 radian of parallel
            // or antiparallel.
            return (s * s <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol);
        }

        public bool IsParallelTo(VectorF2D inV, bool inSense, float inAngTol)
        {
            if (inSense && this * inV < 0d)
            {
                return false;
            }

            float s = this ^ inV;
            return (s * s <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol);
        }

        public bool IsOrthoTo(VectorF2D inV)
        {
            // Uses the same form as IsParallelTo with the dot product, so it bounds |cos θ|; a
            // zero vector counts as orthogonal to any vector.
            float s = this * inV;
            return (s * s <= this.SqrNorm * inV.SqrNorm * 1e-16f);
        }

        public bool IsOrthoTo(VectorF2D inV, float inAngTol)
        {
            float s = this * inV;
            return (s * s <= this.SqrNorm * inV.SqrNorm * inAngTol * inAngTol);
        }

        public float MakeUnit()
        {
            // TryMakeUnit runs first, so when the norm is near zero the vector is left unchanged
            // before the exception is thrown. Otherwise the original length is returned.
            float F = this.TryMakeUnit();
            if (F.EqualsWithTol(0))
            {
                throw new DivideByZeroException();
            }
            return F;
        }

        public float TryMakeUnit()
        {
            // Returns the length before normalizing so callers can check it: (3,4) becomes
            // (0.6,0.8) and 5 is returned. A length within tolerance of zero leaves the vector as
            // it is.
            float N = this.Norm;
            if (!N.EqualsWithTol(0))
            {
                float F1 = 1 / N;
                this.X = this.X * F1;
                this.Y = this.Y * F1;
            }
            return N;
        }

        public void Reverse()
        {
            // Negates in place, whereas the unary minus returns a negated copy.
            this.X = -this.X;
            this.Y = -this.Y;
        }

        #endregion

        #region IKnownObject
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Returns (0, 0).
            return () => { return new VectorF2D(); };
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => { return new VectorF2D(reader); };
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(VectorF2D) };
        }
        #endregion

        #region IEquatable
        /// <summary>
        /// Both components must match within EqualsWithTol; because a tolerance is not transitive,
        /// a == b and b == c do not imply a == c.
        /// </summary>
        public bool Equals(VectorF2D other)
        {
            if (!X.EqualsWithTol(other.X))
            {
                return false;
            }
            if (!Y.EqualsWithTol(other.Y))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region IWritable
        public long Write(IWriter inWriter)
        {
            // Writes X then Y, the same names and order as Read and the reader constructor, and
            // returns the sum of the two sizes.
            long size = inWriter.WriteFloat(nameof(X), X);
            size += inWriter.WriteFloat(nameof(Y), Y);
            return size;
        }
        #endregion

        #region IReadable
        public void Read(IReader inReader)
        {
            X = inReader.ReadFloat(nameof(X));
            Y = inReader.ReadFloat(nameof(Y));
        }

        /// <summary>
        /// Nothing needs fixing up after reading.
        /// </summary>
        public void AfterRead(IReader inReader)
        {
        }
        #endregion
    }
}
