/*
 * Stores a position in X, Y, Z and a second float triple in P, Q, R, which every constructor that
 * takes a normal fills from that normal's components, for 24 bytes at fixed offsets. The position
 * and the normal can be set independently, and ReversePQR negates the normal.
 * ShiftPointAlongNormal moves the position along a UnitVectorF built from P, Q and R. Equals
 * checks all six floats with a tolerance, and GetHashCode scales only the position by resolution
 * before mixing.
 */
using System;
using System.Runtime.InteropServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Meshes
{
    [StructLayout(LayoutKind.Explicit)]
    public struct RenderingVertex24 : IEquatable<RenderingVertex24>
    {
        [FieldOffset(0)]
        public float X;
        [FieldOffset(4)]
        public float Y;
        [FieldOffset(8)]
        public float Z;
        /// <summary>
        /// P, Q and R hold the normal's X, Y and Z at bytes 12, 16 and 20, directly after the
        /// position.
        /// </summary>
        [FieldOffset(12)]
        public float P;
        [FieldOffset(16)]
        public float Q;
        [FieldOffset(20)]
        public float R;

        private const int seed = 1009;
        private const int factor = 9176;
        private const float resolution = 1000.0f;

        public RenderingVertex24(
            PointF inPosition,
            VectorF inNormal)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = inNormal.X;
            Q = inNormal.Y;
            R = inNormal.Z;
        }

        /// <summary>
        /// Without a normal, P, Q and R start at zero and stay zero until SetPQR assigns them.
        /// </summary>
        public RenderingVertex24(
            PointF inPosition)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = 0.0f;
            Q = 0.0f;
            R = 0.0f;
        }

        public RenderingVertex24(
            Point inPosition,
            Vector inNormal)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = (float)inNormal.X;
            Q = (float)inNormal.Y;
            R = (float)inNormal.Z;
        }

        public RenderingVertex24(
            Point inPosition)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = 0.0f;
            Q = 0.0f;
            R = 0.0f;
        }

        /// <summary>
        /// All six values are narrowed from double to float, so, for example, 1e40 becomes infinity
        /// and 0.1 becomes about 0.100000001.
        /// </summary>
        public RenderingVertex24(
            double inX,
            double inY,
            double inZ,
            double inP,
            double inQ,
            double inR)
        {
            X = (float)inX;
            Y = (float)inY;
            Z = (float)inZ;
            P = (float)inP;
            Q = (float)inQ;
            R = (float)inR;
        }

        public override bool Equals(object obj)
        {
            return (obj is RenderingVertex24) ? Equals((RenderingVertex24)obj) : false;
        }

        public override int GetHashCode()
        {
            // The position components are multiplied by resolution before hashing, and the normal
            // components are hashed as stored. Each step computes running * 9176 + component with
            // wrapping overflow.
            int hashCode = seed;
            hashCode = unchecked(hashCode * factor + (X * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + (Y * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + (Z * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + P.GetFastHashCode());
            hashCode = unchecked(hashCode * factor + Q.GetFastHashCode());
            hashCode = unchecked(hashCode * factor + R.GetFastHashCode());
            return hashCode;
        }

        public static bool operator ==(
            RenderingVertex24 obj1,
            RenderingVertex24 obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(
            RenderingVertex24 obj1,
            RenderingVertex24 obj2)
        {
            return !obj1.Equals(obj2);
        }

        /// <summary>
        /// Only the position changes; P, Q and R keep their stored values. Each axis moves by that
        /// axis's UnitVectorF component times inDistance, so a negative distance moves against the
        /// normal.
        /// </summary>
        public void ShiftPointAlongNormal(float inDistance)
        {
            UnitVectorF normal = new UnitVectorF(P, Q, R);
            X += normal.X * inDistance;
            Y += normal.Y * inDistance;
            Z += normal.Z * inDistance;
        }

        public void SetXYZ(
            float inX,
            float inY,
            float inZ)
        {
            X = inX;
            Y = inY;
            Z = inZ;
        }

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
        /// Negating all three components flips the normal's direction. Because float negation only
        /// flips the sign bit, calling it twice restores the original values exactly.
        /// </summary>
        public void ReversePQR()
        {
            P = -P;
            Q = -Q;
            R = -R;
        }

        public bool Equals(
            RenderingVertex24 other)
        {
            // Checks the position and then the normal, and returns false at the first float
            // outside EqualsWithTol's tolerance.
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
            return true;
        }
    }
}
