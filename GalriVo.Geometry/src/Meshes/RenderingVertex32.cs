/*
 * Holds one mesh vertex as eight floats: a position in X, Y and Z, a normal in P, Q and R, and
 * texture coordinates in U and V. Constructors fill it from raw floats or doubles, or from single-
 * or double-precision point, vector and 2D point types, and zero any normal or texture part that
 * isn't given. Equality compares all eight components one by one with a tolerance, and the hash
 * mixes them in the same order. The other methods change the vertex in place, so they only affect
 * a stored value when called on a variable or array element, not on a copy.
 */
using System.Runtime.CompilerServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Meshes
{
    /// <summary>
    /// Because this is a struct with default sequential layout, the fields sit in memory in the
    /// declared order X, Y, Z, P, Q, R, U, V, and reordering them changes that layout.
    /// </summary>
    public struct RenderingVertex32
    {
        public float X;
        public float Y;
        public float Z;
        public float P;
        public float Q;
        public float R;
        public float U;
        public float V;

        private const int seed = 1009;
        private const int factor = 9176;
        private const float resolution = 1000f;

        public RenderingVertex32(float inX, float inY, float inZ, float inP, float inQ, float inR, float inU, float inV)
        {
            X = inX;
            Y = inY;
            Z = inZ;
            P = inP;
            Q = inQ;
            R = inR;
            U = inU;
            V = inV;
        }

        /// <summary>
        /// Each double is narrowed to float, so precision beyond float is lost and magnitudes
        /// beyond the float range become infinity.
        /// </summary>
        public RenderingVertex32(double inX, double inY, double inZ, double inP, double inQ, double inR, double inU, double inV)
        {
            X = (float)inX;
            Y = (float)inY;
            Z = (float)inZ;
            P = (float)inP;
            Q = (float)inQ;
            R = (float)inR;
            U = (float)inU;
            V = (float)inV;
        }

        public RenderingVertex32(PointF inPosition, VectorF inNormal, PointF2D inTextureCoordinates)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = inNormal.X;
            Q = inNormal.Y;
            R = inNormal.Z;
            U = inTextureCoordinates.X;
            V = inTextureCoordinates.Y;
        }

        /// <summary>
        /// Texture coordinates default to zero here; the position-only overloads below also zero
        /// the normal, which leaves P, Q and R as a zero vector.
        /// </summary>
        public RenderingVertex32(PointF inPosition, VectorF inNormal)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = inNormal.X;
            Q = inNormal.Y;
            R = inNormal.Z;
            U = 0;
            V = 0;
        }

        public RenderingVertex32(PointF inPosition)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            P = 0;
            Q = 0;
            R = 0;
            U = 0;
            V = 0;
        }

        public RenderingVertex32(Point inPosition)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = 0;
            Q = 0;
            R = 0;
            U = 0;
            V = 0;
        }

        public RenderingVertex32(Point inPosition, Vector inNormal)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = (float)inNormal.X;
            Q = (float)inNormal.Y;
            R = (float)inNormal.Z;
            U = 0;
            V = 0;
        }

        public RenderingVertex32(Point inPosition, Vector inNormal, Point2D inTextureCoordinates)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            P = (float)inNormal.X;
            Q = (float)inNormal.Y;
            R = (float)inNormal.Z;
            U = (float)inTextureCoordinates.X;
            V = (float)inTextureCoordinates.Y;
        }

        public override bool Equals(object obj)
        {
            // The type test rejects null and any other type before unboxing, then defers to the
            // tolerance-based overload.
            return (obj is RenderingVertex32) && this.Equals((RenderingVertex32)obj);
        }

        public override int GetHashCode()
        {
            // Starts from 1009 and, for each component in order, multiplies by 9176 and adds that
            // component's hash; unchecked lets the products wrap instead of throwing. For example,
            // the first step gives 1009 * 9176 = 9258584 plus the hash of X * 1000. Only the
            // position components are scaled by 1000 before hashing.
            int hash = 1009;

            hash = unchecked(hash * 9176 + (X * 1000f).GetFastHashCode());
            hash = unchecked(hash * 9176 + (Y * 1000f).GetFastHashCode());
            hash = unchecked(hash * 9176 + (Z * 1000f).GetFastHashCode());
            hash = unchecked(hash * 9176 + P.GetFastHashCode());
            hash = unchecked(hash * 9176 + Q.GetFastHashCode());
            hash = unchecked(hash * 9176 + R.GetFastHashCode());
            hash = unchecked(hash * 9176 + U.GetFastHashCode());
            hash = unchecked(hash * 9176 + V.GetFastHashCode());

            return hash;
        }

        public static bool operator ==(RenderingVertex32 obj1, RenderingVertex32 obj2)
        {
            // Binds to the typed Equals overload, so no boxing occurs and the same per-component
            // tolerance applies.
            return obj1.Equals(obj2);
        }

        public static bool operator !=(RenderingVertex32 obj1, RenderingVertex32 obj2)
        {
            return !obj1.Equals(obj2);
        }
        public void ShiftPointAlongNormal(float inDistance)
        {
            // Builds a UnitVectorF from the stored normal and adds its components times the
            // distance to the position, so a negative distance moves against the normal; the
            // normal itself stays unchanged.
            UnitVectorF normal = new UnitVectorF(this.P, this.Q, this.R);
            this.X += (normal.X * inDistance);
            this.Y += (normal.Y * inDistance);
            this.Z += (normal.Z * inDistance);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetXYZ(float inX, float inY, float inZ)
        {
            this.X = inX;
            this.Y = inY;
            this.Z = inZ;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetPQR(float inP, float inQ, float inR)
        {
            this.P = inP;
            this.Q = inQ;
            this.R = inR;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ReversePQR()
        {
            // Flips the normal's direction in place; position and texture coordinates are left as
            // they are.
            this.P = -this.P;
            this.Q = -this.Q;
            this.R = -this.R;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void SetUV(float inU, float inV)
        {
            this.U = inU;
            this.V = inV;
        }

        public bool Equals(RenderingVertex32 other)
        {
            // Components are checked in field order, and the first one outside tolerance ends the
            // comparison with false.
            if (!this.X.EqualsWithTol(other.X))
            {
                return false;
            }

            if (!this.Y.EqualsWithTol(other.Y))
            {
                return false;
            }

            if (!this.Z.EqualsWithTol(other.Z))
            {
                return false;
            }

            if (!this.P.EqualsWithTol(other.P))
            {
                return false;
            }

            if (!this.Q.EqualsWithTol(other.Q))
            {
                return false;
            }

            if (!this.R.EqualsWithTol(other.R))
            {
                return false;
            }

            if (!this.U.EqualsWithTol(other.U))
            {
                return false;
            }

            if (!this.V.EqualsWithTol(other.V))
            {
                return false;
            }

            return true;
        }
    }
}
