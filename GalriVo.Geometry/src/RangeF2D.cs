/*
 * Describes an axis-aligned float rectangle through its Min and Max corner points, changed in
 * place by Extend, Intersect, Unite, Offset, Scale and the symmetry methods. The Empty sentinel
 * has inverted infinite corners, so growing it with Extend or Unite takes on the first point or
 * range given. Several predicates check IsEmpty first. Per-axis views come from XRange and YRange,
 * which reuse RangeF1D's Span and Center rules. Equality compares corners with PointF2D.Equals,
 * and serialization registers the type as a known object and writes Min then Max as nested
 * structs.
 */
namespace GalriVo.Geometry
{
    using global::GalriVo.Base.Attributes;
    using global::GalriVo.Base.Extensions;
    using global::GalriVo.Base.Geometry;
    using global::GalriVo.Base.Parameters.Units;
    using global::GalriVo.Base.RW.Serializers;
    using global::GalriVo.Base.Types;
    using global::GalriVo.Base;
    using global::GalriVo.Base.Context;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Text;

    [DebuggerDisplay("({Min.X},{Min.Y}),({Max.X},{Max.Y})")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public struct RangeF2D : IEquatable<RangeF2D>, IKnownObject, IWritable, IReadable
    {
        //---------------------------------------------------------------------
        //DataMembers
        //---------------------------------------------------------------------
        [DataMember(EmitDefaultValue = false)] public PointF2D Min;
        /// <summary>
        /// With EmitDefaultValue false, a corner equal to the default PointF2D is left out of data
        /// contract output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public PointF2D Max;


        //---------------------------------------------------------------------
        //Properties
        //---------------------------------------------------------------------
        public bool IsEmpty => Min.IsPositiveInfinity && Max.IsNegativeInfinity;

        /// <summary>
        /// Each axis tests Min against float.MinValue and Max against float.MaxValue; a NaN in any
        /// of those coordinates makes the result false.
        /// </summary>
        public bool IsFinite => float.MinValue <= Min.X && Max.X <= float.MaxValue && float.MinValue <= Min.Y && Max.Y <= float.MaxValue;

        public bool IsInfinite => Min.IsNegativeInfinity && Max.IsPositiveInfinity;

        /// <summary>
        /// Per-axis spans go through RangeF1D.Span, so an axis that is not finite reports +inf,
        /// while XSpan and YSpan subtract directly; for Empty, XSpan is -inf but Span.X is +inf.
        /// </summary>
        public PointF2D Span => new PointF2D(XRange.Span, YRange.Span);

        /// <summary>
        /// These setters write into the corner fields of this struct, so they change the variable
        /// they are called on.
        /// </summary>
        public float XMin { get => Min.X; set => Min.X = value; }
        public float XMax { get => Max.X; set => Max.X = value; }
        public float YMin { get => Min.Y; set => Min.Y = value; }
        public float YMax { get => Max.Y; set => Max.Y = value; }
        public float XSpan => Max.X - Min.X;
        public float YSpan => Max.Y - Min.Y;

        /// <summary>
        /// XRange and YRange copy one axis into a RangeF1D; assigning one replaces that axis's
        /// bounds without reordering them.
        /// </summary>
        public RangeF1D XRange { get => new RangeF1D(Min.X, Max.X); set { Min.X = value.Min; Max.X = value.Max; } }
        public RangeF1D YRange { get => new RangeF1D(Min.Y, Max.Y); set { Min.Y = value.Min; Max.Y = value.Max; } }

        /// <summary>
        /// The getter takes each axis's RangeF1D center, which is 0 for a fully unbounded axis. The
        /// setter shifts both corners by Center | value, so the size is kept.
        /// </summary>
        public PointF2D Center { get => new PointF2D(XRange.Center, YRange.Center); set { var translation = Center | value; Min += translation; Max += translation; } }
        /// <summary>
        /// Half the extent on each axis: Min (0,0) and Max (4,2) give (2,1).
        /// </summary>
        public PointF2D Radius => 0.5f * (Max - Min);

        public float Area
        {
            get
            {
                // Each side is clamped to at least 1e-10 so the product stays positive: width 0
                // and height 5 give 5e-10, and Empty gives 1e-20.
                float width = Math.Max(1e-10f, Max.X - Min.X);
                float height = Math.Max(1e-10f, Max.Y - Min.Y);
                return width * height;
            }
        }

        //---------------------------------------------------------------------
        //Static fields
        //---------------------------------------------------------------------
        public static readonly char Separator = ';';
        /// <summary>
        /// Min at +inf and Max at -inf on each axis, so the first Extend or Unite replaces both
        /// bounds of every axis.
        /// </summary>
        public static readonly RangeF2D Empty = new RangeF2D(float.PositiveInfinity, float.NegativeInfinity, float.PositiveInfinity, float.NegativeInfinity);
        public static readonly RangeF2D Infinite = new RangeF2D(float.NegativeInfinity, float.PositiveInfinity, float.NegativeInfinity, float.PositiveInfinity);
        public static readonly RangeF2D Unit = new RangeF2D(0, 1, 0, 1);
        public static readonly RangeF2D UnitCentered = new RangeF2D(-0.5f, 0.5f, -0.5f, 0.5f);

        //---------------------------------------------------------------------
        //Enum
        //---------------------------------------------------------------------
        [Flags]
        public enum Corners : byte
        {
            /// <summary>
            /// In GetCorner, bit X takes Max.X instead of Min.X and bit Y takes Max.Y instead of
            /// Min.Y.
            /// </summary>
            X = 1 << 0,
            Y = 1 << 1
        }

        //---------------------------------------------------------------------
        //Construction
        //---------------------------------------------------------------------
        public RangeF2D(float inXMin, float inXMax, float inYMin, float inYMax)
        {
            // Arguments come as XMin, XMax, YMin, YMax rather than corner by corner, and are
            // stored without reordering.
            Min = new PointF2D(inXMin, inYMin);
            Max = new PointF2D(inXMax, inYMax);
        }

        //---------------------------------------------------------------------
        public RangeF2D(PointF2D inPt1, PointF2D inPt2)
        {
            // Coordinates are sorted per axis, so any two opposite corners give an ordered range:
            // (3,1) and (0,5) give Min (0,1) and Max (3,5).
            Min.X = Math.Min(inPt1.X, inPt2.X);
            Max.X = Math.Max(inPt1.X, inPt2.X);
            Min.Y = Math.Min(inPt1.Y, inPt2.Y);
            Max.Y = Math.Max(inPt1.Y, inPt2.Y);
        }

        //---------------------------------------------------------------------
        public RangeF2D(params PointF2D[] inPoints)
            : this(inPoints[0].X, inPoints[0].X, inPoints[0].Y, inPoints[0].Y)
        {
            // The range starts from the first point and grows with the rest; an empty array throws
            // IndexOutOfRangeException when inPoints[0] is read.
            for (var i = 1; i < inPoints.Length; i++)
                Extend(inPoints[i]);
        }

        //---------------------------------------------------------------------
        public RangeF2D(IEnumerable<PointF2D> inPoints)
            : this(Empty)
        {
            // Because it starts from Empty, an empty sequence yields Empty and the first point
            // sets both corners.
            foreach (var point in inPoints)
                Extend(point);
        }

        //---------------------------------------------------------------------
        private RangeF2D(IReader inReader)
        {
            // Private constructor used by the reader delegate; it reads the corners under the same
            // names Write uses.
            Min = inReader.ReadReadableStruct<PointF2D>(nameof(Min));
            Max = inReader.ReadReadableStruct<PointF2D>(nameof(Max));
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Constructor-copy
        /// </summary>
        public RangeF2D(RangeF2D inRangeF2D)
        {
            Min = new PointF2D(inRangeF2D.Min);
            Max = new PointF2D(inRangeF2D.Max);
        }

        //---------------------------------------------------------------------
        public override string ToString() => $"RangeF2D{ToString(this, "0.000", CultureInfo.CurrentCulture)}";

        //---------------------------------------------------------------------
        public string ToString(string inFormat, IFormatProvider inFormatProvider) => ToString(this, inFormat, inFormatProvider);

        //---------------------------------------------------------------------
        private static string ToString(RangeF2D inRangeF2D, string inFormat, IFormatProvider inFormatProvider)
        {
            // Builds "(Min; Max)" from PointF2D's own formatting with the given format and
            // provider.
            var stringBuilder = new StringBuilder();

            stringBuilder.Append("(");
            stringBuilder.Append(inRangeF2D.Min.ToString(inFormat, inFormatProvider));
            stringBuilder.Append(Separator);
            stringBuilder.Append(" ");
            stringBuilder.Append(inRangeF2D.Max.ToString(inFormat, inFormatProvider));
            stringBuilder.Append(")");

            return stringBuilder.ToString();
        }

        //---------------------------------------------------------------------
        //Operations
        //---------------------------------------------------------------------
        [SuppressMessage("Style", "IDE0060:Supprimer le paramètre inutilisé", Justification = "<En attente>")]
        public override bool Equals(object obj)
        {
            // Objects that are not a RangeF2D return false; otherwise the typed Equals compares
            // the corners.
            return obj is RangeF2D d && Equals(d);
        }


        //---------------------------------------------------------------------
        public override int GetHashCode()
        {
            unchecked
            {
                // Min's hash is multiplied by 397 before the XOR so that swapping Min and Max
                // changes the result; unchecked lets the multiplication wrap around.
                return (Min.GetHashCode() * 397) ^ Max.GetHashCode();
            }
        }

        //---------------------------------------------------------------------
        public static bool operator ==(RangeF2D obj1, RangeF2D obj2)
        {
            return obj1.Equals(obj2);
        }

        //---------------------------------------------------------------------
        public static bool operator !=(RangeF2D obj1, RangeF2D obj2)
        {
            return !obj1.Equals(obj2);
        }

        //---------------------------------------------------------------------
        public bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // The &= operator does not short-circuit, so Max is still converted when Min reports
            // false; the result is true only if both report true.
            var resultat = Min.ApplyUnits(inConfiguration);
            resultat &= Max.ApplyUnits(inConfiguration);
            return resultat;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Extend the bounding range to include the ordinat (inX,inY).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Extend(float inX, float inY)
        {
            // Each bound is tested on its own, so on Empty the first point passes both the < and >
            // tests and becomes Min and Max; a NaN coordinate fails every test and is ignored.
            if (inX < Min.X)
                Min.X = inX;
            if (inX > Max.X)
                Max.X = inX;

            if (inY < Min.Y)
                Min.Y = inY;
            if (inY > Max.Y)
                Max.Y = inY;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Extend the bounding range to include the ordinat inPoint.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Extend(PointF2D inPoint)
        {
            // Works like Extend(float, float): Empty extended by (2,3) and then by (-1,5) gives
            // Min (-1,3) and Max (2,5).
            if (inPoint.X < Min.X)
                Min.X = inPoint.X;
            if (inPoint.X > Max.X)
                Max.X = inPoint.X;

            if (inPoint.Y < Min.Y)
                Min.Y = inPoint.Y;
            if (inPoint.Y > Max.Y)
                Max.Y = inPoint.Y;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns true if the range contains the specified point.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(PointF2D inPoint)
        {
            // Points on the border count as inside; Empty contains no point because every
            // coordinate is below +inf.
            if (inPoint.X < Min.X)
                return false;
            if (inPoint.X > Max.X)
                return false;
            if (inPoint.Y < Min.Y)
                return false;
            if (inPoint.Y > Max.Y)
                return false;
            return true;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns true if the range contains the specified point.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(PointF2D inPoint, float inTolerance)
        {
            // Each side moves outward by the tolerance; a negative tolerance shrinks the accepted
            // area instead.
            if (inPoint.X < Min.X - inTolerance)
                return false;
            if (inPoint.X > Max.X + inTolerance)
                return false;
            if (inPoint.Y < Min.Y - inTolerance)
                return false;
            if (inPoint.Y > Max.Y + inTolerance)
                return false;
            return true;
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Returns true if the range contains the specified range.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(RangeF2D inRange)
        {
            // Inclusive on every side and false when this range is Empty; an Empty argument passes
            // every comparison, so it counts as contained in any non-empty range.
            return !IsEmpty && inRange.Min.X >= Min.X && inRange.Max.X <= Max.X && inRange.Min.Y >= Min.Y && inRange.Max.Y <= Max.Y;
        }

        //---------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool ContainsStrictly(RangeF2D inRange, float inTolerance)
        {
            // The argument, grown by the tolerance, must lie strictly inside: [1; 9] in [0; 10]
            // with tolerance 1 fails because 1 - 1 > 0 is false.
            return !IsEmpty && inRange.Min.X - inTolerance > Min.X && inRange.Max.X + inTolerance < Max.X && inRange.Min.Y - inTolerance > Min.Y && inRange.Max.Y + inTolerance < Max.Y;
        }

        //---------------------------------------------------------------------
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(RangeF2D inRange, float inTolerance)
        {
            // The argument, shrunk by the tolerance, must lie strictly inside, so equal ranges
            // pass: [0; 10] in [0; 10] with tolerance 0.1 gives 0.1 > 0 and 9.9 < 10.
            return !IsEmpty && inRange.Min.X + inTolerance > Min.X && inRange.Max.X - inTolerance < Max.X && inRange.Min.Y + inTolerance > Min.Y && inRange.Max.Y - inTolerance < Max.Y;
        }

        //---------------------------------------------------------------------
        public void Intersect(RangeF2D inRange)
        {
            // X is clamped first; if it inverts, the range becomes Empty and the early return
            // skips the Y axis, which Empty already sets.
            if (XMin < inRange.XMin)
                XMin = inRange.XMin;
            if (XMax > inRange.XMax)
                XMax = inRange.XMax;
            if (XMin > XMax)
            {
                this = Empty;
                return; //empty
            }

            // Y is clamped the same way: [0; 4]x[0; 4] intersected with [2; 6]x[5; 9] keeps X as
            // [2; 4] but inverts Y to [5; 4], so the result is Empty.
            if (YMin < inRange.YMin)
                YMin = inRange.YMin;
            if (YMax > inRange.YMax)
                YMax = inRange.YMax;
            if (YMin > YMax)
            {
                this = Empty;
            } //empty
        }

        /// <summary>
        /// The rectangle in argument intersects the current rectangle.
        /// </summary>
        public bool Intersects(RangeF2D inExtent)
        {
            // Inclusive on each axis, so rectangles that share only an edge or a corner intersect.
            return Math.Max(Min.X, inExtent.Min.X) <= Math.Min(Max.X, inExtent.Max.X) && Math.Max(Min.Y, inExtent.Min.Y) <= Math.Min(Max.Y, inExtent.Max.Y);
        }

        /// <summary>
        /// The rectangle in argument intersects the current rectangle.
        /// Also returns the area of intersection.
        /// </summary>
        public bool Intersects(RangeF2D inExtent, out float outArea)
        {
            // The overlap is worked out per axis; touching rectangles return true with an area of
            // 0, and disjoint ones return false with an area of 0.
            var newMinX = Math.Max(Min.X, inExtent.Min.X);
            var newMaxX = Math.Min(Max.X, inExtent.Max.X);
            var newMinY = Math.Max(Min.Y, inExtent.Min.Y);
            var newMaxY = Math.Min(Max.Y, inExtent.Max.Y);
            var res = newMinX <= newMaxX && newMinY <= newMaxY;
            if (res) outArea = (newMaxX - newMinX) * (newMaxY - newMinY);
            else outArea = 0.0f;
            return res;
        }

        public bool Intersects(RangeF2D inExtent, float inLinearTolerance)
        {
            // The larger minimum on each axis is lowered by the tolerance, so gaps up to the
            // tolerance still count as intersecting.
            return Math.Max(Min.X, inExtent.Min.X) - inLinearTolerance <= Math.Min(Max.X, inExtent.Max.X)
                && Math.Max(Min.Y, inExtent.Min.Y) - inLinearTolerance <= Math.Min(Max.Y, inExtent.Max.Y);
        }

        //---------------------------------------------------------------------
        public PointF2D GetCorner(Corners inPos)
        {
            // Bits other than X and Y are masked away, so every value maps to one of the four
            // corners, and 0 gives Min.
            switch (inPos & (Corners.X | Corners.Y))
            {
                default: return Min;
                case Corners.X: return new PointF2D(Max.X, Min.Y);
                case Corners.Y: return new PointF2D(Min.X, Max.Y);
                case Corners.X | Corners.Y: return Max;
            }
        }

        //---------------------------------------------------------------------
        public void GetCorners(bool inRotatesClockwise, List<PointF2D> outPoints)
        {
            // The list is cleared first and stays empty for Empty; otherwise four corners are
            // added, starting at Min.
            outPoints.Clear();
            if (IsEmpty)
            {
                return;
            }

            if (inRotatesClockwise)
            {
                // Min, top-left, Max, bottom-right: this runs clockwise when the Y axis points up.
                outPoints.Add(GetCorner(0));
                outPoints.Add(GetCorner(Corners.Y));
                outPoints.Add(GetCorner(Corners.X | Corners.Y));
                outPoints.Add(GetCorner(Corners.X));
            }
            else
            {
                // Min, bottom-right, Max, top-left: this runs counterclockwise when the Y axis
                // points up.
                outPoints.Add(GetCorner(0));
                outPoints.Add(GetCorner(Corners.X));
                outPoints.Add(GetCorner(Corners.X | Corners.Y));
                outPoints.Add(GetCorner(Corners.Y));
            }
        }

        //---------------------------------------------------------------------
        public float GetSqrDiagonalLength()
        {
            // Applies PointF2D's | operator to the two corners, the same operator the Center
            // setter adds as a translation, and takes the squared norm of the result.
            return (Min | Max).SqrNorm;
        }

        //---------------------------------------------------------------------
        public float GetDiagonalLength()
        {
            return (Min | Max).Norm;
        }

        //---------------------------------------------------------------------
        public float GetDistance(PointF2D inPoint)
        {
            // A squared distance within 1e-9 of zero, which includes every point inside or on the
            // border, returns exactly 0 without taking a square root.
            var distance = GetSqrDistance(inPoint);
            if (!distance.EqualsWithTol(0.0f, 1e-9f))
                distance = (float)Math.Sqrt(distance);
            else
                distance = 0.0f;
            return distance;
        }

        //---------------------------------------------------------------------
        public float GetSqrDistance(PointF2D inPoint)
        {
            // An axis adds the squared gap to its nearer bound only when the point is outside on
            // that axis: Min (0,0), Max (2,2) and point (5,6) give 9 + 16 = 25, so GetDistance
            // returns 5.
            var res = 0.0f;
            if (inPoint.X < Min.X)
            {
                res += (Min.X - inPoint.X) * (Min.X - inPoint.X);
            }
            else if (inPoint.X > Max.X)
            {
                res += (Max.X - inPoint.X) * (Max.X - inPoint.X);
            }

            if (inPoint.Y < Min.Y)
            {
                res += (Min.Y - inPoint.Y) * (Min.Y - inPoint.Y);
            }
            else if (inPoint.Y > Max.Y)
            {
                res += (Max.Y - inPoint.Y) * (Max.Y - inPoint.Y);
            }

            return res;
        }

        //---------------------------------------------------------------------
        public void Unite(RangeF2D inExtent)
        {
            // Bounds only move outward, so uniting Empty with a range yields that range, and
            // uniting a range with Empty leaves it unchanged.
            if (XMin > inExtent.XMin)
                XMin = inExtent.XMin;
            if (XMax < inExtent.XMax)
                XMax = inExtent.XMax;
            if (YMin > inExtent.YMin)
                YMin = inExtent.YMin;
            if (YMax < inExtent.YMax)
                YMax = inExtent.YMax;
        }

        //---------------------------------------------------------------------
        public bool Clashes(RangeF2D inExtent)
        {
            // Unlike Intersects, this returns false if either range is Empty; otherwise touching
            // edges count as a clash.
            if (IsEmpty || inExtent.IsEmpty)
                return false;
            if (inExtent.Min.X > Max.X || Min.X > inExtent.Max.X)
                return false;
            if (inExtent.Min.Y > Max.Y || Min.Y > inExtent.Max.Y)
                return false;
            return true;
        }

        //---------------------------------------------------------------------
        public void Offset(float inOffset)
        {
            // Every side moves outward by the offset, and a negative offset shrinks the range; if
            // either axis inverts, the range becomes Empty, e.g. [0; 4] with offset -3 gives [3;
            // 1] and so Empty.
            Min.X -= inOffset;
            Max.X += inOffset;
            Min.Y -= inOffset;
            Max.Y += inOffset;
            if (Min.X > Max.X || Min.Y > Max.Y)
                this = Empty;
        }

        public void Offset(float inOffsetX, float inOffsetY)
        {
            // Same as Offset(float), with separate amounts for X and Y.
            Min.X -= inOffsetX;
            Max.X += inOffsetX;
            Min.Y -= inOffsetY;
            Max.Y += inOffsetY;
            if (Min.X > Max.X || Min.Y > Max.Y)
                this = Empty;
        }

        //---------------------------------------------------------------------
        public void Scale(float inScale)
        {
            // Both corners are multiplied about the origin; a negative factor leaves Min above Max
            // because nothing here reorders them.
            Min *= inScale;
            Max *= inScale;
        }

        //---------------------------------------------------------------------
        public void Scale(float inScale, PointF2D inCenter)
        {
            // Each coordinate moves along its line through the center: scale 2 about (1,1) maps
            // Min (0,0) to (-1,-1) and Max (2,2) to (3,3).
            Min.X = inCenter.X + inScale * (Min.X - inCenter.X);
            Min.Y = inCenter.Y + inScale * (Min.Y - inCenter.Y);

            Max.X = inCenter.X + inScale * (Max.X - inCenter.X);
            Max.Y = inCenter.Y + inScale * (Max.Y - inCenter.Y);
        }

        //---------------------------------------------------------------------
        public void ScaleAroundCenter(float inScale)
        {
            // Center is evaluated once, as the argument, before Scale changes any corner, so the
            // middle of the range stays where it was.
            Scale(inScale, Center);
        }

        //---------------------------------------------------------------------
        public void SymmetrizingAboutY()
        {
            // Negating X alone would put Min.X above Max.X, so the two values are swapped back:
            // [1; 3] becomes [-3; -1].
            Min.X = -Min.X;
            Max.X = -Max.X;
            var dummy = Min.X;
            Min.X = Max.X;
            Max.X = dummy;
        }

        //---------------------------------------------------------------------
        public void SymmetrizingAboutX()
        {
            // The same mirror on Y, keeping Min.Y below Max.Y.
            Min.Y = -Min.Y;
            Max.Y = -Max.Y;
            var dummy = Min.Y;
            Min.Y = Max.Y;
            Max.Y = dummy;
        }

        //---------------------------------------------------------------------
        public Point2D GetPoint(float inU, float inV)
        {
            // Interpolates each axis in double: (0,0) gives Min, (1,1) gives Max, (0.5,0.5) gives
            // the middle, and values outside [0; 1] extrapolate.
            return new Point2D((1.0 - inU) * Min.X + inU * Max.X, (1.0 - inV) * Min.Y + inV * Max.Y);
        }

        //---------------------------------------------------------------------
        [Preserve]
        private static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();
        /// <summary>
        /// The fixed identifier ties serialized data to this type; the delegates create either a
        /// default range or one read from a reader.
        /// </summary>
        public Guid GetTypeIdentifier() => TypeIdentifier;
        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => new InstanciateKnownObjectDelegate(() => new RangeF2D());
        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => new InstanciateWithReaderKnownObjectDelegate((reader) => new RangeF2D(reader));
        public Type[] GetKnownTypes() => new Type[] { typeof(RangeF2D) };
        private static readonly Guid TypeIdentifier = new Guid("C6502D3E-82D7-482B-80A9-F69D1448851F");
        //---------------------------------------------------------------------
        public bool Equals(RangeF2D inOther)
        {
            // Both corners must satisfy PointF2D.Equals, and the first mismatch returns false.
            if (!Min.Equals(inOther.Min))
                return false;

            if (!Max.Equals(inOther.Max))
                return false;

            return true;
        }
        //---------------------------------------------------------------------
        public long Write(IWriter inWriter)
        {
            long sizeWritten = 0;
            // Corners are written by reference as nested structs, Min then Max, and the total adds
            // the sizes the writer reports.
            sizeWritten += inWriter.WriteWritableStruct(nameof(Min), ref Min);
            sizeWritten += inWriter.WriteWritableStruct(nameof(Max), ref Max);
            return sizeWritten;
        }
        public void Read(IReader inReader)
        {
            // Reads the corners back under the same names Write uses.
            Min = inReader.ReadReadableStruct<PointF2D>(nameof(Min));
            Max = inReader.ReadReadableStruct<PointF2D>(nameof(Max));
        }
        public void AfterRead(IReader inReader)
        {
        }
    }
}
