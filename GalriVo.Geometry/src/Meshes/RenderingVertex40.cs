/*
 * Lays out a 40-byte vertex of ten floats: a position in X, Y, Z, a normal in P, Q, R, and two
 * coordinate pairs in U, V and U2, V2, which the constructors fill from PointF2D or Point2D
 * texture coordinates. Constructors take raw float or double values or geometry-library types and
 * set to zero every attribute they are not given. Per-group setters overwrite one attribute at a
 * time, ReversePQR flips the normal, and ShiftPointAlongNormal moves the position along it. Equals
 * compares all ten floats with a tolerance, and GetHashCode mixes the same ten in the same order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Meshes
{
    /// <summary>
    /// Explicit offsets run from 0 to 36 in steps of 4 with no gaps, giving 40 bytes. The offsets,
    /// not the declaration order, fix where each value sits in memory.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct RenderingVertex40 : IEquatable<RenderingVertex40>
    {
        [FieldOffset(0)]
        public float X;
        [FieldOffset(4)]
        public float Y;
        [FieldOffset(8)]
        public float Z;
        [FieldOffset(12)]
        public float P;
        [FieldOffset(16)]
        public float Q;
        [FieldOffset(20)]
        public float R;
        /// <summary>
        /// U and V at bytes 24 and 28 receive the first texture coordinate pair; U2 and V2 at bytes
        /// 32 and 36 receive the second.
        /// </summary>
        [FieldOffset(24)]
        public float U;
        [FieldOffset(28)]
        public float V;
        [FieldOffset(32)]
        public float U2;
        [FieldOffset(36)]
        public float V2;

        /// <summary>
        /// These constants feed only GetHashCode: seed starts the mix, factor multiplies the
        /// running value before each component, and resolution scales the three position components
        /// only.
        /// </summary>
        private const int seed = 1009;
        private const int factor = 9176;
        private const float resolution = 1000.0f;

        /// <summary>
        /// Takes all ten components in layout order: position, normal, then the two coordinate
        /// pairs.
        /// </summary>
        public RenderingVertex40(
            float inX,
            float inY,
            float inZ,
            float inP,
            float inQ,
            float inR,
            float inU,
            float inV,
            float inU2,
            float inV2)
        {
            X = inX;
            Y = inY;
            Z = inZ;
            P = inP;
            Q = inQ;
            R = inR;
            U = inU;
            V = inV;
            U2 = inU2;
            V2 = inV2;
        }

        /// <summary>
        /// Every argument is narrowed from double to float, so 0.1 is stored as about 0.100000001
        /// and anything beyond float range becomes infinity.
        /// </summary>
        public RenderingVertex40(
            double inX,
            double inY,
            double inZ,
            double inP,
            double inQ,
            double inR,
            double inU,
            double inV,
            double inU2,
            double inV2)
        {
            X = (float)inX;
            Y = (float)inY;
            Z = (float)inZ;
            P = (float)inP;
            Q = (float)inQ;
            R = (float)inR;
            U = (float)inU;
            V = (float)inV;
            U2 = (float)inU2;
            V2 = (float)inV2;
        }

        /// <summary>
        /// Only the first coordinate pair is supplied, so U2 and V2 are zeroed.
        /// </summary>
        public RenderingVertex40(
            PointF inPosition,
            VectorF inNormal,
            PointF2D inTextureCoordinates)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = inNormal.X;
            Q = inNormal.Y;
            R = inNormal.Z;
            U = inTextureCoordinates.X;
            V = inTextureCoordinates.Y;
            U2 = 0.0f;
            V2 = 0.0f;
        }

        public RenderingVertex40(
            PointF inPosition,
            VectorF inNormal,
            PointF2D inTextureCoordinates,
            PointF2D inTextureCoordinates2)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = inNormal.X;
            Q = inNormal.Y;
            R = inNormal.Z;
            U = inTextureCoordinates.X;
            V = inTextureCoordinates.Y;
            U2 = inTextureCoordinates2.X;
            V2 = inTextureCoordinates2.Y;
        }

        /// <summary>
        /// Without texture coordinates, U, V, U2 and V2 are all zero.
        /// </summary>
        public RenderingVertex40(
            PointF inPosition,
            VectorF inNormal)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = inNormal.X;
            Q = inNormal.Y;
            R = inNormal.Z;
            U = 0.0f;
            V = 0.0f;
            U2 = 0.0f;
            V2 = 0.0f;
        }

        /// <summary>
        /// Only the position is set; the normal and both coordinate pairs start at zero.
        /// </summary>
        public RenderingVertex40(
            PointF inPosition)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = 0.0f;
            Q = 0.0f;
            R = 0.0f;
            U = 0.0f;
            V = 0.0f;
            U2 = 0.0f;
            V2 = 0.0f;
        }

        /// <summary>
        /// Mirrors the PointF overloads, but each Point, Vector and Point2D component goes through
        /// an explicit float cast before it is stored.
        /// </summary>
        public RenderingVertex40(
            Point inPosition)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = 0.0f;
            Q = 0.0f;
            R = 0.0f;
            U = 0.0f;
            V = 0.0f;
            U2 = 0.0f;
            V2 = 0.0f;
        }

        public RenderingVertex40(
            Point inPosition,
            Vector inNormal)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = (float)inNormal.X;
            Q = (float)inNormal.Y;
            R = (float)inNormal.Z;
            U = 0.0f;
            V = 0.0f;
            U2 = 0.0f;
            V2 = 0.0f;
        }

        public RenderingVertex40(
            Point inPosition,
            Vector inNormal,
            Point2D inTextureCoordinates)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = (float)inNormal.X;
            Q = (float)inNormal.Y;
            R = (float)inNormal.Z;
            U = (float)inTextureCoordinates.X;
            V = (float)inTextureCoordinates.Y;
            U2 = 0.0f;
            V2 = 0.0f;
        }

        public RenderingVertex40(
            Point inPosition,
            Vector inNormal,
            Point2D inTextureCoordinates,
            Point2D inTextureCoordinates2)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = (float)inNormal.X;
            Q = (float)inNormal.Y;
            R = (float)inNormal.Z;
            U = (float)inTextureCoordinates.X;
            V = (float)inTextureCoordinates.Y;
            U2 = (float)inTextureCoordinates2.X;
            V2 = (float)inTextureCoordinates2.Y;
        }

        public override bool Equals(object obj)
        {
            // Null or any other type fails the type test and returns false. A boxed vertex is
            // unboxed and compared through the typed Equals.
            return (obj is RenderingVertex40) ? Equals((RenderingVertex40)obj) : false;
        }

        public override int GetHashCode()
        {
            // The first step gives 1009 * 9176 = 9,258,584 plus the hash of X * 1000. The next
            // multiplication exceeds the int range and wraps because of unchecked. Each later
            // component is added after another multiplication by 9176, so swapping two components'
            // values generally changes the result.
            int hashCode = seed;
            hashCode = unchecked(hashCode * factor + (X * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + (Y * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + (Z * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + P.GetFastHashCode());
            hashCode = unchecked(hashCode * factor + Q.GetFastHashCode());
            hashCode = unchecked(hashCode * factor + R.GetFastHashCode());
            hashCode = unchecked(hashCode * factor + U.GetFastHashCode());
            hashCode = unchecked(hashCode * factor + V.GetFastHashCode());
            hashCode = unchecked(hashCode * factor + U2.GetFastHashCode());
            hashCode = unchecked(hashCode * factor + V2.GetFastHashCode());
            return hashCode;
        }

        public static bool operator ==(
            RenderingVertex40 obj1,
            RenderingVertex40 obj2)
        {
            // Both operators forward to the typed Equals, so they carry the same tolerance on
            // every component.
            return obj1.Equals(obj2);
        }

        public static bool operator !=(
            RenderingVertex40 obj1,
            RenderingVertex40 obj2)
        {
            return !obj1.Equals(obj2);
        }

        /// <summary>
        /// Only X, Y and Z move; the normal and texture coordinates keep their values. Each axis
        /// shifts by the corresponding UnitVectorF component times inDistance, and a negative
        /// distance moves against the normal.
        /// </summary>
        public void ShiftPointAlongNormal(float inDistance)
        {
            UnitVectorF normal = new UnitVectorF(P, Q, R);
            X += normal.X * inDistance;
            Y += normal.Y * inDistance;
            Z += normal.Z * inDistance;
        }

        /// <summary>
        /// This and the setters below each write one attribute group and leave the rest untouched.
        /// AggressiveInlining asks the JIT to inline these small bodies.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetXYZ(
            float inX,
            float inY,
            float inZ)
        {
            X = inX;
            Y = inY;
            Z = inZ;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPQR(
            float inP,
            float inQ,
            float inR)
        {
            P = inP;
            Q = inQ;
            R = inR;
        }

        /// <summary>
        /// Flips the sign bit of each normal component, so two calls in a row restore the exact
        /// original values.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReversePQR()
        {
            P = -P;
            Q = -Q;
            R = -R;
        }

        /// <summary>
        /// Writes only the first coordinate pair; U2 and V2 are left as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUV(
            float inU,
            float inV)
        {
            U = inU;
            V = inV;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetU2V2(
            float inU2,
            float inV2)
        {
            U2 = inU2;
            V2 = inV2;
        }

        /// <summary>
        /// Compares in layout order and returns at the first float outside EqualsWithTol's
        /// tolerance. Two vertices that differ only in V2 therefore run all ten comparisons before
        /// returning false.
        /// </summary>
        public bool Equals(
            RenderingVertex40 other)
        {
            if (!X.EqualsWithTol(other.X))
                return false;
            if (!Y.EqualsWithTol(other.Y))
                return false;
            if (!Z.EqualsWithTol(other.Z))
                return false;
            if (!P.EqualsWithTol(other.P))
                return false;
            if (!Q.EqualsWithTol(other.Q))
                return false;
            if (!R.EqualsWithTol(other.R))
                return false;
            if (!U.EqualsWithTol(other.U))
                return false;
            if (!V.EqualsWithTol(other.V))
                return false;
            if (!U2.EqualsWithTol(other.U2))
                return false;
            if (!V2.EqualsWithTol(other.V2))
                return false;
            return true;
        }
    }
}
