/*
 * Packs one position of three single-precision floats and an RGBA colour of four bytes into a
 * 16-byte struct whose fields sit at fixed byte offsets. Constructors fill all seven fields,
 * either from raw values or from the geometry library's PointF, Point and Color types. SetXYZ and
 * SetRGBA then overwrite the position or the colour in place. Equals compares positions through a
 * tolerance check and colours exactly, and GetHashCode mixes the same seven fields in the same
 * order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Meshes
{
    /// <summary>
    /// Explicit layout pins each field to the byte offset named on it. The floats take bytes 0 to
    /// 11 and the colour bytes 12 to 15, in R, G, B, A order, and reordering the declarations would
    /// not move them in memory.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct RenderingColoredVertex16 : IEquatable<RenderingColoredVertex16>
    {
        [FieldOffset(0)]
        public float X;
        [FieldOffset(4)]
        public float Y;
        [FieldOffset(8)]
        public float Z;
        [FieldOffset(12)]
        public byte R;
        [FieldOffset(13)]
        public byte G;
        [FieldOffset(14)]
        public byte B;
        [FieldOffset(15)]
        public byte A;

        /// <summary>
        /// These three constants feed only GetHashCode: seed starts the mix, factor multiplies the
        /// running value before each component is added, and resolution scales the position
        /// components.
        /// </summary>
        private const int seed = 1009;
        private const int factor = 9176;
        private const float resolution = 1000.0f;

        public RenderingColoredVertex16(
            float inX,
            float inY,
            float inZ)
        {
            X = inX;
            Y = inY;
            Z = inZ;
            // When no colour is given, every channel is set to 255, which is opaque white in byte
            // RGBA.
            R = 255;
            G = 255;
            B = 255;
            A = 255;
        }

        public RenderingColoredVertex16(
            float inX,
            float inY,
            float inZ,
            byte inR,
            byte inG,
            byte inB,
            byte inA)
        {
            X = inX;
            Y = inY;
            Z = inZ;
            R = inR;
            G = inG;
            B = inB;
            A = inA;
        }

        public RenderingColoredVertex16(
            PointF inPosition,
            Color inColor)
        {
            X = inPosition.X;
            Y = inPosition.Y;
            Z = inPosition.Z;
            R = inColor.R;
            G = inColor.G;
            B = inColor.B;
            A = inColor.A;
        }

        public RenderingColoredVertex16(
            Point inPosition,
            Color inColor)
        {
            // Each Point coordinate goes through an explicit float cast before it is stored,
            // unlike the PointF overload, whose coordinates are assigned as they are.
            X = (float)inPosition.X;
            Y = (float)inPosition.Y;
            Z = (float)inPosition.Z;
            R = inColor.R;
            G = inColor.G;
            B = inColor.B;
            A = inColor.A;
        }

        public override bool Equals(object obj)
        {
            // A null or differently typed argument fails the type test and yields false. A boxed
            // vertex is unboxed and compared field by field.
            return (obj is RenderingColoredVertex16) ? Equals((RenderingColoredVertex16)obj) : false;
        }

        public override int GetHashCode()
        {
            // Each step multiplies the running value by factor and adds the next component. The
            // arithmetic is unchecked, so overflow wraps instead of throwing. For example, the
            // first step gives 1009 * 9176 = 9,258,584 plus the hash of X * 1000, and the second
            // step already exceeds the int range.
            int hashCode = seed;
            hashCode = unchecked(hashCode * factor + (X * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + (Y * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + (Z * resolution).GetFastHashCode());
            hashCode = unchecked(hashCode * factor + R);
            hashCode = unchecked(hashCode * factor + G);
            hashCode = unchecked(hashCode * factor + B);
            hashCode = unchecked(hashCode * factor + A);
            return hashCode;
        }

        public static bool operator ==(
            RenderingColoredVertex16 obj1,
            RenderingColoredVertex16 obj2)
        {
            // Both operators forward to Equals, so they apply the same position tolerance and
            // exact colour match.
            return obj1.Equals(obj2);
        }

        public static bool operator !=(
            RenderingColoredVertex16 obj1,
            RenderingColoredVertex16 obj2)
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

        public void SetRGBA(
            byte inR,
            byte inG,
            byte inB,
            byte inA)
        {
            R = inR;
            G = inG;
            B = inB;
            A = inA;
        }

        public bool Equals(
            RenderingColoredVertex16 other)
        {
            // Returns at the first component that differs. Positions go through EqualsWithTol,
            // while colour channels must match exactly, so 254 and 255 differ.
            if (!X.EqualsWithTol(other.X))
                return false;
            if (!Y.EqualsWithTol(other.Y))
                return false;
            if (!Z.EqualsWithTol(other.Z))
                return false;
            if (R != other.R)
                return false;
            if (G != other.G)
                return false;
            if (B != other.B)
                return false;
            if (A != other.A)
                return false;
            return true;
        }
    }
}
