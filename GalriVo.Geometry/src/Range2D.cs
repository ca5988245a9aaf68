using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry
{
	/// <summary>
	/// A struct: methods such as Extend or Intersect change a copy when called on a value read from
	/// a property or a readonly field.
	/// </summary>
	[DebuggerDisplay("({Min.X},{Min.Y}),({Max.X},{Max.Y})")]
	[DataContract]
	[KnownType("GetKnownType")]
	public struct Range2D : IEquatable<Range2D>, IKnownObject, IWritable, IReadable
	{
		public static readonly char Separator = ';';
		/// <summary>
		/// Empty uses inverted infinities so that the first Extend or Unite replaces both bounds; a
		/// plain zero range would wrongly keep the origin.
		/// </summary>
		public static readonly Range2D Empty = new Range2D(double.PositiveInfinity, double.NegativeInfinity, 
			double.PositiveInfinity, double.NegativeInfinity);
		public static readonly Range2D Infinite = new Range2D(double.NegativeInfinity, double.PositiveInfinity, 
			double.NegativeInfinity, double.PositiveInfinity);

		public static readonly Range2D Unit = new Range2D(0, 1, 0, 1);
		public static readonly Range2D UnitCentered = new Range2D(-0.5, 0.5, -0.5, 0.5);

		/// <summary>
		/// Identifies this type in the known-object serializer; changing it breaks reading of data
		/// already written.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("AC439C16-5840-42E1-A89F-41E04D7FB058");

		[Flags]
		public enum Corners : byte
		{
			X = 1 << 0,
			Y = 1 << 1
		}

		#region Read

		/// <summary>
		/// Reads fields in the order Min then Max, which must stay in step with Write.
		/// </summary>
		private Range2D(IReader inReader)
		{
			Min = inReader.ReadReadableStruct<Point2D>(nameof(Min));
			Max = inReader.ReadReadableStruct<Point2D>(nameof(Max));
		}

		#endregion

		[DataMember(EmitDefaultValue = false)]
		public Point2D Min;

		[DataMember(EmitDefaultValue = false)]
		public Point2D Max;

		#region Ranges accesses

		/// <summary>
		/// Test the range is empty (means a the range initialized to this null-range will contain nothing)
		/// </summary>
		public bool IsEmpty => Min.IsPositiveInfinity && Max.IsNegativeInfinity;

		/// <summary>
		/// Uses infinity comparisons and is false for Empty and Infinite; a NaN bound also makes it
		/// false.
		/// </summary>
		public bool IsFinite => Min.X >= double.MinValue && Max.X <= double.MaxValue &&
								Min.Y >= double.MinValue && Max.Y <= double.MaxValue;

		/// <summary>
		/// Test the range is infinite (mean by extension it contains all double.)
		/// </summary>
		public bool IsInfinite => Min.IsNegativeInfinity && Max.IsPositiveInfinity;

	    /// <summary>
	    /// For Empty the spans follow from the inverted bounds and are not meaningful sizes.
	    /// </summary>
	    public Point2D Span => new Point2D(XRange.Span, YRange.Span);

        public double XMin
		{
			get { return Min.X; }
			set { Min.X = value; }
		}

		public double XMax
		{
			get { return Max.X; }
			set { Max.X = value; }
		}

		public double YMin
		{
			get { return Min.Y; }
			set { Min.Y = value; }
		}

		public double YMax
		{
			get { return Max.Y; }
			set { Max.Y = value; }
		}

		public double XSpan => Max.X - Min.X;

	    public double YSpan => Max.Y - Min.Y;

	    public Range1D XRange
		{
			get { return new Range1D(Min.X, Max.X); }
			set
			{
				Min.X = value.Min;
				Max.X = value.Max;
			}
		}

		public Range1D YRange
		{
			get { return new Range1D(Min.Y, Max.Y); }
			set
			{
				Min.Y = value.Min;
				Max.Y = value.Max;
			}
		}

		/// <summary>
		/// Get the center of the range
		/// </summary>
		public Point2D Center
		{
			get { return new Point2D(XRange.Center, YRange.Center); }
			set
			{
				// The same delta moves both corners, so the size is kept; moving the center from
				// (1,1) to (3,1) adds 2 to both X bounds.
				Vector2D delta = Center | value;
				Min += delta;
				Max += delta;
			}
		}

		/// <summary>
		/// Half the size on each axis; for (0,4)x(0,2) this is (2,1).
		/// </summary>
		public Point2D Radius => 0.5*(Max-Min);

	    public double Area
		{
			get
			{
				// Each side is clamped to at least 1e-10, so a degenerate or Empty range gives a
				// tiny positive area instead of zero or a negative one.
				var xlength = Math.Max(1e-10, Max.X - Min.X);
				var ylength = Math.Max(1e-10, Max.Y - Min.Y);

				return xlength*ylength;
			}
		}

		#endregion

		/// <summary>
		/// Constructor taking the 4 coordinates as input and setting them as Max and Min.
		/// </summary>
		public Range2D(double inXMin, double inXMax, double inYMin, double inYMax)
		{	
			Min = new Point2D(inXMin, inYMin);
			Max = new Point2D(inXMax, inYMax);
		}

		/// <summary>
		/// Constructor taking 2 points as input and finding for the two of them the range included in the two of then.
		/// </summary>
		public Range2D(Point2D inPt1, Point2D inPt2)
		{
			Min.X = Math.Min(inPt1.X, inPt2.X);
			Max.X = Math.Max(inPt1.X, inPt2.X);
			Min.Y = Math.Min(inPt1.Y, inPt2.Y);
			Max.Y = Math.Max(inPt1.Y, inPt2.Y);
		}

		public Range2D(params Point2D[] inPoints)
		{
			// Throws when the array is empty; an empty sequence needs the IEnumerable overload,
			// which yields Empty.
			this = new Range2D(inPoints[0].X, inPoints[0].X, inPoints[0].Y, inPoints[0].Y);

			for (int i = 1; i < inPoints.Length; ++i)
			{
				Extend(inPoints[i]);
			}
		}

		public Range2D(IEnumerable<Point2D> inPoints)
		{
			// Starting from Empty lets the first point set both bounds; an empty sequence leaves
			// the result Empty.
			this = Range2D.Empty;

			foreach (Point2D point in inPoints)
			{
				Extend(point);
			}
		}

		public Range2D(Range2D inRange2D)
		{
			Min = new Point2D(inRange2D.Min);
			Max = new Point2D(inRange2D.Max);
		}

		public override string ToString()
		{
			return String.Concat("Range2D", ToString(this, "0.000", CultureInfo.CurrentCulture));
		}

		#region IKnownObject members

		[PreserveAttribute]
		static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		#region IKnownObject members

		#region Write & Create & Read

		public Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		public InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new Range2D();
		}

		public InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new Range2D(reader);
		}

		#endregion

		public Type[] GetKnownTypes()
		{
			return new[] { typeof(Range2D) };
		}

		#endregion

		#endregion IKnownObject members

		#region IEquatable Members

		public bool Equals(Range2D inOther)
		{
			if (!Min.Equals(inOther.Min))
				return false;

			if (!Max.Equals(inOther.Max))
				return false;

			return true;
		}

		#endregion

		public string ToString(string inFormat, IFormatProvider inFormatProvider)
		{
			return ToString(this, inFormat, inFormatProvider);
		}

		private static string ToString(Range2D inRange2D, string inFormat, IFormatProvider inFormatProvider)
		{
			var builder = new StringBuilder();

			builder.Append("(");
			builder.Append(inRange2D.Min.ToString(inFormat, inFormatProvider));
			builder.Append(Separator);
			builder.Append(" ");
			builder.Append(inRange2D.Max.ToString(inFormat, inFormatProvider));
			builder.Append(")");

			return builder.ToString();
		}

        #region Write & Read

        public long Write(IWriter inWriter)
        {
            long length = inWriter.WriteWritableStruct(nameof(Min), ref Min);
            length += inWriter.WriteWritableStruct(nameof(Max), ref Max);

            return length;
        }

        public void Read(IReader inReader)
        {
            Min = inReader.ReadReadableStruct<Point2D>(nameof(Min));
            Max = inReader.ReadReadableStruct<Point2D>(nameof(Max));
        }

        public void AfterRead(IReader inReader)
        {
        }

        #endregion

        #region Override/Operators

        /// <summary>
		/// Returns a value indicating whether the specified object is equal to the current instance.
		/// </summary>		
		public override bool Equals(object obj)
		{
			return (obj is Range2D) && Equals((Range2D)obj);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>		
		public override int GetHashCode()
		{
			unchecked
			{
				return (Min.GetHashCode() * 397) ^ Max.GetHashCode();
			}
		}

		/// <summary>
		/// Compares two objects for equality.
		/// </summary>		
		public static bool operator ==(Range2D obj1, Range2D obj2)
		{
			return obj1.Equals(obj2);
		}

		/// <summary>
		/// Compares two objects for difference.
		/// </summary>		
		public static bool operator !=(Range2D obj1, Range2D obj2)
		{
			return !obj1.Equals(obj2);
		}
		#endregion Override/Operators

		#region Units/Parameters

		/// <summary>
		/// Applies units on value.
		/// </summary>
		public bool ApplyUnits(UnitsConfiguration inConfiguration)
		{
			var hasChanged = Min.ApplyUnits(inConfiguration);
			// Uses &, not &&, so Max is always converted even when Min reports no change; the
			// result is true only when both changed.
			hasChanged    &= Max.ApplyUnits(inConfiguration);

			return hasChanged;
		}

		#endregion Units/Parameters

		#region Public Methods

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Extend(double inX, double inY)
		{
			// The comparisons are separate, not else-if, so on an Empty range one point sets both
			// its Min and its Max.
			if (inX < Min.X)
				Min.X = inX;
			if (inX > Max.X)
				Max.X = inX;

			if (inY < Min.Y)
				Min.Y = inY;
			if (inY > Max.Y)
				Max.Y = inY;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public void Extend(Point2D inPoint)
		{
			if (inPoint.X < Min.X)
				Min.X = inPoint.X;
			if (inPoint.X > Max.X)
				Max.X = inPoint.X;

			if (inPoint.Y < Min.Y)
				Min.Y = inPoint.Y;
			if (inPoint.Y > Max.Y)
				Max.Y = inPoint.Y;
		}

		/// <summary>
		/// Does the current instance contain the given point?
		/// </summary>
		/// <remarks>
		/// The boundary is closed.
		/// </remarks>        
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Contains(Point2D inPoint)
		{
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

		/// <summary>
		/// Does the current instance contain the given point, given a tolerance?
		/// </summary>
		/// <remarks>
		/// The boundary is closed.
		/// The tolerance given is useless if the point is outside of the range.
		/// </remarks>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Contains(Point2D inPoint, double inTolerance)
		{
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

		/// <summary>
		/// Does the current instance contain the given range?
		/// </summary>
		/// <remarks>
		/// The boundary is closed.
		/// </remarks>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Contains(Range2D inRange)
		{
			// An empty range contains nothing, even another empty range.
			if (IsEmpty)
				return false;

			if (inRange.Min.X < Min.X)
				return false;
			if (inRange.Max.X > Max.X)
				return false;

			if (inRange.Min.Y < Min.Y)
				return false;
			if (inRange.Max.Y > Max.Y)
				return false;

			return true;
		}

		/// <summary>
		/// Does the current instance strictly contain the given range, given a tolerance?
		/// </summary>
		/// <remarks>
		/// The boundary is open.
		/// The tolerance given is useless if the point is outside of the range.
		/// </remarks>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool ContainsStrictly(Range2D inRange, double inTolerance)
		{
			if (IsEmpty)
				return false;

			// The tolerance widens the tested range, so it must lie at least that far inside; with
			// bounds (0,10) and tolerance 1 the inner range must lie in the open interval (1,9).
			if (inRange.Min.X - inTolerance <= Min.X)
				return false;
			if (inRange.Max.X + inTolerance >= Max.X)
				return false;

			if (inRange.Min.Y - inTolerance <= Min.Y)
				return false;
			if (inRange.Max.Y + inTolerance >= Max.Y)
				return false;

			return true;
		}

		/// <summary>
		/// Does the current instance contain the given range, given a tolerance?
		/// </summary>
		/// <remarks>
		/// The boundary is open.
		/// The tolerance given is useless if the point is outside of the range.
		/// </remarks>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool Contains(Range2D inRange, double inTolerance)
		{
			if (IsEmpty)
				return false;

			// The tolerance here shrinks the tested range, so it may overhang by just under the
			// tolerance, yet touching bounds with zero tolerance fail.
			if (inRange.Min.X + inTolerance <= Min.X)
				return false;
			if (inRange.Max.X - inTolerance >= Max.X)
				return false;

			if (inRange.Min.Y + inTolerance <= Min.Y)
				return false;
			if (inRange.Max.Y - inTolerance >= Max.Y)
				return false;

			return true;
		}

		public void Intersect(Range2D inRange)
		{
			if (XMin < inRange.XMin)
				XMin = inRange.XMin;

			if (XMax > inRange.XMax)
				XMax = inRange.XMax;

			// Stops as soon as X is disjoint, so Y is never clipped when the result is already
			// Empty.
			if (XMin > XMax)
			{
				this = Empty;
				return;
			}

			if (YMin < inRange.YMin)
				YMin = inRange.YMin;

			if (YMax > inRange.YMax)
				YMax = inRange.YMax;

			if (YMin > YMax)
				this = Empty;
		}

		public bool Intersects(Range2D inExtent)
		{
			// True also when the ranges only touch; nothing tests for Empty, so Clashes is the
			// variant that excludes empty ranges.
			return Math.Max(Min.X, inExtent.Min.X) <= Math.Min(Max.X, inExtent.Max.X) &&
				   Math.Max(Min.Y, inExtent.Min.Y) <= Math.Min(Max.Y, inExtent.Max.Y);
		}

		/// <summary>
		/// Does the current instance intersect the range, given as input?
		/// </summary>
		/// <remarks>
		/// The boundary is closed.
		/// </remarks>
		public bool Intersects(Range2D inExtent, out double outArea)
		{
			var x1 = Math.Max(Min.X, inExtent.Min.X);
			var x2 = Math.Min(Max.X, inExtent.Max.X);
			var y1 = Math.Max(Min.Y, inExtent.Min.Y);
			var y2 = Math.Min(Max.Y, inExtent.Max.Y);

			// Touching ranges intersect with area zero; with (0,2)x(0,2) and (1,3)x(1,3) the area
			// is 1.
			bool result = x1 <= x2 && y1 <= y2;
			if (result)
				outArea = (x2 - x1) * (y2 - y1);
			else
				outArea = 0;

			return result;
		}

		/// <summary>
		/// Does the current instance intersect the range, given as input?
		/// </summary>
		/// <remarks>
		/// The boundary is closed, but in order to avoid degenerated result, you can give a tolerance in input.
		/// </remarks>        
		public bool Intersects(Range2D inExtent, double inLinearTolerance)
		{
			// A positive tolerance also accepts ranges separated by a gap up to that size.
			return Math.Max(Min.X, inExtent.Min.X) - inLinearTolerance <= Math.Min(Max.X, inExtent.Max.X) &&
				   Math.Max(Min.Y, inExtent.Min.Y) - inLinearTolerance <= Math.Min(Max.Y, inExtent.Max.Y);
		}

		public Point2D GetCorner(Corners inPos)
		{
			// Bits outside X and Y are masked away; X selects Max.X and Y selects Max.Y.
			switch ((inPos & (Corners.X | Corners.Y)))
			{
				case default(Corners):
					return Min;
				case Corners.X:
					return new Point2D(Max.X, Min.Y);
				case Corners.Y:
					return new Point2D(Min.X, Max.Y);
				default:
					return Max;
			}
		}

		/// <summary>
		/// Update the given list with the result of the function.
		/// </summary>
		public void GetCorners(bool inRotatesClockwise, List<Point2D> outPoints)
		{
			outPoints.Clear();

			if (IsEmpty)
				return;

			if (inRotatesClockwise)
			{
				// Starting at Min, clockwise order goes up first to (Min.X, Max.Y), assuming Y
				// points up.
				outPoints.Add(GetCorner(default(Corners)));
				outPoints.Add(GetCorner(Corners.Y));
				outPoints.Add(GetCorner(Corners.X | Corners.Y));
				outPoints.Add(GetCorner(Corners.X));
			}
			else
			{
				outPoints.Add(GetCorner(default(Corners)));
				outPoints.Add(GetCorner(Corners.X));
				outPoints.Add(GetCorner(Corners.X | Corners.Y));
				outPoints.Add(GetCorner(Corners.Y));
			}
		}

		/// <summary>
		/// Gets squared diagonal length.
		/// </summary>
		public double GetSqrDiagonalLength()
		{
			// The diagonal is the vector from Min to Max; for (0,3)x(0,4) the length is 5.
			return (Min | Max).SqrNorm;
		}

		/// <summary>
		/// Gets diagonal length.
		/// </summary>
		public double GetDiagonalLength()
		{
			return (Min | Max).Norm;
		}

		public double GetDistance(Point2D inPoint)
		{
			var dist2 = GetSqrDistance(inPoint);

			// A squared distance within 1e-9 of zero is returned as exactly 0.
			return dist2.EqualsWithTol(0, 1e-9) ? 0 : Math.Sqrt(dist2);
		}

		public double GetSqrDistance(Point2D inPoint)
		{
			double dist = 0;

			// Only axes where the point lies outside contribute, so inside points give 0; from
			// (0,1)x(0,1) to (4,5) the result is 9+16=25.
			if (inPoint.X < Min.X)
				dist += (Min.X - inPoint.X) * (Min.X - inPoint.X);
			else if (inPoint.X > Max.X)
				dist += (Max.X - inPoint.X) * (Max.X - inPoint.X);

			if (inPoint.Y < Min.Y)
				dist += (Min.Y - inPoint.Y) * (Min.Y - inPoint.Y);
			else if (inPoint.Y > Max.Y)
				dist += (Max.Y - inPoint.Y) * (Max.Y - inPoint.Y);

			return dist;
		}

		/// <summary>
		/// Computes a box from the current instance and the input box given as parameter such that the created box is covering the two previous ones.
		/// </summary>
		public void Unite(Range2D inExtent)
		{
			// Uniting with Empty leaves this range unchanged because Empty's bounds never win the
			// comparisons.
			if (XMin > inExtent.XMin)
				XMin = inExtent.XMin;
			if (XMax < inExtent.XMax)
				XMax = inExtent.XMax;

			if (YMin > inExtent.YMin)
				YMin = inExtent.YMin;
			if (YMax < inExtent.YMax)
				YMax = inExtent.YMax;
		}

		/// <summary>
		/// Does the current instance clash with the range, given as input?
		/// </summary>
		/// <remarks>
		/// The boundary is closed.
		/// </remarks>
		public bool Clashes(Range2D inExtent)
		{
			if (IsEmpty || inExtent.IsEmpty)
				return false;
			if (inExtent.Min.X > Max.X || Min.X > inExtent.Max.X)
				return false;
			if (inExtent.Min.Y > Max.Y || Min.Y > inExtent.Max.Y)
				return false;

			return true;
		}

		public void Offset(double inOffset)
		{
			Min.X -= inOffset; Max.X += inOffset;
			Min.Y -= inOffset; Max.Y += inOffset;

			// A negative offset that shrinks past zero width gives Empty instead of an inverted
			// range.
			if (Min.X > Max.X || Min.Y > Max.Y)
				this = Empty;
		}

		public void Offset(double inOffsetX, double inOffsetY)
		{
			Min.X -= inOffsetX; Max.X += inOffsetX;
			Min.Y -= inOffsetY; Max.Y += inOffsetY;

			if (Min.X > Max.X || Min.Y > Max.Y)
				this = Empty;
		}

		public void Scale(double inScale)
		{		
			// Scales about the origin; a negative factor swaps the roles of Min and Max without
			// reordering them.
			Min *= inScale;
			Max *= inScale;
		}

		public void Scale(double inScale, Point2D inCenter)
		{
			// A negative factor leaves Min above Max; no reordering is done here.
			Min.X = inCenter.X + inScale * (Min.X - inCenter.X);
			Min.Y = inCenter.Y + inScale * (Min.Y - inCenter.Y);

			Max.X = inCenter.X + inScale * (Max.X - inCenter.X);
			Max.Y = inCenter.Y + inScale * (Max.Y - inCenter.Y);
		}

		/// <summary>
		/// Scales the current instance around its center, with a factor given as a input.
		/// </summary>
		public void ScaleAroundCenter(double inScale)
		{
			Scale(inScale, Center);
		}

		/// <summary>
		/// Translate the current range given a vector.
		/// </summary>
		/// <param name="inVector"></param>
		public void Translate(Vector2D inVector)
		{
			Min += inVector;
			Max += inVector;
		}

		/// <summary>
		/// Mirroring about the Y axis (symmetry relative X axis)
		/// </summary>
		public void SymmetrizingAboutY()
		{
			// Negation inverts the order, so the bounds are swapped afterwards to keep Min not
			// above Max; (1,3) becomes (-3,-1).
			Min.X = -Min.X;
			Max.X = -Max.X;
			var tmp = Min.X;
			Min.X = Max.X;
			Max.X = tmp;
		}

		/// <summary>
		/// Mirroring about the X axis (symmetry relative Y axis)
		/// </summary>
		public void SymmetrizingAboutX()
		{
			Min.Y = -Min.Y;
			Max.Y = -Max.Y;
			var tmp = Min.Y;
			Min.Y = Max.Y;
			Max.Y = tmp;
		}
		
		public Point2D GetPoint(double inU, double inV)
		{
			// u and v run from 0 at Min to 1 at Max; values outside that range extrapolate beyond
			// the bounds.
			return new Point2D((1.0 - inU) * Min.X + inU * Max.X, (1.0 - inV) * Min.Y + inV * Max.Y);
		}
		#endregion Public Methods
	}
}
