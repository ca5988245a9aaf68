using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry
{
    [DataContract]
    [KnownType("GetKnownType")]
    [DebuggerDisplay("({Min.X},{Min.Y},{Min.Z}),({Max.X},{Max.Y},{Max.Z})")]
    public struct Range3D: IEquatable<Range3D>, IKnownObject, IWritable, IReadable
    {
        [DataMember(EmitDefaultValue = false)]
        public Point Min;
        [DataMember(EmitDefaultValue = false)]
        public Point Max;

        public bool IsEmpty => Min.IsPositiveInfinity && Max.IsNegativeInfinity;
        public bool IsFinite => Min.X >= double.MinValue && Max.X <= double.MaxValue && Min.Y >= double.MinValue && Max.Y <= double.MaxValue && Min.Z >= double.MinValue && Max.Z <= double.MaxValue;
        public bool IsInfinite => Min.IsNegativeInfinity && Max.IsPositiveInfinity;
        public Point Span => new Point(XRange.Span, YRange.Span, ZRange.Span);

        public double XMin { get { return this.Min.X; } set { this.Min.X = value; } }
        public double YMin { get { return this.Min.Y; } set { this.Min.Y = value; } }
        public double ZMin { get { return this.Min.Z; } set { this.Min.Z = value; } }
        public double XMax { get { return this.Max.X; } set { this.Max.X = value; } }
        public double YMax { get { return this.Max.Y; } set { this.Max.Y = value; } }
        public double ZMax { get { return this.Max.Z; } set { this.Max.Z = value; } }

        public double XSpan { get { return this.Max.X - this.Min.X; } }
        public double YSpan { get { return this.Max.Y - this.Min.Y; } }
        public double ZSpan { get { return this.Max.Z - this.Min.Z; } }

        public Range1D XRange
        {
            get { return new Range1D(Min.X, Max.X); }
            set { Min.X = value.Min; Max.X = value.Max; }
        }
        public Range1D YRange
        {
            get { return new Range1D(Min.Y, Max.Y); }
            set { Min.Y = value.Min; Max.Y = value.Max; }
        }
        public Range1D ZRange
        {
            get { return new Range1D(Min.Z, Max.Z); }
            set { Min.Z = value.Min; Max.Z = value.Max; }
        }

        public Point Center
        {
            get { return new Point(XRange.Center, YRange.Center, ZRange.Center); }
            set 
            {
                Vector lMove = Center | value;
                Min += lMove;
                Max += lMove;
            }
        }

        public Point Radius => 0.5 * (Max - Min);

        public double Area
        {
            get
            {
                double lXLength = Math.Max(1.0e-10, Max.X - Min.X);
                double lYLength = Math.Max(1.0e-10, Max.Y - Min.Y);
                double lZLength = Math.Max(1.0e-10, Max.Z - Min.Z);
                return lXLength * lYLength * lZLength;
            }
        }

        [Flags]
        public enum Corners : byte
        {
            Min = 0,
            X = 1,
            Y = 2,
            Z = 4
        }

        public Range3D(
            double inXMin,
            double inXMax,
            double inYMin,
            double inYMax,
            double inZMin,
            double inZMax)
        {
            this.Min = new Point(inXMin, inYMin, inZMin);
            this.Max = new Point(inXMax, inYMax, inZMax);
        }

        public Range3D(
            Range1D inXRange,
            Range1D inYRange,
            Range1D inZRange)
        {
            this.Min = new Point(inXRange.Min, inYRange.Min, inZRange.Min);
            this.Max = new Point(inXRange.Max, inYRange.Max, inZRange.Max);
        }

        public Range3D(Point inPt1, Point inPt2)
        {
            this.Min.X = Math.Min(inPt1.X, inPt2.X);
            this.Max.X = Math.Max(inPt1.X, inPt2.X);
            this.Min.Y = Math.Min(inPt1.Y, inPt2.Y);
            this.Max.Y = Math.Max(inPt1.Y, inPt2.Y);
            this.Min.Z = Math.Min(inPt1.Z, inPt2.Z);
            this.Max.Z = Math.Max(inPt1.Z, inPt2.Z);
        }

        /// <summary>
        /// This constructor create a intelligent boundbox from a list of point.
        /// </summary>
        /// <param name="inPoints">A list of point</param>
        public Range3D(IList<Point> inPoints)
        {
            Point lPoint = inPoints[0];
            this.Min.X = lPoint.X;
            this.Max.X = lPoint.X;
            this.Min.Y = lPoint.Y;
            this.Max.Y = lPoint.Y;
            this.Min.Z = lPoint.Z;
            this.Max.Z = lPoint.Z;

            for (int i = 1; i < inPoints.Count; i++)
            {
                this.Extend(inPoints[i]);
            }
        }

        private Range3D(IReader inReader)
        {
            this.Min = inReader.ReadReadableStruct<Point>("Min");
            this.Max = inReader.ReadReadableStruct<Point>("Max");
        }

        public Range3D(Range3D inRange3D)
        {
            this.Min = new Point(inRange3D.Min);
            this.Max = new Point(inRange3D.Max);
        }

        public static readonly Range3D Empty = new Range3D(double.PositiveInfinity, double.NegativeInfinity, double.PositiveInfinity, double.NegativeInfinity, double.PositiveInfinity, double.NegativeInfinity);
        public static readonly Range3D Infinite = new Range3D(double.NegativeInfinity, double.PositiveInfinity, double.NegativeInfinity, double.PositiveInfinity, double.NegativeInfinity, double.PositiveInfinity);
        public static readonly Range3D Unit = new Range3D(0, 1.0, 0, 1.0, 0, 1.0);
        public static readonly Range3D UnitCentered = new Range3D(-0.5, 0.5, -0.5, 0.5, -0.5, 0.5);

        public static readonly char Separator = ';';
        private static readonly Guid TypeIdentifier = new Guid("156ACCE3-19E6-49BC-B0AA-D58862D4B44A");

        public override string ToString()
        {
            return "Range3D" + Range3D.ToString(this, "0.000", CultureInfo.CurrentCulture);
        }

        public string ToString(string inFormat, IFormatProvider inFormatProvider)
        {
            return Range3D.ToString(this, inFormat, inFormatProvider);
        }

        private static string ToString(Range3D inRange3D, string inFormat, IFormatProvider inFormatProvider)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append("(");
            builder.Append(inRange3D.Min.ToString(inFormat, inFormatProvider));
            builder.Append(Separator);
            builder.Append(" ");
            builder.Append(inRange3D.Max.ToString(inFormat, inFormatProvider));
            builder.Append(")");
            return builder.ToString();
        }

        public override bool Equals(object obj)
        {
            return (obj is Range3D) && Equals((Range3D)obj);
        }

        public override int GetHashCode()
        {
            return unchecked(Min.GetHashCode() * 397 ^ Max.GetHashCode());
        }

        public static bool operator ==(Range3D obj1, Range3D obj2)
        {
            return obj1.Equals(obj2);
        }

        public static bool operator !=(Range3D obj1, Range3D obj2)
        {
            return !obj1.Equals(obj2);
        }

        public double this[int inKey]
        {
            get
            {
                switch (inKey)
                {
                    case 0: return XSpan;
                    case 1: return YSpan;
                    case 2: return ZSpan;
                }
                throw new ArgumentOutOfRangeException();
            }
            set
            {
            }
        }

        public double GetDimMax()
        {
            double lDim = XSpan,
                lDimY = YSpan,
                lDimZ = ZSpan;
            if (lDim < lDimY) lDim = lDimY;
            if (lDim < lDimZ) lDim = lDimZ;
            return lDim;
        }

        public void Transform(Matrix4x4 inMatrix)
        {
            Point[] lPoints = GetCorners();
            for (int lCorner = 0; lCorner < lPoints.Length; lCorner++)
            {
                Point lPoint = lPoints[lCorner];
                lPoint.Transform(inMatrix);
                lPoints[lCorner] = lPoint;
            }
            Range3D lRange = new Range3D(lPoints);
            this.Min = lRange.Min;
            this.Max = lRange.Max;
        }

        public Range3D ToAbsolute(Frame inFrame)
        {
            Point[] lPoints = GetCorners();
            for (int lCorner = 0; lCorner < lPoints.Length; lCorner++)
            {
                lPoints[lCorner] = inFrame.ToAbsolute(lPoints[lCorner]);
            }
            return new Range3D(lPoints);
        }

        public Range3D ToRelative(Frame inFrame)
        {
            Point[] lPoints = GetCorners();
            for (int lCorner = 0; lCorner < lPoints.Length; lCorner++)
            {
                lPoints[lCorner] = inFrame.ToRelative(lPoints[lCorner]);
            }
            return new Range3D(lPoints);
        }

        /// <summary>
        /// Applies units configuration to the range.
        /// Returns TRUE if the range changed.
        /// </summary>
        /// <param name="inConfiguration"> Units configuration to apply.</param>

        public bool ApplyUnits(GalriVo.Base.Parameters.Units.UnitsConfiguration inConfiguration)
        {
            bool lChanged = this.Min.ApplyUnits(inConfiguration);
            lChanged |= this.Max.ApplyUnits(inConfiguration);
            return lChanged;
        }

        public void CheckIsNotEmpty()
        {
            if (IsEmpty) throw new Exception("Empty range.");
        }

        public void CheckIsFinite()
        {
            if (!IsFinite) throw new Exception("Not finite range.");
        }

        public void Set(
            double inXMin,
            double inXMax,
            double inYMin,
            double inYMax,
            double inZMin,
            double inZMax)
        {
            Min = new Point(inXMin, inYMin, inZMin);
            Max = new Point(inXMax, inYMax, inZMax);
        }

        public bool Contains(Point inPoint)
        {
            if (inPoint.X < this.Min.X) return false;
            if (inPoint.X > this.Max.X) return false;
            if (inPoint.Y < this.Min.Y) return false;
            if (inPoint.Y > this.Max.Y) return false;
            if (inPoint.Z < this.Min.Z) return false;
            if (inPoint.Z > this.Max.Z) return false;
            return true;
        }

        public bool Contains(Point inPoint, double inTol)
        {
            if (inPoint.X < this.Min.X - inTol) return false;
            if (inPoint.X > this.Max.X + inTol) return false;
            if (inPoint.Y < this.Min.Y - inTol) return false;
            if (inPoint.Y > this.Max.Y + inTol) return false;
            if (inPoint.Z < this.Min.Z - inTol) return false;
            if (inPoint.Z > this.Max.Z + inTol) return false;
            return true;
        }

        public bool Contains(Range3D inRange3D)
        {
            if (IsEmpty) return false;
            return (inRange3D.Min.X >= Min.X)
                && (inRange3D.Max.X <= Max.X)
                && (inRange3D.Min.Y >= Min.Y)
                && (inRange3D.Max.Y <= Max.Y)
                && (inRange3D.Min.Z >= Min.Z)
                && (inRange3D.Max.Z <= Max.Z)
                ;
        }

        public bool CoincidesWith(Range3D inRange3D, double inTol)
        {
            double lDiffMinX = Min.X - inRange3D.Min.X;
            double lDiffMinY = Min.Y - inRange3D.Min.Y;
            double lDiffMinZ = Min.Z - inRange3D.Min.Z;
            double lDiffMaxX = Max.X - inRange3D.Max.X;
            double lDiffMaxY = Max.Y - inRange3D.Max.Y;
            double lDiffMaxZ = Max.Z - inRange3D.Max.Z;
            double lTolSq = inTol * inTol;
            return lDiffMinX * lDiffMinX < lTolSq && lDiffMinY * lDiffMinY < lTolSq
                && lDiffMinZ * lDiffMinZ < lTolSq && lDiffMaxX * lDiffMaxX < lTolSq
                && lDiffMaxY * lDiffMaxY < lTolSq && lDiffMaxZ * lDiffMaxZ < lTolSq;
        }

        public Point GetCorner(Corners inPos)
        {
            switch (inPos & (Corners.X | Corners.Y | Corners.Z))
            {
                case Corners.Min: return Min;
                case Corners.X: return new Point(this.Max.X, this.Min.Y, this.Min.Z);
                case Corners.Y: return new Point(this.Min.X, this.Max.Y, this.Min.Z);
                case Corners.Z: return new Point(this.Min.X, this.Min.Y, this.Max.Z);
                case Corners.X | Corners.Y: return new Point(this.Max.X, this.Max.Y, this.Min.Z);
                case Corners.X | Corners.Z: return new Point(this.Max.X, this.Min.Y, this.Max.Z);
                case Corners.Y | Corners.Z: return new Point(this.Min.X, this.Max.Y, this.Max.Z);
                default: return Max;
            }
        }

        public Point[] GetCorners()
        {
            return new Point[] {
                Min,
                new Point(this.Max.X, this.Min.Y, this.Min.Z),
                new Point(this.Min.X, this.Max.Y, this.Min.Z),
                new Point(this.Min.X, this.Min.Y, this.Max.Z),
                new Point(this.Max.X, this.Max.Y, this.Min.Z),
                new Point(this.Max.X, this.Min.Y, this.Max.Z),
                new Point(this.Min.X, this.Max.Y, this.Max.Z),
                Max,
            };
        }

        public double GetSqrDiagonalLength()
        {
            return (Min | Max).SqrNorm;
        }

        public double GetDiagonalLength()
        {
            return (Min | Max).Norm;
        }

        public double GetDistance(Point inPoint)
        {
            double lSqrDistance = GetSqrDistance(inPoint);
            return (lSqrDistance == 0) ? 0 : Math.Sqrt(lSqrDistance);
        }

        public double GetSqrDistance(Point inPoint)
        {
            double lSqrDistance = 0;
            if (inPoint.X < this.Min.X)
                lSqrDistance += (this.Min.X - inPoint.X) * (this.Min.X - inPoint.X);
            else if (inPoint.X > this.Max.X)
                lSqrDistance += (this.Max.X - inPoint.X) * (this.Max.X - inPoint.X);
            if (inPoint.Y < this.Min.Y)
                lSqrDistance += (this.Min.Y - inPoint.Y) * (this.Min.Y - inPoint.Y);
            else if (inPoint.Y > this.Max.Y)
                lSqrDistance += (this.Max.Y - inPoint.Y) * (this.Max.Y - inPoint.Y);
            if (inPoint.Z < this.Min.Z)
                lSqrDistance += (this.Min.Z - inPoint.Z) * (this.Min.Z - inPoint.Z);
            else if (inPoint.Z > this.Max.Z)
                lSqrDistance += (this.Max.Z - inPoint.Z) * (this.Max.Z - inPoint.Z);
            return lSqrDistance;
        }

        public bool Intersects(Range3D inRange3D)
        {
            return (Math.Max(Min.X, inRange3D.Min.X) <= Math.Min(Max.X, inRange3D.Max.X))
                && (Math.Max(Min.Y, inRange3D.Min.Y) <= Math.Min(Max.Y, inRange3D.Max.Y))
                && (Math.Max(Min.Z, inRange3D.Min.Z) <= Math.Min(Max.Z, inRange3D.Max.Z))
                ;
        }

        public bool Intersects(Range3D inRange3D, double inLinearTolerance)
        {
            return (Math.Max(Min.X, inRange3D.Min.X) - inLinearTolerance <= Math.Min(Max.X, inRange3D.Max.X))
                && (Math.Max(Min.Y, inRange3D.Min.Y) - inLinearTolerance <= Math.Min(Max.Y, inRange3D.Max.Y))
                && (Math.Max(Min.Z, inRange3D.Min.Z) - inLinearTolerance <= Math.Min(Max.Z, inRange3D.Max.Z))
                ;
        }

        public bool Intersects(Plane inPlane, double inLinearTolerance)
        {
            for (byte lCornerId = 0; lCornerId < 4; lCornerId++)
            {
                Point lBaseCorner = GetCorner((Corners)lCornerId);

                // Test if any of the 4 points are in the plane
                if (inPlane.Contains(lBaseCorner, inLinearTolerance))
                {
                    return true;
                }
                Point oppositeCorner = GetCorner((Corners)(byte)((byte)(Corners.X | Corners.Y | Corners.Z) & ~lCornerId));
                if (inPlane.Contains(oppositeCorner, inLinearTolerance))
                {
                    return true;
                }

                // test if the two corners are situated on both side of the plane
                bool onPosSide = (((inPlane.Po | lBaseCorner) * inPlane.Vz) > 0);
                bool onNegSide = (((inPlane.Po | oppositeCorner) * inPlane.Vz) > 0);
                if (onPosSide != onNegSide)
                {
                    return true;
                }
            }
            return false;
        }

        public void Intersect(Range3D inRange3D)
        {
            if (this.XMin < inRange3D.XMin) this.XMin = inRange3D.XMin;
            if (this.XMax > inRange3D.XMax) this.XMax = inRange3D.XMax;
            if (this.XMin > this.XMax) { this = Empty; return; }
            if (this.YMin < inRange3D.YMin) this.YMin = inRange3D.YMin;
            if (this.YMax > inRange3D.YMax) this.YMax = inRange3D.YMax;
            if (this.YMin > this.YMax) { this = Empty; return; }
            if (this.ZMin < inRange3D.ZMin) this.ZMin = inRange3D.ZMin;
            if (this.ZMax > inRange3D.ZMax) this.ZMax = inRange3D.ZMax;
            if (this.ZMin > this.ZMax) { this = Empty; return; }
        }

        public bool Intersects(Axis inAxis)
        {
            Point lBoundBoxCenter = Center;
            Vector lHalfToCenter = new Vector(lBoundBoxCenter.X - inAxis.Po.X, lBoundBoxCenter.Y - inAxis.Po.Y, lBoundBoxCenter.Z - inAxis.Po.Z);
            double lAbsAxisX = Math.Abs(inAxis.Vx.X);
            double lAbsAxisY = Math.Abs(inAxis.Vx.Y);
            double lAbsAxisZ = Math.Abs(inAxis.Vx.Z);

            double lHalfYDimension = 0.5 * YSpan;
            double lHalfZDimension = 0.5 * ZSpan;

            if (lAbsAxisX != 1.0)
            { // If axis is the unit X vector then no need to compute cross products
              // Axis X
                double dot = inAxis.Vx.Y * lHalfToCenter.Z - inAxis.Vx.Z * lHalfToCenter.Y;
                double distX = lHalfYDimension * lAbsAxisZ + lHalfZDimension * lAbsAxisY;
                double absDot = Math.Abs(dot);
                if (absDot >= distX)
                { // Intersection is impossible
                    return false;
                }
            }
            double lHalfXDimensionV = 0.5 * XSpan;

            if (lAbsAxisY != 1.0)
            { // If axis is the unit Y vector then no need to compute cross products
              // Axis Y
                double lProdDistance = lHalfXDimensionV * lAbsAxisZ + lHalfZDimension * lAbsAxisX;
                double lCrossProduct = Math.Abs(inAxis.Vx.Z * lHalfToCenter.X - inAxis.Vx.X * lHalfToCenter.Z);
                if (lCrossProduct >= lProdDistance)
                { // Intersection is impossible
                    return false;
                }
            }
            if (lAbsAxisZ != 1.0)
            { // If axis is the unit Z vector then no need to compute cross products
              // Axis Z
                double lProdDistance = lHalfXDimensionV * lAbsAxisY + lHalfYDimension * lAbsAxisX;
                double lCrossProduct = Math.Abs(inAxis.Vx.X * lHalfToCenter.Y - inAxis.Vx.Y * lHalfToCenter.X);
                if (lCrossProduct >= lProdDistance)
                { // Intersection is impossible
                    return false;
                }
            }
            return true; // Intersection occurs
        }

        public bool IntersectsRay(Axis inRay)
        {
            Point lCenter = Center;
            Vector lMidtoRayPoint = lCenter | inRay.Po;
            double lHalfXDimension = 0.5 * XSpan;
            double lHalfYDimension = 0.5 * YSpan;
            double lHalfZDimension = 0.5 * ZSpan;
            double lAbsAxisX = inRay.Vx.X;
            double lAbsAxisXP = Math.Abs(lAbsAxisX);
            double lMidtoRayPointXP = lMidtoRayPoint.X;
            double lMidtoRayPointXPxP = Math.Abs(lMidtoRayPointXP);
            if ((lMidtoRayPointXPxP > lHalfXDimension) && (lMidtoRayPointXP * lAbsAxisX >= 0.0)) return false;

            double lAbsAxisY = inRay.Vx.Y;
            double lAbsAxisYP = Math.Abs(lAbsAxisY);
            double lMidtoRayPointYP = lMidtoRayPoint.Y;
            double lMidtoRayPointYPxP = Math.Abs(lMidtoRayPointYP);
            if ((lMidtoRayPointYPxP > lHalfYDimension) && (lMidtoRayPointYP * lAbsAxisY >= 0.0)) return false;

            double lAbsAxisZ = inRay.Vx.Z;
            double lAbsAxisZP = Math.Abs(lAbsAxisZ);
            double lMidtoRayPointZP = lMidtoRayPoint.Z;
            double lMidtoRayPointZPP = Math.Abs(lMidtoRayPointZP);
            if ((lMidtoRayPointZPP > lHalfZDimension) && (lMidtoRayPointZP * lAbsAxisZ >= 0.0)) return false;

            Vector lCross = inRay.Vx ^ lMidtoRayPoint;
            double lCrossP = Math.Abs(lCross.X);
            double lDistance = (lHalfYDimension * lAbsAxisZP) + (lHalfZDimension * lAbsAxisYP);
            if (lCrossP > lDistance) return false;

            lCrossP = Math.Abs(lCross.Y);
            lDistance = (lHalfXDimension * lAbsAxisZP) + (lHalfZDimension * lAbsAxisXP);
            if (lCrossP > lDistance) return false;

            lCrossP = Math.Abs(lCross.Z);
            lDistance = (lHalfXDimension * lAbsAxisYP) + (lHalfYDimension * lAbsAxisXP);
            if (lCrossP > lDistance) return false;

            return true;
        }

        public void Unite(Range3D inRange3D)
        {
            if (this.XMin > inRange3D.XMin) this.XMin = inRange3D.XMin;
            if (this.XMax < inRange3D.XMax) this.XMax = inRange3D.XMax;
            if (this.YMin > inRange3D.YMin) this.YMin = inRange3D.YMin;
            if (this.YMax < inRange3D.YMax) this.YMax = inRange3D.YMax;
            if (this.ZMin > inRange3D.ZMin) this.ZMin = inRange3D.ZMin;
            if (this.ZMax < inRange3D.ZMax) this.ZMax = inRange3D.ZMax;
        }

        public void Unite(RangeF3D inRange3D)
        {
            if (this.XMin > inRange3D.XMin) this.XMin = inRange3D.XMin;
            if (this.XMax < inRange3D.XMax) this.XMax = inRange3D.XMax;
            if (this.YMin > inRange3D.YMin) this.YMin = inRange3D.YMin;
            if (this.YMax < inRange3D.YMax) this.YMax = inRange3D.YMax;
            if (this.ZMin > inRange3D.ZMin) this.ZMin = inRange3D.ZMin;
            if (this.ZMax < inRange3D.ZMax) this.ZMax = inRange3D.ZMax;
        }

        public bool Clashes(Range3D inRange3D)
        {
            if (this.IsEmpty || inRange3D.IsEmpty) return false;
            if (inRange3D.Min.X > this.Max.X || this.Min.X > inRange3D.Max.X) { return false; }
            if (inRange3D.Min.Y > this.Max.Y || this.Min.Y > inRange3D.Max.Y) { return false; }
            if (inRange3D.Min.Z > this.Max.Z || this.Min.Z > inRange3D.Max.Z) { return false; }
            return true;
        }

        public bool IsIncludeIn(Range3D inRange3D)
        {
            if (this.IsEmpty || inRange3D.IsEmpty) return false;
            if (this.Min.X < inRange3D.Min.X || inRange3D.Max.X < this.Max.X) return false;
            if (this.Min.Y < inRange3D.Min.Y || inRange3D.Max.Y < this.Max.Y) return false;
            if (this.Min.Z < inRange3D.Min.Z || inRange3D.Max.Z < this.Max.Z) return false;
            return true;
        }

#if NETFULL
        [TargetedPatchingOptOut("")]
#endif
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Extend(Point inPoint)
        {
            Extend(inPoint.X, inPoint.Y, inPoint.Z);
        }

#if NETFULL
        [TargetedPatchingOptOut("")]
#endif
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Extend(double inX, double inY, double inZ)
        {
            if (Min.X > inX) Min.X = inX;
            if (Max.X < inX) Max.X = inX;
            if (Min.Y > inY) Min.Y = inY;
            if (Max.Y < inY) Max.Y = inY;
            if (Min.Z > inZ) Min.Z = inZ;
            if (Max.Z < inZ) Max.Z = inZ;
        }

        public void Offset(double inOffset)
        {
            Min.X -= inOffset;
            Max.X += inOffset;
            Min.Y -= inOffset;
            Max.Y += inOffset;
            Min.Z -= inOffset;
            Max.Z += inOffset;
            if (Min.X > Max.X || Min.Y > Max.Y || Min.Z > Max.Z) { this = Empty; return; }
        }

        public void Unflatten(double inOffset)
        {
            double halfOffset = 0.5 * inOffset;
            if (this.Max.X - this.Min.X < inOffset)
            {
                double center = 0.5 * (this.Min.X + this.Max.X);
                this.Min.X = center - halfOffset;
                this.Max.X = center + halfOffset;
            }
            if (this.Max.Y - this.Min.Y < inOffset)
            {
                double center = 0.5 * (this.Min.Y + this.Max.Y);
                this.Min.Y = center - halfOffset;
                this.Max.Y = center + halfOffset;
            }
            if (this.Max.Z - this.Min.Z < inOffset)
            {
                double center = 0.5 * (this.Min.Z + this.Max.Z);
                this.Min.Z = center - halfOffset;
                this.Max.Z = center + halfOffset;
            }
        }

        public void Translate(Vector inVector)
        {
            Min += inVector;
            Max += inVector;
        }

        public Point GetPoint(double inU, double inV, double inW)
        {
            return new Point((1 - inU) * Min.X + inU * Max.X, (1 - inV) * Min.Y + inV * Max.Y, (1 - inW) * Min.Z + inW * Max.Z);
        }

        public double FindFittingScale(Range3D inRangeToScale)
        {
            double lScaleX = XSpan / inRangeToScale.XSpan;
            double lScaleY = YSpan / inRangeToScale.YSpan;
            double lScaleZ = ZSpan / inRangeToScale.ZSpan;
            return Math.Min(lScaleX, Math.Min(lScaleY, lScaleZ));
        }

        [GalriVo.Base.Attributes.Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IKnownObject Members
        public Guid GetTypeIdentifier()
        {
            return Range3D.TypeIdentifier;
        }

        public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate () { return new Range3D(); };
        }

        public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (GalriVo.Base.RW.Serializers.IReader reader) { return new Range3D(reader); };
        }

        public Type[] GetKnownTypes()
        {
            return new Type[] { typeof(Range3D) };
        }

        #endregion

        #region IEquatable<Range3D> Members
        public bool Equals(Range3D inOther)
        {
            if (this.Min.Equals(inOther.Min) == false) return false;
            if (this.Max.Equals(inOther.Max) == false) return false;
            return true;
        }

        #endregion

        #region IWritable Members

        public long Write(IWriter inWriter)
        {
            long lByteSize = 0;
            //Min Property
            lByteSize += inWriter.WriteWritableStruct<Point>("Min", ref this.Min);

            //Max Property
            lByteSize += inWriter.WriteWritableStruct<Point>("Max", ref this.Max);

            return lByteSize;
        }

        #endregion

        #region IReadable Members

        public void Read(IReader inReader)
        {
            //Min Property
            this.Min = inReader.ReadReadableStruct<Point>("Min");

            //Max Property
            this.Max = inReader.ReadReadableStruct<Point>("Max");

        }

        public void AfterRead(IReader inReader)
        {
        }

        #endregion

    }
}
