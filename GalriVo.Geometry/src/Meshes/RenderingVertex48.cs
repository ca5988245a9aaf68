/*
 * Lays out a 48-byte vertex of twelve floats: a position in X, Y, Z, a normal in P, Q, R, and
 * three coordinate pairs in U, V, U2, V2 and U3, V3, which the constructors fill from PointF2D or
 * Point2D texture coordinates. Constructor overloads take raw float or double values or
 * geometry-library types, supply one, two or three coordinate pairs, and set to zero whatever they
 * are not given. Per-group setters overwrite one attribute at a time, ReversePQR flips the normal,
 * and ShiftPointAlongNormal moves the position along it. Equals compares all twelve floats with a
 * tolerance, and GetHashCode mixes the ten components X through V2.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Meshes
{
    /// <summary>
    /// Explicit offsets run from 0 to 44 in steps of 4 with no gaps, giving 48 bytes. Memory
    /// placement follows these offsets, not the declaration order.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct RenderingVertex48 : IEquatable<RenderingVertex48>
    {
        [FieldOffset(0)]
        public float X;
        [FieldOffset(4)]
        public float Y;
        [FieldOffset(8)]
        public float Z;
        /// <summary>
        /// P, Q and R at bytes 12, 16 and 20 take the normal's X, Y and Z in every constructor that
        /// is given a normal.
        /// </summary>
        [FieldOffset(12)]
        public float P;
        [FieldOffset(16)]
        public float Q;
        [FieldOffset(20)]
        public float R;
        [FieldOffset(24)]
        public float U;
        [FieldOffset(28)]
        public float V;
        [FieldOffset(32)]
        public float U2;
        [FieldOffset(36)]
        public float V2;
        /// <summary>
        /// U3 and V3 at bytes 40 and 44 hold the third coordinate pair and are set only by the
        /// overloads taking three pairs, the raw-value overloads and SetU3V3.
        /// </summary>
        [FieldOffset(40)]
        public float U3;
        [FieldOffset(44)]
        public float V3;

        /// <summary>
        /// These constants feed only GetHashCode: seed starts the mix, factor multiplies before
        /// each added component, and resolution scales the position components only.
        /// </summary>
        private const int seed = 1009;
        private const int factor = 9176;
        private const float resolution = 1000.0f;

        /// <summary>
        /// Takes all twelve components in layout order: position, normal, then the three coordinate
        /// pairs.
        /// </summary>
        public RenderingVertex48(float inX, float inY, float inZ, float inP, float inQ, float inR, float inU, float inV, float inU2, float inV2, float inU3, float inV3)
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
            U3 = inU3;
            V3 = inV3;
        }
        /// <summary>
        /// Each double is narrowed to the nearest float, so 0.1 is stored as about 0.100000001 and
        /// anything beyond float range becomes infinity.
        /// </summary>
        public RenderingVertex48(double inX, double inY, double inZ, double inP, double inQ, double inR, double inU, double inV, double inU2, double inV2, double inU3, double inV3)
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
            U3 = (float)inU3;
            V3 = (float)inV3;
        }

        /// <summary>
        /// With one coordinate pair given, U2, V2, U3 and V3 are zero.
        /// </summary>
        public RenderingVertex48(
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
            U3 = 0.0f;
            V3 = 0.0f;
        }

        /// <summary>
        /// With two pairs given, only U3 and V3 are zeroed.
        /// </summary>
        public RenderingVertex48(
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
            U3 = 0.0f;
            V3 = 0.0f;
        }

        /// <summary>
        /// All three coordinate pairs are supplied, so every field receives an input value.
        /// </summary>
        public RenderingVertex48(
            PointF inPosition,
            VectorF inNormal,
            PointF2D inTextureCoordinates,
            PointF2D inTextureCoordinates2,
            PointF2D inTextureCoordinates3)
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
            U3 = inTextureCoordinates3.X;
            V3 = inTextureCoordinates3.Y;
        }

        /// <summary>
        /// Without texture coordinates, all six coordinate fields are zero.
        /// </summary>
        public RenderingVertex48(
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
            U3 = 0.0f;
            V3 = 0.0f;
        }

        /// <summary>
        /// Only the position is set; the normal and all three coordinate pairs start at zero.
        /// </summary>
        public RenderingVertex48(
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
            U3 = 0.0f;
            V3 = 0.0f;
        }

        /// <summary>
        /// Mirrors the PointF overloads, but each Point component goes through an explicit float
        /// cast before it is stored.
        /// </summary>
        public RenderingVertex48(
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
            U3 = 0.0f;
            V3 = 0.0f;
        }

        /// <summary>
        /// The normal's components are cast to float, and all six coordinate fields are zeroed.
        /// </summary>
        public RenderingVertex48(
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
            U3 = 0.0f;
            V3 = 0.0f;
        }

        /// <summary>
        /// Takes one Point2D coordinate pair, so the second and third pairs are zero.
        /// </summary>
        public RenderingVertex48(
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
            U3 = 0.0f;
            V3 = 0.0f;
        }

        /// <summary>
        /// Takes two Point2D coordinate pairs, so only U3 and V3 are zero.
        /// </summary>
        public RenderingVertex48(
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
            U3 = 0.0f;
            V3 = 0.0f;
        }

        /// <summary>
        /// Every field is filled from an input, with each component cast to float.
        /// </summary>
        public RenderingVertex48(
            Point inPosition,
            Vector inNormal,
            Point2D inTextureCoordinates,
            Point2D inTextureCoordinates2,
            Point2D inTextureCoordinates3)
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
            U3 = (float)inTextureCoordinates3.X;
            V3 = (float)inTextureCoordinates3.Y;
        }

        public override bool Equals(object obj)
        {
            // Null or a value of another type fails the type test and returns false. A boxed
            // vertex is unboxed and compared through the typed Equals.
            return (obj is RenderingVertex48) ? Equals((RenderingVertex48)obj) : false;
        }

        public override int GetHashCode()
        {
            // Mixes ten components, X through V2, and hashes the positions after scaling by 1000,
            // so X = 1.2345f contributes the hash of 1234.5f. The first step gives 9,258,584 plus
            // that value, and later multiplications by 9176 overflow and wrap under unchecked.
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
            RenderingVertex48 obj1,
            RenderingVertex48 obj2)
        {
            // Both operators forward to the typed Equals, so they use the same tolerance on all
            // twelve components.
            return obj1.Equals(obj2);
        }

        public static bool operator !=(
            RenderingVertex48 obj1,
            RenderingVertex48 obj2)
        {
            return !obj1.Equals(obj2);
        }

        /// <summary>
        /// Only the position moves; P, Q and R and the coordinate pairs are left as stored. Each
        /// axis shifts by its UnitVectorF component times inDistance, so a negative distance moves
        /// against the normal.
        /// </summary>
        public void ShiftPointAlongNormal(float inDistance)
        {
            UnitVectorF normal = new UnitVectorF(P, Q, R);
            X += normal.X * inDistance;
            Y += normal.Y * inDistance;
            Z += normal.Z * inDistance;
        }

        /// <summary>
        /// This and the setters below each write one attribute group and leave the others
        /// untouched. AggressiveInlining asks the JIT to inline these small bodies.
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
        /// Negation only flips each component's sign bit, so two calls in a row restore the exact
        /// original normal.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReversePQR()
        {
            P = -P;
            Q = -Q;
            R = -R;
        }

        /// <summary>
        /// Writes only the first coordinate pair; the second and third pairs keep their values.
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
        /// Writes only the third pair, which among the constructors only the three-pair and
        /// raw-value overloads set to anything other than zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetU3V3(
            float inU3,
            float inV3)
        {
            U3 = inU3;
            V3 = inV3;
        }

        public bool Equals(
            RenderingVertex48 other)
        {
            // Compares in layout order and returns at the first float outside EqualsWithTol's
            // tolerance. Two vertices that differ only in V3 run all twelve comparisons before
            // returning false.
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
            if (!U3.EqualsWithTol(other.U3))
                return false;
            if (!V3.EqualsWithTol(other.V3))
                return false;
            return true;
        }
    }
}
