/*
 * Holds a bare 3D position as three floats at byte offsets 0, 4 and 8, with no other attributes.
 * Constructors take float or double triples, a PointF, a Point, or a RenderingColoredVertex16
 * whose colour is dropped. Equals compares the three coordinates with a tolerance, and GetHashCode
 * mixes them in the same order, starting from the same seed and factor as the coloured vertex.
 */
using System;
using System.Runtime.InteropServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Meshes
{
    [StructLayout(LayoutKind.Explicit)]
    public struct RenderingVertex12 : IEquatable<RenderingVertex12>
    {
        [FieldOffset(0)]
        public float X;
        [FieldOffset(4)]
        public float Y;
        [FieldOffset(8)]
        public float Z;

        private const int seed = 1009;
        private const int factor = 9176;
        private const float resolution = 1000.0f;

        public RenderingVertex12(
            float inX,
            float inY,
            float inZ)
        {
            X = inX;
            Y = inY;
            Z = inZ;
        }

        public RenderingVertex12(
            double inX,
            double inY,
            double inZ)
        {
            // Each double is narrowed to the nearest float: 0.1 is stored as about 0.100000001,
            // and a value beyond float range becomes infinity.
            X = (float)inX;
            Y = (float)inY;
            Z = (float)inZ;
        }

        public RenderingVertex12(PointF inPosition)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
        }

        public RenderingVertex12(Point inPosition)
        {
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
        }

        /// <summary>
        /// Only X, Y and Z are copied, so the source's R, G, B and A do not carry over and
        /// converting back needs a colour again.
        /// </summary>
        public RenderingVertex12(RenderingColoredVertex16 inVertex)
        {
            X = inVertex.X;
            Y = inVertex.Y;
            Z = inVertex.Z;
        }

        public override bool Equals(object obj)
        {
            return (obj is RenderingVertex12) ? Equals((RenderingVertex12)obj) : false;
        }

        public override int GetHashCode()
        {
            // Each coordinate is scaled by 1000 before its hash is taken, so 0.5f contributes the
            // hash of 500f. The running value is multiplied by 9176 between coordinates, with
            // overflow wrapping.
            int hashCode = seed;
            hashCode = unchecked(hashCode * factor + (X * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + (Y * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + (Z * resolution).GetFastHashCode());
            return hashCode;
        }

        public static bool operator ==(
            RenderingVertex12 obj1,
            RenderingVertex12 obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(
            RenderingVertex12 obj1,
            RenderingVertex12 obj2)
        {
            return !obj1.Equals(obj2);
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

        public bool Equals(
            RenderingVertex12 other)
        {
            // Stops at the first coordinate outside EqualsWithTol's tolerance and otherwise
            // returns true after all three.
            if (!X.EqualsWithTol(other.X))
                return false;
            if (!Y.EqualsWithTol(other.Y))
                return false;
            if (!Z.EqualsWithTol(other.Z))
                return false;
            return true;
        }
    }
}
