/*
 * Represents an axis-aligned 3D box of float bounds, stored as a Min corner and a Max corner. It
 * offers containment, overlap, distance and ray, line and plane tests, as well as growing,
 * shrinking, clipping and re-framing operations. The Empty value puts Min at +infinity and Max at
 * -infinity, so the first Extend or Unite fully replaces those bounds. Box-to-box tests are
 * written so that Empty behaves consistently in comparisons. Instances can be saved and restored
 * through the IWriter/IReader pair under the keys "Min" and "Max", and they join the known-object
 * machinery through a fixed type identifier.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;

using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Parameters.Units;

namespace GalriVo.Geometry
{
    [DebuggerDisplay("({Min.X},{Min.Y},{Min.Z}),({Max.X},{Max.Y},{Max.Z})")]
    [DataContract]
    [KnownType("GetKnownType")]
    public struct RangeF3D : IEquatable<RangeF3D>, IKnownObject, IWritable, IReadable
    {
        /// <summary>
        /// Placed between the Min and Max text in ToString, followed by a space.
        /// </summary>
        public static readonly char Separator = ';';
        /// <summary>
        /// Inverted infinite bounds are the identity for Extend and Unite: any finite x is less
        /// than +infinity and greater than -infinity, so the first point or range written in
        /// replaces both bounds on every axis.
        /// </summary>
        public static readonly RangeF3D Empty = new RangeF3D(float.PositiveInfinity, float.NegativeInfinity, float.PositiveInfinity, float.NegativeInfinity, float.PositiveInfinity, float.NegativeInfinity);
        public static readonly RangeF3D Infinite = new RangeF3D(float.NegativeInfinity, float.PositiveInfinity, float.NegativeInfinity, float.PositiveInfinity, float.NegativeInfinity, float.PositiveInfinity);
        public static readonly RangeF3D Unit = new RangeF3D(0, 1, 0, 1, 0, 1);
        public static readonly RangeF3D UnitCentered = new RangeF3D(-0.5f, 0.5f, -0.5f, 0.5f, -0.5f, 0.5f);

        public bool IsEmpty
        {
            get { return Min.IsPositiveInfinity && Max.IsNegativeInfinity; }
        }

        /// <summary>
        /// Infinities fail these comparisons because a float infinity, widened to double, lies
        /// outside double.MinValue and double.MaxValue. NaN bounds also fail, because every
        /// comparison with NaN is false.
        /// </summary>
        public bool IsFinite
        {
            get
            {
                return double.MinValue <= Min.X && double.MaxValue >= Max.X
                    && double.MinValue <= Min.Y && double.MaxValue >= Max.Y
                    && double.MinValue <= Min.Z && double.MaxValue >= Max.Z;
            }
        }

        public bool IsInfinite
        {
            get { return Min.IsNegativeInfinity && Max.IsPositiveInfinity; }
        }

        public PointF Span
        {
            get { return new PointF(XRange.Span, YRange.Span, ZRange.Span); }
        }

        /// <summary>
        /// EmitDefaultValue = false leaves the member out of data-contract output when it holds its
        /// default value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public PointF Min;
        [DataMember(EmitDefaultValue = false)]
        public PointF Max;

        public float XMin
        {
            get { return Min.X; }
            set { Min.X = value; }
        }

        public float YMin
        {
            get { return Min.Y; }
            set { Min.Y = value; }
        }

        public float ZMin
        {
            get { return Min.Z; }
            set { Min.Z = value; }
        }

        public float XMax
        {
            get { return Max.X; }
            set { Max.X = value; }
        }

        public float YMax
        {
            get { return Max.Y; }
            set { Max.Y = value; }
        }

        public float ZMax
        {
            get { return Max.Z; }
            set { Max.Z = value; }
        }

        public float XSpan
        {
            get { return Max.X - Min.X; }
        }

        public float YSpan
        {
            get { return Max.Y - Min.Y; }
        }

        public float ZSpan
        {
            get { return Max.Z - Min.Z; }
        }

        public RangeF1D XRange
        {
            get { return new RangeF1D(Min.X, Max.X); }
            set
            {
                Min.X = value.Min;
                Max.X = value.Max;
            }
        }

        public RangeF1D YRange
        {
            get { return new RangeF1D(Min.Y, Max.Y); }
            set
            {
                Min.Y = value.Min;
                Max.Y = value.Max;
            }
        }

        public RangeF1D ZRange
        {
            get { return new RangeF1D(Min.Z, Max.Z); }
            set
            {
                Min.Z = value.Min;
                Max.Z = value.Max;
            }
        }

        public PointF Center
        {
            get { return new PointF(XRange.Center, YRange.Center, ZRange.Center); }
            set
            {
                // The same vector is added to both corners, so every span stays unchanged and only
                // the position moves.
                VectorF v = Center | value;
                Min += v;
                Max += v;
            }
        }

        public PointF Radius
        {
            get { return 0.5f * (Max - Min); }
        }

        /// <summary>
        /// Returns the product of the three spans, each clamped to at least 1e-10, so flat or
        /// inverted boxes still give a small positive result. For example, spans 2, 3 and 0 give 2
        /// * 3 * 1e-10 = 6e-10.
        /// </summary>
        public float Area
        {
            get
            {
                float x = Math.Max(1.0e-10f, Max.X - Min.X);
                float y = Math.Max(1.0e-10f, Max.Y - Min.Y);
                float z = Math.Max(1.0e-10f, Max.Z - Min.Z);
                return (x * y * z);
            }
        }

        public RangeF3D(float inXMin, float inXMax, float inYMin, float inYMax,
            float inZMin, float inZMax)
        {
            Min = new PointF(inXMin, inYMin, inZMin);
            Max = new PointF(inXMax, inYMax, inZMax);
        }

        public RangeF3D(RangeF1D inXRange, RangeF1D inYRange, RangeF1D inZRange)
        {
            Min = new PointF(inXRange.Min, inYRange.Min, inZRange.Min);
            Max = new PointF(inXRange.Max, inYRange.Max, inZRange.Max);
        }

        /// <summary>
        /// Sorts each axis independently, so any two opposite corners, given in any order, produce
        /// Min &lt;= Max on all three axes.
        /// </summary>
        public RangeF3D(PointF inPt1, PointF inPt2)
        {
            Min.X = Math.Min(inPt1.X, inPt2.X);
            Max.X = Math.Max(inPt1.X, inPt2.X);
            Min.Y = Math.Min(inPt1.Y, inPt2.Y);
            Max.Y = Math.Max(inPt1.Y, inPt2.Y);
            Min.Z = Math.Min(inPt1.Z, inPt2.Z);
            Max.Z = Math.Max(inPt1.Z, inPt2.Z);
        }

        /// <summary>
        /// Narrows the double coordinates to float before sorting each axis, so precision beyond
        /// float is lost.
        /// </summary>
        public RangeF3D(Point inPt1, Point inPt2)
        {
            float x1 = (float)inPt1.X;
            float y1 = (float)inPt1.Y;
            float z1 = (float)inPt1.Z;
            float x2 = (float)inPt2.X;
            float y2 = (float)inPt2.Y;
            float z2 = (float)inPt2.Z;
            Min.X = Math.Min(x1, x2);
            Max.X = Math.Max(x1, x2);
            Min.Y = Math.Min(y1, y2);
            Max.Y = Math.Max(y1, y2);
            Min.Z = Math.Min(z1, z2);
            Max.Z = Math.Max(z1, z2);
        }

        /// <summary>
        /// The struct must be fully assigned before an instance method such as Extend can be
        /// called, so it starts from Empty. An empty sequence therefore leaves the result Empty.
        /// </summary>
        public RangeF3D(IEnumerable<PointF> inPoints)
        {
            this = Empty;
            foreach (PointF pt in inPoints)
            {
                Extend(pt);
            }
        }

        /// <summary>
        /// Reads the same keys, in the same order, that Write emits. This constructor is reached
        /// through the reader delegate in the serialization region.
        /// </summary>
        private RangeF3D(IReader inReader)
        {
            Min = inReader.ReadReadableStruct<PointF>("Min");
            Max = inReader.ReadReadableStruct<PointF>("Max");
        }

        public RangeF3D(RangeF3D inRangeF3D)
        {
            Min = new PointF(inRangeF3D.Min);
            Max = new PointF(inRangeF3D.Max);
        }

        #region Overriden functions
        public override string ToString()
        {
            return "RangeF3D" + ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return ToString(this, inFormat, inFormatProvider);
        }

        /// <summary>
        /// Produces "(min; max)", with each corner formatted by PointF using the given format and
        /// provider.
        /// </summary>
        private static string ToString(RangeF3D inRangeF3D, string inFormat, IFormatProvider inFormatProvider)
        {
            StringBuilder str = new StringBuilder();

            str.Append("(");
            str.Append(inRangeF3D.Min.ToString(inFormat, inFormatProvider));
            str.Append(Separator);
            str.Append(" ");
            str.Append(inRangeF3D.Max.ToString(inFormat, inFormatProvider));
            str.Append(")");

            return str.ToString();
        }

        /// <summary>
        /// Returns a Boolean value indicating whether the current instance
        /// is equal to another obj instance.
        /// </summary>
        /// <param name="obj">Any object.</param>
        /// <returns>
        /// true if obj is a RangeF3D with the same bounds as the current instance,
        /// otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (!(obj is RangeF3D)) return false;
            return Equals((RangeF3D)obj);
        }

        /// <summary>
        /// Returns the hash code for the current instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for the current instance.
        /// </returns>
        public override int GetHashCode()
        {
            // Multiplying by 397 spreads Min's hash before it is XORed with Max's hash, so
            // swapping the two corners usually changes the result. The unchecked context lets the
            // multiplication wrap around instead of throwing.
            return unchecked(Min.GetHashCode() * 397) ^ Max.GetHashCode();
        }

        public static bool operator ==(RangeF3D obj1, RangeF3D obj2)
        {
            // Equality is exact, component by component, through PointF.Equals. Use CoincidesWith
            // when a tolerance is needed.
            return obj1.Equals(obj2);
        }

        public static bool operator !=(RangeF3D obj1, RangeF3D obj2)
        {
            return !obj1.Equals(obj2);
        }
        #endregion

        /// <summary>
        /// Indices 0, 1 and 2 return the X, Y and Z spans, not the bounds. Any other index throws.
        /// </summary>
        public float this[int inKey]
        {
            get
            {
                switch (inKey)
                {
                    case 0:
                        return XSpan;
                    case 1:
                        return YSpan;
                    case 2:
                        return ZSpan;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
            }
        }

        /// <summary>
        /// Replace infinity bounds by the other bound.
        /// </summary>
        public void FixFlatRange()
        {
            // Fixes Min first, then Max. A half-built axis such as Min.X = +infinity, Max.X = 5
            // becomes [5, 5]. A fully Empty axis ends as [-infinity, -infinity], because Min takes
            // Max's -infinity before Max is checked.
            if (Min.X == float.PositiveInfinity)
                Min.X = Max.X;
            if (Min.Y == float.PositiveInfinity)
                Min.Y = Max.Y;
            if (Min.Z == float.PositiveInfinity)
                Min.Z = Max.Z;
            if (Max.X == float.NegativeInfinity)
                Max.X = Min.X;
            if (Max.Y == float.NegativeInfinity)
                Max.Y = Min.Y;
            if (Max.Z == float.NegativeInfinity)
                Max.Z = Min.Z;
        }

        /// <summary>
        /// Set the current range to its bounding range once transformed by
        /// the specified matrix.
        /// </summary>
        /// <param name="inMatrix">The transformation matrix.</param>
        public void Transform(Matrix4x4F inMatrix)
        {
            // Maps all eight corners and rebuilds the box around them. A rotation therefore gives
            // the enclosing axis-aligned box, which can be larger than the rotated box itself.
            PointF[] corners = GetCorners();
            for (int i = 0; i < corners.Length; i++)
            {
                PointF corner = corners[i];
                corner.Transform(inMatrix);
                // The local copy is stored back into the array so that the rebuild below sees the
                // transformed corner.
                corners[i] = corner;
            }
            RangeF3D srPoint = new RangeF3D(corners);
            Min = srPoint.Min;
            Max = srPoint.Max;
        }

        /// <summary>
        /// Convert current points and vectors from the frame's coordinate system to
        /// the global coordinate system
        /// </summary>
        /// <param name="inFrame"></param>
        /// <returns></returns>
        public RangeF3D ToAbsolute(Frame inFrame)
        {
            // Unlike Transform, this leaves the current instance untouched and returns a new box
            // that encloses the eight converted corners.
            PointF[] corners = GetCorners();
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = inFrame.ToAbsolute(corners[i]);
            }
            return new RangeF3D(corners);
        }

        /// <summary>
        /// Convert current points and vectors from the global coordinate system to
        /// the coordinate system used by the frame
        /// </summary>
        /// <param name="inFrame"></param>
        /// <returns></returns>
        public RangeF3D ToRelative(Frame inFrame)
        {
            // As with ToAbsolute, the result is the axis-aligned box around the converted corners,
            // and the current instance is not modified.
            PointF[] corners = GetCorners();
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i] = inFrame.ToRelative(corners[i]);
            }
            return new RangeF3D(corners);
        }

        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            bool returned = Min.ApplyUnits(inConfiguration);
            // The non-short-circuit &= ensures Max is always processed, even when Min returns
            // false. The result is true only if both calls return true.
            returned &= Max.ApplyUnits(inConfiguration);
            return returned;
        }

        public void CheckIsNotEmpty()
        {
            if (IsEmpty)
                throw new Exception("Empty range.");
        }

        public void CheckIsFinite()
        {
            if (!IsFinite)
                throw new Exception("Not finite range.");
        }

        public void Set(float inXMin, float inXMax, float inYMin, float inYMax,
            float inZMin, float inZMax)
        {
            Min = new PointF(inXMin, inYMin, inZMin);
            Max = new PointF(inXMax, inYMax, inZMax);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(float inX, float inY, float inZ)
        {
            // Bounds are inclusive, so points lying on a face count as inside. For Empty, every
            // finite coordinate fails the first test against Min.X = +infinity.
            if (inX < Min.X) return false;
            if (inX > Max.X) return false;
            if (inY < Min.Y) return false;
            if (inY > Max.Y) return false;
            if (inZ < Min.Z) return false;
            if (inZ > Max.Z) return false;
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(Point inPoint)
        {
            if (inPoint.X < Min.X) return false;
            if (inPoint.X > Max.X) return false;
            if (inPoint.Y < Min.Y) return false;
            if (inPoint.Y > Max.Y) return false;
            if (inPoint.Z < Min.Z) return false;
            if (inPoint.Z > Max.Z) return false;
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(Point inPoint, double inTol)
        {
            // The tolerance widens the box by inTol on every side, and the comparisons run in
            // double. A negative tolerance shrinks the box instead.
            if (inPoint.X < (Min.X - inTol)) return false;
            if (inPoint.X > (Max.X + inTol)) return false;
            if (inPoint.Y < (Min.Y - inTol)) return false;
            if (inPoint.Y > (Max.Y + inTol)) return false;
            if (inPoint.Z < (Min.Z - inTol)) return false;
            if (inPoint.Z > (Max.Z + inTol)) return false;
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(RangeF3D inRangeF3D)
        {
            // The explicit check makes an Empty receiver contain nothing. An argument holding the
            // Empty bounds passes every later comparison against a finite receiver, because its
            // +infinity minima are never below and its -infinity maxima are never above.
            if (IsEmpty) return false;

            if (inRangeF3D.Min.X < Min.X) return false;
            if (inRangeF3D.Max.X > Max.X) return false;
            if (inRangeF3D.Min.Y < Min.Y) return false;
            if (inRangeF3D.Max.Y > Max.Y) return false;
            if (inRangeF3D.Min.Z < Min.Z) return false;
            if (inRangeF3D.Max.Z > Max.Z) return false;
            return true;
        }

        /// <summary>
        /// Compares squared differences with the squared tolerance, which is the same as testing
        /// |delta| &lt; inTol on each of the six bounds, whatever the sign of inTol. For example,
        /// inTol 0.1 and a delta of 0.05 gives 0.0025 &lt; 0.01, so they coincide. Because the
        /// comparison is strict, inTol 0 never matches, even for identical boxes.
        /// </summary>
        public bool CoincidesWith(RangeF3D inRangeF3D, float inTol)
        {
            float deltaXmin = Min.X - inRangeF3D.Min.X;
            float deltaYmin = Min.Y - inRangeF3D.Min.Y;
            float deltaZmin = Min.Z - inRangeF3D.Min.Z;
            float deltaXmax = Max.X - inRangeF3D.Max.X;
            float deltaYmax = Max.Y - inRangeF3D.Max.Y;
            float deltaZmax = Max.Z - inRangeF3D.Max.Z;

            float tol2 = inTol * inTol;
            return (deltaXmin * deltaXmin < tol2 && deltaYmin * deltaYmin < tol2 && deltaZmin * deltaZmin < tol2
                && deltaXmax * deltaXmax < tol2 && deltaYmax * deltaYmax < tol2 && deltaZmax * deltaZmax < tol2);
        }

        /// <summary>
        /// Each set bit selects the Max bound on that axis, and a clear bit selects Min. Min (0) is
        /// the all-minimum corner and X | Y | Z (7) is the all-maximum corner.
        /// </summary>
        [Flags]
        public enum Corners : byte
        {
            Min,
            X = 0x1,
            Y = 0x2,
            Z = 0x4,
        }

        public PointF GetCorner(Corners inPos)
        {
            // Bits above the low three are masked off, so any value maps to one of the eight
            // corners. The default case handles only the X | Y | Z combination.
            switch (inPos & (Corners.X | Corners.Y | Corners.Z))
            {
                case Corners.Min: return new PointF(Min.X, Min.Y, Min.Z);
                case Corners.X: return new PointF(Max.X, Min.Y, Min.Z);
                case Corners.Y: return new PointF(Min.X, Max.Y, Min.Z);
                case Corners.Z: return new PointF(Min.X, Min.Y, Max.Z);
                case Corners.X | Corners.Y: return new PointF(Max.X, Max.Y, Min.Z);
                case Corners.X | Corners.Z: return new PointF(Max.X, Min.Y, Max.Z);
                case Corners.Y | Corners.Z: return new PointF(Min.X, Max.Y, Max.Z);
                default: return new PointF(Max.X, Max.Y, Max.Z);
            }
        }

        /// <summary>
        /// The array is ordered by how many axes take Max, not by flag value. For example, index 3
        /// holds the Z corner (flag 4) and index 4 holds the X | Y corner (flag 3).
        /// </summary>
        public PointF[] GetCorners()
        {
            PointF[] corners = new PointF[8];
            corners[0] = (Min);
            corners[1] = (new PointF(Max.X, Min.Y, Min.Z));
            corners[2] = (new PointF(Min.X, Max.Y, Min.Z));
            corners[3] = (new PointF(Min.X, Min.Y, Max.Z));
            corners[4] = (new PointF(Max.X, Max.Y, Min.Z));
            corners[5] = (new PointF(Max.X, Min.Y, Max.Z));
            corners[6] = (new PointF(Min.X, Max.Y, Max.Z));
            corners[7] = (Max);
            return corners;
        }

        public float GetSqrDiagonalLength()
        {
            // The squared diagonal length avoids a square root, which helps when only comparing
            // sizes.
            return (Min | Max).SqrNorm;
        }

        public float GetDiagonalLength()
        {
            return (Min | Max).Norm;
        }

        public float GetDistance(PointF inPoint)
        {
            float dist2 = GetSqrDistance(inPoint);
            // Points inside the box, or on its surface, give exactly 0, and the square root is
            // skipped in that case.
            return (dist2 == 0f ? 0f : (float)Math.Sqrt(dist2));
        }

        /// <summary>
        /// Each axis adds the squared gap to the nearer face only when the point lies outside that
        /// slab. For the unit box and the point (2, 0.5, -1), the sum is 1 + 0 + 1 = 2.
        /// </summary>
        public float GetSqrDistance(PointF inPoint)
        {
            float dist2 = 0;
            if (inPoint.X < Min.X)
            {
                dist2 += (Min.X - inPoint.X) * (Min.X - inPoint.X);
            }
            else if (inPoint.X > Max.X)
            {
                dist2 += (Max.X - inPoint.X) * (Max.X - inPoint.X);
            }
            if (inPoint.Y < Min.Y)
            {
                dist2 += (Min.Y - inPoint.Y) * (Min.Y - inPoint.Y);
            }
            else if (inPoint.Y > Max.Y)
            {
                dist2 += (Max.Y - inPoint.Y) * (Max.Y - inPoint.Y);
            }
            if (inPoint.Z < Min.Z)
            {
                dist2 += (Min.Z - inPoint.Z) * (Min.Z - inPoint.Z);
            }
            else if (inPoint.Z > Max.Z)
            {
                dist2 += (Max.Z - inPoint.Z) * (Max.Z - inPoint.Z);
            }
            return dist2;
        }

        public bool Intersects(RangeF3D inRangeF3D)
        {
            // Each axis overlaps when the larger minimum does not exceed the smaller maximum, so
            // boxes that only touch count as intersecting. An Empty operand gives +infinity <=
            // -infinity on the first axis and so returns false.
            return Math.Max(Min.X, inRangeF3D.Min.X) <= Math.Min(Max.X, inRangeF3D.Max.X) &&
                   Math.Max(Min.Y, inRangeF3D.Min.Y) <= Math.Min(Max.Y, inRangeF3D.Max.Y) &&
                   Math.Max(Min.Z, inRangeF3D.Min.Z) <= Math.Min(Max.Z, inRangeF3D.Max.Z);
        }

        public bool Intersects(RangeF3D inRangeF3D, float inLinearTolerance)
        {
            // The tolerance is subtracted on one side only, so a gap of up to inLinearTolerance
            // still counts. For example, [0, 1] and [1.05, 2] with a tolerance of 0.1 give 0.95 <=
            // 1, which is true.
            return Math.Max(Min.X, inRangeF3D.Min.X) - inLinearTolerance <= Math.Min(Max.X, inRangeF3D.Max.X) &&
                   Math.Max(Min.Y, inRangeF3D.Min.Y) - inLinearTolerance <= Math.Min(Max.Y, inRangeF3D.Max.Y) &&
                   Math.Max(Min.Z, inRangeF3D.Min.Z) - inLinearTolerance <= Math.Min(Max.Z, inRangeF3D.Max.Z);
        }

        public bool Intersects(Plane inPlane, float inLinearTolerance)
        {
            // Pairs corner i with its opposite corner (~i & 7), giving 0-7, 1-6, 2-5 and 3-4,
            // which are the four main diagonals. Every corner ends a diagonal, so the box crosses
            // the plane exactly when some corner lies on it or some diagonal has its ends on
            // opposite sides.
            for (byte i = 0; i < 4; i++)
            {
                Point p0 = (Point)GetCorner((Corners)i);
                if (inPlane.Contains(p0, inLinearTolerance))
                    return true;
                Point p1 = (Point)GetCorner((Corners)((~i) & 7));
                if (inPlane.Contains(p1, inLinearTolerance))
                    return true;
                // The side is taken from the sign of the dot product with the plane normal Vz. A
                // point exactly on the plane reads as the non-positive side, but the Contains
                // checks above already handle such points.
                bool b0 = ((inPlane.Po | p0) * inPlane.Vz) > 0;
                bool b1 = ((inPlane.Po | p1) * inPlane.Vz) > 0;
                if (b0 != b1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clips the box axis by axis. For example, X [0, 2] intersected with [1, 3] gives [1, 2].
        /// As soon as one axis inverts, the whole box becomes Empty and the remaining axes are not
        /// processed.
        /// </summary>
        public void Intersect(RangeF3D inRangeF3D)
        {
            if (XMin < inRangeF3D.XMin)
                XMin = inRangeF3D.XMin;
            if (XMax > inRangeF3D.XMax)
                XMax = inRangeF3D.XMax;
            if (XMin > XMax)
            {
                this = RangeF3D.Empty;
                return;
            }
            if (YMin < inRangeF3D.YMin)
                YMin = inRangeF3D.YMin;
            if (YMax > inRangeF3D.YMax)
                YMax = inRangeF3D.YMax;
            if (YMin > YMax)
            {
                this = RangeF3D.Empty;
                return;
            }
            if (ZMin < inRangeF3D.ZMin)
                ZMin = inRangeF3D.ZMin;
            if (ZMax > inRangeF3D.ZMax)
                ZMax = inRangeF3D.ZMax;
            if (ZMin > ZMax)
            {
                this = RangeF3D.Empty;
            }
        }

        /// <summary>
        /// Separating-axis test for an infinite line through inAxis.Po along inAxis.Vx. It compares
        /// each component of the direction's cross product with the center offset against the box's
        /// projected half-widths. A diff equal to sum is treated as a miss.
        /// </summary>
        public bool Intersects(Axis inAxis)
        {
            double vcx, vcy, vcz;
            Point center = (Point)Center;
            vcx = center.X - inAxis.Po.X;
            vcy = center.Y - inAxis.Po.Y;
            vcz = center.Z - inAxis.Po.Z;
            double vdx, vdy, vdz;
            vdx = Math.Abs(inAxis.Vx.X);
            vdy = Math.Abs(inAxis.Vx.Y);
            vdz = Math.Abs(inAxis.Vx.Z);
            double xdw = 0.5 * XSpan;
            double ydw = 0.5 * YSpan;
            double zdw = 0.5 * ZSpan;
            double sum, diff;
            // With a unit direction whose component is exactly ±1, the other two components are 0.
            // Sum and diff are then both 0, and diff >= sum would reject every such line, so that
            // test is skipped.
            if (vdx != 1.0)
            {
                sum = ydw * vdz + zdw * vdy;
                diff = Math.Abs(inAxis.Vx.Y * vcz - inAxis.Vx.Z * vcy);
                if (diff >= sum) return false;
            }
            if (vdy != 1.0)
            {
                sum = xdw * vdz + zdw * vdx;
                diff = Math.Abs(inAxis.Vx.Z * vcx - inAxis.Vx.X * vcz);
                if (diff >= sum) return false;
            }
            if (vdz != 1.0)
            {
                sum = xdw * vdy + ydw * vdx;
                diff = Math.Abs(inAxis.Vx.X * vcy - inAxis.Vx.Y * vcx);
                if (diff >= sum) return false;
            }
            return true;
        }

        /// <summary>
        /// Treats inRay as a half-line starting at Po. The first three slab tests reject the ray
        /// when, on some axis, the offset exceeds the half-width and its product with the direction
        /// component is non-negative. The final three are the same cross-product tests as
        /// Intersects(Axis), but they use a strict &gt; and have no ±1 skip.
        /// </summary>
        public bool IntersectsRay(Axis inRay)
        {
            double xdw, ydw, zdw;
            Vector vAC = (Point)Center | inRay.Po;
            xdw = 0.5 * XSpan;
            ydw = 0.5 * YSpan;
            zdw = 0.5 * ZSpan;

            double vdx, vaxvcx, vAx, dx;
            vdx = inRay.Vx.X;
            vAx = Math.Abs(vdx);
            vaxvcx = vAC.X;
            dx = Math.Abs(vaxvcx);
            if ((dx > xdw) && (vaxvcx * vdx >= 0))
                return false;
            double vdy, vaxvcy, vAy, dy;
            vdy = inRay.Vx.Y;
            vAy = Math.Abs(vdy);
            vaxvcy = vAC.Y;
            dy = Math.Abs(vaxvcy);
            if ((dy > ydw) && (vaxvcy * vdy >= 0))
                return false;

            double vdz, vaxvcz, vAz, dz;
            vdz = inRay.Vx.Z;
            vAz = Math.Abs(vdz);
            vaxvcz = vAC.Z;
            dz = Math.Abs(vaxvcz);
            if ((dz > zdw) && (vaxvcz * vdz >= 0))
                return false;

            Vector VAD;
            VAD = inRay.Vx ^ vAC;
            double lvx, lvy, lvz;
            lvx = Math.Abs(VAD.X);
            double d = ydw * vAz + zdw * vAy;
            if (lvx > d)
                return false;
            lvy = Math.Abs(VAD.Y);
            d = xdw * vAz + zdw * vAx;
            if (lvy > d)
                return false;
            lvz = Math.Abs(VAD.Z);
            d = xdw * vAy + ydw * vAx;
            if (lvz > d)
                return false;

            return true;
        }

        /// <summary>
        /// Grows each bound to cover the argument. Uniting Empty with a box yields that box, and an
        /// Empty argument leaves the receiver unchanged.
        /// </summary>
        public void Unite(RangeF3D inRangeF3D)
        {
            if (XMin > inRangeF3D.XMin) XMin = inRangeF3D.XMin;
            if (XMax < inRangeF3D.XMax) XMax = inRangeF3D.XMax;

            if (YMin > inRangeF3D.YMin) YMin = inRangeF3D.YMin;
            if (YMax < inRangeF3D.YMax) YMax = inRangeF3D.YMax;

            if (ZMin > inRangeF3D.ZMin) ZMin = inRangeF3D.ZMin;
            if (ZMax < inRangeF3D.ZMax) ZMax = inRangeF3D.ZMax;
        }

        public bool Clashes(RangeF3D inRangeF3D)
        {
            // Same overlap rule as Intersects, with touching boxes counting as a clash, but both
            // Empty checks are explicit.
            if (IsEmpty || inRangeF3D.IsEmpty)
                return false;
            if (inRangeF3D.Min.X > Max.X || Min.X > inRangeF3D.Max.X)
                return false;
            if (inRangeF3D.Min.Y > Max.Y || Min.Y > inRangeF3D.Max.Y)
                return false;
            if (inRangeF3D.Min.Z > Max.Z || Min.Z > inRangeF3D.Max.Z)
                return false;
            return true;
        }

        /// <summary>
        /// True when this box lies within the argument; empty operands give false.
        /// </summary>
        public bool IsIncludeIn(RangeF3D inRangeF3D)
        {
            // Unlike Contains(RangeF3D), an Empty argument returns false here, as does an Empty
            // receiver.
            if (IsEmpty || inRangeF3D.IsEmpty)
                return false;
            if (Min.X < inRangeF3D.Min.X || inRangeF3D.Max.X < Max.X)
                return false;
            if (Min.Y < inRangeF3D.Min.Y || inRangeF3D.Max.Y < Max.Y)
                return false;
            if (Min.Z < inRangeF3D.Min.Z || inRangeF3D.Max.Z < Max.Z)
                return false;
            return true;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Extend(PointF inPoint)
        {
            Extend(inPoint.X, inPoint.Y, inPoint.Z);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Extend(float inX, float inY, float inZ)
        {
            // The Min and Max tests are separate ifs, not else-if, so the first point extended
            // into Empty sets both bounds on each axis.
            if (Min.X > inX)
                Min.X = inX;
            if (Max.X < inX)
                Max.X = inX;
            if (Min.Y > inY)
                Min.Y = inY;
            if (Max.Y < inY)
                Max.Y = inY;
            if (Min.Z > inZ)
                Min.Z = inZ;
            if (Max.Z < inZ)
                Max.Z = inZ;
        }

        /// <summary>
        /// Moves every face outward by inOffset, and a negative value shrinks the box. If any axis
        /// inverts, the whole box becomes Empty. For example, [0, 1] with offset -0.6 gives [0.6,
        /// 0.4], which becomes Empty.
        /// </summary>
        public void Offset(float inOffset)
        {
            Min.X -= inOffset; Max.X += inOffset;
            Min.Y -= inOffset; Max.Y += inOffset;
            Min.Z -= inOffset; Max.Z += inOffset;
            if (Min.X > Max.X || Min.Y > Max.Y || Min.Z > Max.Z)
                this = RangeF3D.Empty;
        }

        /// <summary>
        /// Expand each dimension of the range that is under
        /// a specified tolerance, around its center.
        /// </summary>
        /// <param name="inOffset">dimension threshold</param>
        public void Unflatten(float inOffset)
        {
            // Any axis thinner than inOffset is reset to exactly inOffset wide around its own
            // center. For example, X [2, 2] with inOffset 1 becomes [1.5, 2.5]. Axes that are
            // already wide enough keep their bounds.
            float offset2 = 0.5f * inOffset;
            if (Max.X - Min.X < inOffset)
            {
                float x = 0.5f * (Min.X + Max.X);
                Min.X = x - offset2;
                Max.X = x + offset2;
            }
            if (Max.Y - Min.Y < inOffset)
            {
                float y = 0.5f * (Min.Y + Max.Y);
                Min.Y = y - offset2;
                Max.Y = y + offset2;
            }
            if (Max.Z - Min.Z < inOffset)
            {
                float z = 0.5f * (Min.Z + Max.Z);
                Min.Z = z - offset2;
                Max.Z = z + offset2;
            }
        }

        public void Translate(VectorF inVector)
        {
            Min += inVector;
            Max += inVector;
        }

        /// <summary>
        /// Interpolates linearly on each axis: 0 gives Min, 1 gives Max, and values outside 0..1
        /// extrapolate. For example, u = 0.25 on X [0, 8] gives x = 2.
        /// </summary>
        public PointF GetPoint(float inU, float inV, float inW)
        {
            float x = (1.0f - inU) * Min.X + inU * Max.X;
            float y = (1.0f - inV) * Min.Y + inV * Max.Y;
            float z = (1.0f - inW) * Min.Z + inW * Max.Z;
            return new PointF(x, y, z);
        }

        /// <summary>
        /// Returns the smallest ratio of this box's span to the argument's span. Scaling the
        /// argument by that ratio fits it inside this box on every axis. For example, spans (10, 4,
        /// 6) against (5, 4, 2) give ratios 2, 1 and 3, so the result is 1. A zero argument span
        /// with a positive receiver span gives an infinite ratio, so that axis does not limit the
        /// result.
        /// </summary>
        public float FindFittingScale(RangeF3D inRangeToScale)
        {
            float xscale = XSpan / inRangeToScale.XSpan;
            float yscale = YSpan / inRangeToScale.YSpan;
            float zscale = ZSpan / inRangeToScale.ZSpan;
            return Math.Min(xscale, Math.Min(yscale, zscale));
        }

        #region Serialization

        /// <summary>
        /// Named by the string in the KnownType attribute on the struct, so renaming it or making
        /// it non-static would break data-contract type resolution.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Fixed identity returned by GetTypeIdentifier for this type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("0DBCB813-76A5-4EB6-BAE9-7ECB4EC6AFBB");

        public Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Produces the default struct value, not Empty, so callers that extend from it start
            // from the default corners.
            return delegate { return new RangeF3D(); };
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader) { return new RangeF3D(reader); };
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RangeF3D) };
        }

        #endregion

        #region IEquatable<RangeF3D> Members

        public bool Equals(RangeF3D inOther)
        {
            if (!Min.Equals(inOther.Min)) return false;
            if (!Max.Equals(inOther.Max)) return false;
            return true;
        }

        #endregion

        #region IWritable Members

        public long Write(IWriter inWriter)
        {
            // Writes Min, then Max, under the same keys and in the same order that Read and the
            // reader constructor expect. The returned counts are summed.
            long returned = inWriter.WriteWritableStruct("Min", ref Min);
            returned += inWriter.WriteWritableStruct("Max", ref Max);
            return returned;
        }

        public void Read(IReader inReader)
        {
            Min = inReader.ReadReadableStruct<PointF>("Min");
            Max = inReader.ReadReadableStruct<PointF>("Max");
        }

        #endregion

        #region IAfterReadable Members

        public void AfterRead(IReader inReader)
        {
        }

        #endregion
    }
}
