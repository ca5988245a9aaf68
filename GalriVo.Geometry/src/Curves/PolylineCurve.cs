using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Formats;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using Unity.IL2CPP.CompilerServices;

namespace GalriVo.Geometry.Curves
{
	/// <summary>
	/// Represents a curve made of straight segments joining a list of points.
	/// </summary>
	[DebuggerDisplay("PolylineCurve Count={PointList.Count} IsPeriodic={IsPeriodic}")]
	[DataContract]
	[KnownType("GetKnownType")]
	public class PolylineCurve : Curve, IEquatable<PolylineCurve>, IList<Point>
	{
		#region Fields

		/// <summary>
		/// Backing field that lets the constructors, ReadRaw and SetIsPeriodicRaw set the value
		/// without notification or undo records.
		/// </summary>
		private bool isPeriodic;

		/// <summary>
		/// The points of the polyline.
		/// </summary>
		[DataMember]
		public List<Point> PointList;

		/// <summary>
		/// Persisted type identifier for serialized polylines; it must stay stable so stored files
		/// can still be read.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("B8122731-C2AD-4FC2-9918-3FE9681466FC");

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether the last point is joined to the first one.
		/// </summary>
		/// <value><c>true</c> if the polyline is closed; otherwise, <c>false</c>.</value>
		[BooleanParameterType(Name = "PolylineCurve_IsPeriodic", ResourceType = typeof(Properties.Resources))]
		[DataMember]
		public bool IsPeriodic
		{
			get
			{
				return isPeriodic;
			}
			set
			{
				// Setting the property always records undo and raises a geometry change
				// notification.
				SetIsPeriodic(value, true);
			}
		}

		/// <summary>
		/// Gets the number of points.
		/// </summary>
		/// <value>The number of points.</value>
		public int Count
		{
			get
			{
				return PointList.Count;
			}
		}

		/// <summary>
		/// Gets or sets the point at the specified index.
		/// </summary>
		/// <param name="index">The index of the point.</param>
		/// <returns>The point.</returns>
		public Point this[int index]
		{
			get
			{
				return PointList[index];
			}
			set
			{
				// Writes straight into the list with no duplicate check, unlike Add.
				PointList[index] = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class.
		/// </summary>
		public PolylineCurve()
			: this(10, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class.
		/// </summary>
		/// <param name="inSize">The initial capacity.</param>
		public PolylineCurve(int inSize)
			: this(inSize, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class.
		/// </summary>
		/// <param name="inSize">The initial capacity.</param>
		/// <param name="inIsPeriodic">Whether the polyline is closed.</param>
		public PolylineCurve(int inSize, bool inIsPeriodic)
		{
			isPeriodic = inIsPeriodic;
			// The default constructor passes 10, which is only a starting capacity; the polyline
			// still starts with no points.
			PointList = new List<Point>(inSize);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class with one segment.
		/// </summary>
		/// <param name="inPoint1">The first point.</param>
		/// <param name="inPoint2">The second point.</param>
		public PolylineCurve(Point inPoint1, Point inPoint2)
		{
			isPeriodic = false;
			PointList = new List<Point>(2) { inPoint1, inPoint2 };
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class with two segments.
		/// </summary>
		/// <param name="inPoint1">The first point.</param>
		/// <param name="inPoint2">The second point.</param>
		/// <param name="inPoint3">The third point.</param>
		public PolylineCurve(Point inPoint1, Point inPoint2, Point inPoint3)
		{
			isPeriodic = false;
			PointList = new List<Point>(3) { inPoint1, inPoint2, inPoint3 };
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class.
		/// </summary>
		/// <param name="inPointArray">The points.</param>
		/// <param name="inIsPeriodic">Whether the polyline is closed.</param>
		public PolylineCurve(Point[] inPointArray, bool inIsPeriodic)
		{
			isPeriodic = inIsPeriodic;
			PointList = new List<Point>(inPointArray);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class using the specified list.
		/// </summary>
		/// <param name="inPointList">The list of points, used as is.</param>
		/// <param name="inIsPeriodic">Whether the polyline is closed.</param>
		public PolylineCurve(List<Point> inPointList, bool inIsPeriodic)
		{
			isPeriodic = inIsPeriodic;
			// The caller's list is kept, not copied, so later changes to that list change this
			// curve too.
			PointList = inPointList;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class.
		/// </summary>
		/// <param name="inPointList">The points.</param>
		/// <param name="inIsPeriodic">Whether the polyline is closed.</param>
		public PolylineCurve(IEnumerable<Point> inPointList, bool inIsPeriodic)
		{
			isPeriodic = inIsPeriodic;
			PointList = new List<Point>(inPointList);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected PolylineCurve(IReader inReader)
			: base(inReader)
		{
			isPeriodic = inReader.ReadBool("IsPeriodic");
			// Fields are read in the same order WriteRaw writes them: base data first, then
			// IsPeriodic, then PointList.
			PointList = inReader.ReadReadableStructList<Point>("PointList");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class.
		/// </summary>
		/// <param name="inPolygon">The polyline to copy.</param>
		public PolylineCurve(PolylineCurve inPolygon)
			: this(inPolygon, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class.
		/// </summary>
		/// <param name="inPolygon">The polyline to copy.</param>
		/// <param name="inInfos">The copying informations.</param>
		public PolylineCurve(PolylineCurve inPolygon, CopyingInfos inInfos)
			: base(inPolygon, inInfos)
		{
			isPeriodic = inPolygon.isPeriodic;
			// The point list is copied, so the copy and the source can be edited separately.
			PointList = new List<Point>(inPolygon.PointList);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PolylineCurve"/> class with points expressed in absolute coordinates.
		/// </summary>
		/// <param name="inPolygon">The polyline to copy.</param>
		/// <param name="inFrame">The frame the points are relative to.</param>
		private PolylineCurve(PolylineCurve inPolygon, Frame inFrame)
			: base(inPolygon, null)
		{
			isPeriodic = inPolygon.isPeriodic;
			// Allocated at the source count because exactly one converted point is added for each
			// source point.
			PointList = new List<Point>(inPolygon.PointList.Count);
			for (int index = 0; index < inPolygon.PointList.Count; index++)
			{
				PointList.Add(inFrame.ToAbsolute(inPolygon.PointList[index]));
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets whether the polyline is closed.
		/// </summary>
		/// <param name="inValue">The new value.</param>
		/// <param name="inManageUndoRedo">Whether undo/redo is managed.</param>
		public void SetIsPeriodic(bool inValue, bool inManageUndoRedo)
		{
			// SetValue receives the old and new values and performs the assignment through the
			// delegate, which also raises the geometry change.
			this.SetValue(isPeriodic, inValue, new SetPropertyValueDelegate<bool>(v =>
			{
				isPeriodic = v;
				OnPropertyChanged("IsPeriodic", PropertyModifications.Geometry);
			}), "IsPeriodic", inManageUndoRedo);
		}

		/// <summary>
		/// Sets whether the polyline is closed without notification nor undo/redo.
		/// </summary>
		/// <param name="inValue">The new value.</param>
		public void SetIsPeriodicRaw(bool inValue)
		{
			// Skips notification and undo, so observers are not told about this change.
			isPeriodic = inValue;
		}

		/// <summary>
		/// Determines whether the specified object is equal to this instance.
		/// </summary>
		/// <param name="obj">The object to compare with this instance.</param>
		/// <returns><c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			return Equals(obj as PolylineCurve);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>A hash code for this instance.</returns>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Gets the topology of this curve.
		/// </summary>
		/// <returns>The topology.</returns>
		public override Curve.Topology GetTopology()
		{
			return Curve.Topology.Polyline;
		}

		/// <summary>
		/// Gets the length of the polyline.
		/// </summary>
		/// <returns>The length.</returns>
		public double GetLength()
		{
			// Fewer than two points has no segment, so the length is zero even when the polyline
			// is closed.
			if (PointList == null || PointList.Count < 2)
			{
				return 0d;
			}

			double length = 0d;
			for (int index = 0; index < PointList.Count - 1; index++)
			{
				Point start = PointList[index];
				Point end = PointList[index + 1];
				length += start.GetDistance(end);
			}
			// A closed polyline adds the closing segment. For example, a unit square with 4 points
			// has length 3 when open and 4 when closed.
			if (isPeriodic)
			{
				Point last = PointList[PointList.Count - 1];
				Point first = PointList[0];
				length += last.GetDistance(first);
			}
			return length;
		}

		/// <summary>
		/// Gets the original curve.
		/// </summary>
		/// <returns>This curve.</returns>
		public override Curve GetOriginalCurve()
		{
			return this;
		}

		/// <summary>
		/// Removes consecutive coincident points.
		/// </summary>
		public void Clean()
		{
			// The default tolerance of 1e-9 removes only points that practically coincide.
			Clean(1e-09);
		}

		/// <summary>
		/// Removes consecutive points closer than the specified tolerance.
		/// </summary>
		/// <param name="inLinearTolerance">The linear tolerance.</param>
		public void Clean(double inLinearTolerance)
		{
			// Squared distances are compared against the squared tolerance, so no square root is
			// needed.
			double sqrTolerance = inLinearTolerance * inLinearTolerance;
			// Walking backwards lets RemoveAt run without shifting indices still to be visited.
			// Each point is compared with its current neighbour, so a run of near-equal points
			// collapses to its first point.
			for (int index = PointList.Count - 1; index >= 1; index--)
			{
				Point previous = PointList[index - 1];
				Point current = PointList[index];
				double dx = previous.X - current.X;
				double dy = previous.Y - current.Y;
				double dz = previous.Z - current.Z;
				if (dx * dx + dy * dy + dz * dz < sqrTolerance)
				{
					PointList.RemoveAt(index);
				}
			}
			// A closed polyline also drops a last point that falls onto the first one, because the
			// closing segment already joins them.
			if (IsPeriodic && PointList.Count > 1)
			{
				Point first = PointList[0];
				Point last = PointList[PointList.Count - 1];
				double dx = first.X - last.X;
				double dy = first.Y - last.Y;
				double dz = first.Z - last.Z;
				if (dx * dx + dy * dy + dz * dz < sqrTolerance)
				{
					PointList.RemoveAt(PointList.Count - 1);
				}
			}
		}

		/// <summary>
		/// Gets the point at the specified parameter.
		/// </summary>
		/// <param name="inParameter">The parameter; its integer part is the index of a segment's start point.</param>
		/// <returns>The point.</returns>
		public override Point GetPoint(double inParameter)
		{
			double parameter = inParameter;
			if (isPeriodic)
			{
				// A closed curve wraps the parameter into its range, so values past the end fold
				// back onto the start.
				parameter = Range.FitPeriodic(parameter);
			}
			else
			{
				// An open curve is clamped to its end points. For example, with 4 points, -1
				// returns point 0 and 5 returns point 3.
				if (parameter < 0d)
				{
					return PointList[0];
				}
				if (parameter >= PointList.Count - 1d)
				{
					return PointList[PointList.Count - 1];
				}
			}

			int index = (int)parameter;
			double ratio = parameter - index;
			// Linear interpolation within segment "index". For example, 1.25 gives 0.75×P1 +
			// 0.25×P2. The modulo lets a closed curve interpolate from the last point back to the
			// first.
			return (1d - ratio) * PointList[index] + ratio * PointList[(index + 1) % PointList.Count];
		}

		/// <summary>
		/// Computes the length of the polyline.
		/// </summary>
		/// <returns>The length.</returns>
		[Il2CppSetOption(Option.NullChecks, false)]
		[Il2CppSetOption(Option.ArrayBoundsChecks, false)]
		[Il2CppSetOption(Option.DivideByZeroChecks, false)]
		public double ComputeLength()
		{
			double length = 0d;
			for (int index = 0; index < PointList.Count - 1; index++)
			{
				Point start = PointList[index];
				Point end = PointList[index + 1];
				double dx = start.X - end.X;
				double dy = start.Y - end.Y;
				double dz = start.Z - end.Z;
				length += Math.Sqrt(dx * dx + dy * dy + dz * dz);
			}
			// Unlike GetLength, there is no guard for fewer than two points: the closing term
			// reads PointList[0] even when the list is empty.
			if (IsPeriodic)
			{
				Point first = PointList[0];
				Point last = PointList[PointList.Count - 1];
				double dx = first.X - last.X;
				double dy = first.Y - last.Y;
				double dz = first.Z - last.Z;
				length += Math.Sqrt(dx * dx + dy * dy + dz * dz);
			}
			return length;
		}

		/// <summary>
		/// Gets the full range of the curve.
		/// </summary>
		/// <param name="outRange">The range.</param>
		/// <returns><c>true</c> if the curve is periodic; otherwise, <c>false</c>.</returns>
		public override bool GetFullRange(out Range1D outRange)
		{
			outRange = Range;
			return isPeriodic;
		}

		/// <summary>
		/// Determines whether the full range is periodic.
		/// </summary>
		/// <returns><c>true</c> if the curve is periodic; otherwise, <c>false</c>.</returns>
		public override bool IsFullRangePeriodic()
		{
			return isPeriodic;
		}

		/// <summary>
		/// Gets the derivative of the specified degree at the specified parameter.
		/// </summary>
		/// <param name="inDegree">The degree of the derivative.</param>
		/// <param name="inParameter">The parameter.</param>
		/// <returns>The unit direction of the segment for the first degree; a null vector otherwise.</returns>
		public override Vector GetDerivative(Curve.Degree inDegree, double inParameter)
		{
			switch (inDegree)
			{
				case Curve.Degree.First:
					double parameter = inParameter;
					int count = PointList.Count;
					if (isPeriodic)
					{
						parameter = Range.FitPeriodic(parameter);
					}

					int startIndex;
					// A parameter that lands on a vertex is treated as the end of the segment
					// before it. The first vertex uses segment 0 and the last vertex uses segment
					// count-2.
					int roundedParameter = (int)Math.Round(parameter);
					if (parameter.EqualsWithTol(roundedParameter, 1e-09))
					{
						if (roundedParameter == 0)
						{
							startIndex = 0;
						}
						else if (roundedParameter == count - 1)
						{
							startIndex = count - 2;
						}
						else
						{
							startIndex = roundedParameter - 1;
						}
					}
					else
					{
						// Otherwise the derivative comes from the segment that contains the
						// parameter.
						startIndex = (int)parameter;
					}

					Point start = PointList[startIndex];
					Point end = isPeriodic ? PointList[(startIndex + 1) % PointList.Count] : PointList[startIndex + 1];
					// A zero-length segment has no direction, so a zero vector is returned instead
					// of building a UnitVector.
					if (start.CoincidesWith(end))
					{
						return Vector.V0;
					}
					// First derivative of a polyline is the unit direction of its segment, not
					// scaled by the segment length.
					return (Vector)new UnitVector(start, end);

				case Curve.Degree.Second:
				case Curve.Degree.Third:
					// Each segment is straight, so second and third derivatives are zero.
					return Vector.V0;

				default:
					throw new ArgumentOutOfRangeException("inDegree", inDegree, null);
			}
		}

		/// <summary>
		/// Gets a polyline approximating this curve.
		/// </summary>
		/// <returns>A copy of this polyline.</returns>
		public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
		{
			// A polyline already is its own approximation, so the tolerances and the evaluator are
			// ignored and a copy is returned.
			return new PolylineCurve(this);
		}

		/// <summary>
		/// Extends the specified box with the points of this polyline, expressed in the specified frame.
		/// </summary>
		public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
		{
			for (int index = 0; index < PointList.Count; index++)
			{
				// Each point is expressed in the given frame before the box is extended with it,
				// so the box is measured in that frame.
				inBox.Extend(inFrame.ToRelative(PointList[index]));
			}
		}

		/// <summary>
		/// Finds the parameter of the projection of the specified point on this curve.
		/// </summary>
		/// <param name="inPoint">The point.</param>
		/// <returns>The parameter.</returns>
		public override double FindParameterOfProjection(Point inPoint)
		{
			return FindParameterOfProjection(inPoint, true, true);
		}

		/// <summary>
		/// Finds the parameter of the projection of the specified point on this curve.
		/// </summary>
		/// <param name="inPoint">The point.</param>
		/// <param name="inFullLeft">Whether the range is full on the left.</param>
		/// <param name="inFullRight">Whether the range is full on the right.</param>
		/// <returns>The parameter of the nearest projection.</returns>
		public double FindParameterOfProjection(Point inPoint, bool inFullLeft, bool inFullRight)
		{
			double minSqrDistance = double.MaxValue;
			double result = 0d;
			// One line object is reused and moved onto each segment to avoid allocating per
			// segment.
			BasicLineCurve line = new BasicLineCurve(Point.P0, UnitVector.VX);
			Tuple<Point, double> previous = null;
			Range1D range = GetRange(inFullLeft, inFullRight);
			foreach (Tuple<Point, double> current in GetParameterizedPoints(range.Min, range.Max))
			{
				if (previous != null)
				{
					double segmentLength = previous.Item1.GetDistance(current.Item1);
					// Segments shorter than 1e-9 are skipped because dividing by their length
					// would blow up the parameter. "previous" moves on, so the next segment
					// starts from the end of the skipped one.
					if (segmentLength < 1e-09)
					{
						previous = current;
						continue;
					}

					line.SetRaw(previous.Item1, current.Item1);
					double lineParameter = line.FindParameterOfProjection(inPoint);
					Point projection = line.GetPoint(lineParameter);
					double sqrDistance = projection.GetSqrDistance(inPoint);
					if (sqrDistance < minSqrDistance)
					{
						minSqrDistance = sqrDistance;
						// The line parameter is a distance along the segment, so dividing by the
						// segment length gives a fraction. For example, 1.5 along a segment of
						// length 3 starting at parameter 2 gives 2.5.
						result = previous.Item2 + (current.Item2 - previous.Item2) * lineParameter / segmentLength;
					}
				}
				previous = current;
			}
			// Returns 0 when no segment qualifies, for example when there are fewer than two
			// distinct points.
			return result;
		}

		/// <summary>
		/// Makes a copy of this curve restricted to the specified range.
		/// </summary>
		/// <param name="inRange">The range.</param>
		/// <returns>The copy.</returns>
		public override Curve MakeBasicCopy(Range1D inRange)
		{
			PolylineCurve copy = new PolylineCurve(this);
			// The copy keeps every point and only its range is narrowed; the raw setter is used so
			// no undo record is made.
			copy.SetRangeRaw(inRange);
			return copy;
		}

		/// <summary>
		/// Transforms the points with the specified matrix.
		/// </summary>
		/// <param name="inMatrix">The matrix.</param>
		public void Transform(Matrix4x4 inMatrix)
		{
			for (int index = PointList.Count - 1; index >= 0; index--)
			{
				Point point = PointList[index];
				point.Transform(inMatrix);
				// Point is a struct, so the transformed copy has to be written back into the list.
				PointList[index] = point;
			}
		}

		/// <summary>
		/// Converts the points from the specified frame to absolute coordinates.
		/// </summary>
		/// <param name="inFrame">The frame.</param>
		public void ToAbsolute(Frame inFrame)
		{
			for (int index = 0; index < PointList.Count; index++)
			{
				PointList[index] = inFrame.ToAbsolute(PointList[index]);
			}
		}

		/// <summary>
		/// Reverses the orientation of the curve.
		/// </summary>
		/// <param name="inManageUndoRedo">Whether undo/redo is managed.</param>
		public override void ReverseOrientation(bool inManageUndoRedo)
		{
			// The undo flag is ignored, so reversing is never recorded for undo.
			Reverse();
		}

		/// <summary>
		/// Reverses the direction of the curve.
		/// </summary>
		/// <param name="inManageUndoRedo">Whether undo/redo is managed.</param>
		public override void ReverseDirection(bool inManageUndoRedo)
		{
			ReverseOrientation(inManageUndoRedo);
		}

		/// <summary>
		/// Appends the informations about this curve.
		/// </summary>
		/// <param name="inStringBuilder">The string builder.</param>
		/// <returns><c>true</c>.</returns>
		public override bool GetInformations(StringBuilder inStringBuilder)
		{
			inStringBuilder.Append(Properties.Resources.PolylineCurve_Title);
			inStringBuilder.Append(Environment.NewLine);
			inStringBuilder.Append(Properties.Resources.PolylineCurve_Length);
			inStringBuilder.Append(" = ");
			inStringBuilder.Append(FormatLengths.FormatLength(GetLength()));
			inStringBuilder.Append(Environment.NewLine);
			return true;
		}

		/// <summary>
		/// Copies this curve with points expressed in absolute coordinates.
		/// </summary>
		/// <param name="inFrame">The frame the points are relative to.</param>
		/// <returns>The copy.</returns>
		public override Curve CopyAbsolute(Frame inFrame)
		{
			return new PolylineCurve(this, inFrame);
		}

		/// <summary>
		/// Determines whether the specified object is similar to this instance.
		/// </summary>
		/// <param name="inOther">The object to compare with this instance.</param>
		/// <returns><c>true</c> if inOther is similar to this instance; otherwise, <c>false</c>.</returns>
		public override bool IsSimilar(object inOther)
		{
			PolylineCurve other = inOther as PolylineCurve;
			if (other == null)
			{
				return false;
			}
			if (isPeriodic != other.isPeriodic)
			{
				return false;
			}
			// Points are compared element by element in order, so the same points in a different
			// order or start position are not similar.
			if (!PointList.ListStructEquals(other.PointList))
			{
				return false;
			}
			return base.IsSimilar(other);
		}

		/// <summary>
		/// Determines whether the specified <see cref="PolylineCurve" /> is equal to this instance.
		/// </summary>
		/// <param name="other">The <see cref="PolylineCurve" /> to compare with this instance.</param>
		/// <returns><c>true</c> if the specified <see cref="PolylineCurve" /> is equal to this instance; otherwise, <c>false</c>.</returns>
		public bool Equals(PolylineCurve other)
		{
			// The cast to object forces a reference null check and avoids any user-defined
			// equality operator.
			if (other == null)
			{
				return false;
			}
			if (isPeriodic != other.isPeriodic)
			{
				return false;
			}
			if (!PointList.ListStructEquals(other.PointList))
			{
				return false;
			}
			return base.Equals(other);
		}

		/// <summary>
		/// Equalises (synchronizes) this entity with another one.
		/// </summary>
		/// <param name="inOther">An other entity with that must be synchronized with this one.</param>
		/// <returns><c>true</c> if something has changed.</returns>
		public override bool Equalise(object inOther)
		{
			PolylineCurve other = inOther as PolylineCurve;
			if (other == null)
			{
				return false;
			}

			bool changed = false;
			if (isPeriodic != other.isPeriodic)
			{
				// Assigning through the property records undo and raises the change notification.
				IsPeriodic = other.isPeriodic;
				changed = true;
			}
			if (!PointList.ListStructEquals(other.PointList))
			{
				// The other curve's list is copied, so the two curves can be edited separately.
				PointList = new List<Point>(other.PointList);
				changed = true;
			}
			// The non-short-circuit | ensures base.Equalise always runs, even when this level
			// already changed.
			return changed | base.Equalise(inOther);
		}

		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}

		/// <summary>
		/// Yields (point, parameter) pairs that cover [inTs, inTe]: a fractional start, then every
		/// whole vertex in between, then a fractional end.
		/// </summary>
		private IEnumerable<Tuple<Point, double>> GetParameterizedPoints(double inTs, double inTe)
		{
			double ts = inTs;
			double te = inTe;
			// Open curves clamp the interval to [0, Count-1]; closed curves keep it as given and
			// GetPoint wraps it.
			if (!isPeriodic)
			{
				if (ts < 0d)
				{
					ts = 0d;
				}
				if (te > PointList.Count - 1d)
				{
					te = PointList.Count - 1;
				}
			}

			int roundedTs = (int)Math.Round(ts);
			int roundedTe = (int)Math.Round(te);
			// A bound within 1e-9 of a whole number is treated as a vertex, so no near-duplicate
			// point is produced beside it.
			bool isTsRounded = ts.EqualsWithTol(roundedTs, 1e-09);
			bool isTeRounded = te.EqualsWithTol(roundedTe, 1e-09);

			if (!isTsRounded)
			{
				yield return new Tuple<Point, double>(GetPoint(ts), ts);
			}

			// For example, ts=0.3 and te=2.7 give 0.3, then vertices 1 and 2, then 2.7.
			int iStart = isTsRounded ? roundedTs : (int)(ts + 1d);
			int iEnd = isTeRounded ? roundedTe : (int)te;
			for (int i = iStart; i <= iEnd; i++)
			{
				yield return new Tuple<Point, double>(GetPoint(i), i);
			}

			if (!isTeRounded)
			{
				yield return new Tuple<Point, double>(GetPoint(te), te);
			}
		}

		#endregion

		#region IKnownObject

		/// <summary>
		/// Gets the serialization type of the serializable object.
		/// </summary>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Gets the delegate to use to instantiate a known object.
		/// </summary>
		/// <returns>The delegate to use to instantiate a known object.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => new PolylineCurve();
		}

		/// <summary>
		/// Gets the delegate to use to instantiate a known object with a reader.
		/// </summary>
		/// <returns>The delegate to use to instantiate a known object with a reader.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			return reader => new PolylineCurve(reader);
		}

		/// <summary>
		/// Gets all the known types supported.
		/// </summary>
		/// <returns>The array of supported known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new[] { typeof(PolylineCurve) };
		}

		#endregion

		#region IEditableBase

		/// <summary>
		/// Clones this object, recursively.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return new PolylineCurve(this);
		}

		/// <summary>
		/// Copies this <see cref="PolylineCurve"/> according to the specified copying informations.
		/// </summary>
		/// <param name="inInfos">A description of what copy.</param>
		/// <returns>A copy of this polyline.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new PolylineCurve(this, inInfos);
		}

		#endregion

		#region IWritable / IReadable

		/// <summary>
		/// Writes this polyline.
		/// </summary>
		/// <param name="inWriter">The writer.</param>
		/// <returns>The number of bytes written.</returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			long size = base.WriteRaw(inWriter);
			size += inWriter.WriteBool("IsPeriodic", isPeriodic);
			// The field order here must match both ReadRaw and the reader constructor.
			size += inWriter.WriteWritableStructList<Point>("PointList", PointList);
			return size;
		}

		/// <summary>
		/// Reads this polyline.
		/// </summary>
		/// <param name="inReader">The reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			base.ReadRaw(inReader);
			isPeriodic = inReader.ReadBool("IsPeriodic");
			// The point list is replaced by the list that was read, not merged with the existing
			// one.
			PointList = inReader.ReadReadableStructList<Point>("PointList");
		}

		#endregion

		#region IList

		/// <summary>
		/// Returns an enumerator over the points.
		/// </summary>
		/// <returns>The enumerator.</returns>
		public IEnumerator<Point> GetEnumerator()
		{
			return PointList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Adds a point, unless it coincides with the last point, or with the first one when closed.
		/// </summary>
		/// <param name="item">The point.</param>
		public void Add(Point item)
		{
			if (PointList.Count > 0)
			{
				// Rejects only exact repeats of the last point; near-coincident points are still
				// added. See Clean for those.
				if (PointList[PointList.Count - 1].Equals(item))
				{
					return;
				}
				if (IsPeriodic)
				{
					// On a closed curve the first point is not appended again, because the closing
					// segment already returns to it.
					if (PointList[0].Equals(item))
					{
						return;
					}
				}
			}
			PointList.Add(item);
		}

		/// <summary>
		/// Adds the specified points, skipping duplicates.
		/// </summary>
		/// <param name="collection">The points.</param>
		public void AddRange(IList<Point> collection)
		{
			PointList.AddRange(Check(PointList, isPeriodic, collection));
		}

		/// <summary>
		/// Adds the specified points, skipping duplicates.
		/// </summary>
		/// <param name="collection">The points.</param>
		public void AddRange(IEnumerable<Point> collection)
		{
			// The sequence is turned into an array first, because Check needs indexed access and
			// the count.
			PointList.AddRange(Check(PointList, isPeriodic, collection.ToArray()));
		}

		private static IEnumerable<Point> Check(IList<Point> inOriginalList, bool inIsPeriodic, IList<Point> inNewPoints)
		{
			for (int i = 0; i < inNewPoints.Count; i++)
			{
				Point point = inNewPoints[i];
				// The first new point is dropped if it equals the current last point.
				if (i == 0 && inOriginalList.Count > 0 && inOriginalList[inOriginalList.Count - 1].Equals(point))
				{
					continue;
				}
				// Compares with the previous input point even when that point was itself skipped,
				// so any run of equal points adds at most one.
				if (i > 0 && inNewPoints[i - 1].Equals(point))
				{
					continue;
				}
				// Only the last new point is checked against the first point of a closed curve.
				// Check reads the original list lazily, while AddRange is adding to it.
				if (inIsPeriodic && i == inNewPoints.Count - 1 && inOriginalList.Count > 0 && inOriginalList[0].Equals(point))
				{
					continue;
				}
				yield return point;
			}
		}

		/// <summary>
		/// Removes all the points.
		/// </summary>
		public void Clear()
		{
			PointList.Clear();
		}

		/// <summary>
		/// Determines whether the polyline contains the specified point.
		/// </summary>
		/// <param name="item">The point.</param>
		/// <returns><c>true</c> if found; otherwise, <c>false</c>.</returns>
		public bool Contains(Point item)
		{
			return PointList.Contains(item);
		}

		/// <summary>
		/// Copies the points to the specified array.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="arrayIndex">The start index in the destination array.</param>
		public void CopyTo(Point[] array, int arrayIndex)
		{
			PointList.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Removes the specified point.
		/// </summary>
		/// <param name="item">The point.</param>
		/// <returns><c>true</c> if removed; otherwise, <c>false</c>.</returns>
		public bool Remove(Point item)
		{
			return PointList.Remove(item);
		}

		/// <summary>
		/// Gets the index of the specified point.
		/// </summary>
		/// <param name="item">The point.</param>
		/// <returns>The index, or -1 if not found.</returns>
		public int IndexOf(Point item)
		{
			return PointList.IndexOf(item);
		}

		/// <summary>
		/// Inserts a point at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="item">The point.</param>
		public void Insert(int index, Point item)
		{
			PointList.Insert(index, item);
		}

		/// <summary>
		/// Removes the point at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public void RemoveAt(int index)
		{
			PointList.RemoveAt(index);
		}

		/// <summary>
		/// Reverses the order of the points, keeping the first point first when closed.
		/// </summary>
		public void Reverse()
		{
			PointList.Reverse();
			// After reversing, the former first point is last; moving it to the front keeps the
			// same start point for closed curves. For example, ABCD becomes DCBA and then ADCB.
			if (isPeriodic)
			{
				// Assumes at least one point; an empty closed polyline throws here.
				Point last = PointList[PointList.Count - 1];
				PointList.RemoveAt(PointList.Count - 1);
				PointList.Insert(0, last);
			}
		}

		/// <summary>
		/// Reverses the order of the points in the specified range.
		/// </summary>
		/// <param name="index">The start index.</param>
		/// <param name="count">The number of points.</param>
		public void Reverse(int index, int count)
		{
			PointList.Reverse(index, count);
		}

		bool ICollection<Point>.IsReadOnly
		{
			get { return false; }
		}

		#endregion
	}
}
