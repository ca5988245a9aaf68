using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;


namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// PolylineCurve2D class
    /// </summary>
    [DebuggerDisplay("PolylineCurve2D Count={PointList.Count} IsPeriodic={IsPeriodic}")]
    [DataContract, KnownType("GetKnownType")]
    public class PolylineCurve2D : Curve, IList<Point2D>, IEquatable<PolylineCurve2D>
    {
        #region Enum

        /// <summary>
        /// Orientation
        /// </summary>
        public enum Orientation
        {
            /// <summary>
            /// Unknown
            /// </summary>
            Unknown = 0,

            /// <summary>
            /// Counter ClockWise
            /// </summary>
            CCW = 1,

            /// <summary>
            /// ClockWise
            /// </summary>
            CW = -1
        }

        /// <summary>
        /// Position status of a Point2D
        /// </summary>
        public enum Position
        {
            /// <summary>
            /// The Point2D is outside the closed shape
            /// </summary>
            Outside,

            /// <summary>
            /// The Point2D is inside the closed shape
            /// </summary>
            Inside,

            /// <summary>
            /// The Point2D is on the closed shape
            /// </summary>
            On
        }

        #endregion


        #region Public fields

        /// <summary>
        /// Is this profile is a hole for others
        /// </summary>
        [IgnoreDataMember]
        public bool IsHole;

        /// <summary>
        /// Is the polyline periodic
        /// </summary>
        private bool isPeriodic;

        /// <summary>
        /// List of the points
        /// </summary>
        [DataMember]
        public List<Point2D> PointList;

        #endregion


        #region Implementation of IEnumerable<Point2D>

        /// <summary>
        /// Get enumerator
        /// </summary>
        public IEnumerator<Point2D> GetEnumerator()
        {
            return PointList.GetEnumerator();
        }

        /// <summary>
        /// Get enumerator
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion


        #region Implementation of ICollection<Point2D>

        /// <summary>
        /// Add an item to the list
        /// </summary>
        public void Add(Point2D item)
        {
            // If there's last point and item coinsides it, don't add
            if (PointList.Count > 0)
            {
                // Add drops a point equal to the last one, and on a periodic line also one equal
                // to the first. That keeps consecutive points distinct, including across the
                // closing segment. Insert and the indexer do not apply this rule.
                if (PointList[PointList.Count - 1].Equals(item))
                {
                    return;
                }
              
                // If periodic and item coinsides with first - don't add
                if (IsPeriodic)
                {
                    if (PointList[0].Equals(item))
                    {
                        return;
                    }
                }
            }
          
            PointList.Add(item);
        }

        /// <summary>
        /// Add a list of items to the list
        /// </summary>
        public void AddRange(IEnumerable<Point2D> collection)
        {
            // Check yields lazily while PointList.AddRange runs. It reads only the first and last
            // elements of PointList, and an input made of at least one point therefore always
            // compares against the state before the call.
            PointList.AddRange(Check(PointList, IsPeriodic, collection));
        }

        /// <summary>
        /// Check input list to avoid consecutive coinsiding points
        /// </summary>
        static private IEnumerable<Point2D> Check(IList<Point2D> inOriginalList, bool inIsPeriodic, IEnumerable<Point2D> collection) 
        {
            // The input is materialized first so that neighbours can be read by index. It is
            // enumerated only once, even though the results are yielded lazily.
            var array = collection.ToArray();

            for (int i = 0; i < array.Length; i++)
            {
                var p = array[i];

                // If original list is not empty and last one coinsides - don't add input
                if ((i == 0) && (inOriginalList.Count > 0) && inOriginalList[inOriginalList.Count - 1].Equals(p))
                {
                    continue;
                }

                // If input coinsides with previous - don't add input
                if ((i > 0) && array[i - 1].Equals(p))
                {
                    continue;
                }

                // If periodic and first and last input points coinside - don't add input
                if ((i + 1 == array.Length) && inIsPeriodic && (inOriginalList.Count > 0) && inOriginalList[0].Equals(p))
                {
                    continue;
                }

                // Output
                yield return p;
            }
        }


        /// <summary>
        /// Clear the list
        /// </summary>
        public void Clear()
        {
            PointList.Clear();
        }

        /// <summary>
        /// Check if an item is already in the list
        /// </summary>
        public bool Contains(Point2D item)
        {
            return PointList.Contains(item);
        }

        /// <summary>
        /// Copy the list a new array
        /// </summary>
        public void CopyTo(Point2D[] array, int arrayIndex)
        {
            PointList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Remove an item from the list
        /// </summary>
        public bool Remove(Point2D item)
        {
            return PointList.Remove(item);
        }

        /// <summary>
        /// Get the number of points
        /// </summary>
        public int Count
        {
            get { return PointList.Count; }
        }

        #endregion


        #region Implementation of IList<Point2D>

        /// <summary>
        /// Search for the specified object and returns the zero-based index of the first occurrence within the entire list.
        /// </summary>
        public int IndexOf(Point2D item)
        {
            return PointList.IndexOf(item);
        }

        /// <summary>
        /// Insert an item to the list at a specified index.
        /// </summary>
        public void Insert(int index, Point2D item)
        {
            PointList.Insert(index, item);
        }

        /// <summary>
        /// Remove an item at a specified index
        /// </summary>
        public void RemoveAt(int index)
        {
            PointList.RemoveAt(index);
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Reverse the order of the points in the list.
        /// </summary>
        public void Reverse()
        {
            PointList.Reverse();
        }

        /// <summary>
        /// Reverses the order of the points in the specified range.
        /// </summary>
        public void Reverse(int index, int count)
        {
            PointList.Reverse(index, count);
        }

        /// <summary>
        /// Get the point a a specified index
        /// </summary>
        public Point2D this[int index]
        {
            get { return PointList[index]; }
            set { PointList[index] = value; }
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Is the PolylineCurve2D periodic
        /// </summary>
		[BooleanParameterType(
		    Name = "PolylineCurve2D_IsPeriodic", 
		    ResourceType = typeof(Resources))]
        [DataMember]
	    public bool IsPeriodic
	    {
	        get { return isPeriodic; }
	        set { SetIsPeriodic(value, true); }
	    }

        /// <summary>
        /// Set the periodicity
        /// </summary>
        public void SetIsPeriodic(bool inValue, bool inManageUndoRedo)
        {
            // SetValue passes the old and new values along with the setter delegate, so the change
            // can be recorded for undo/redo when inManageUndoRedo is true. The delegate also
            // raises the change notification.
            this.SetValue(isPeriodic, inValue, delegate(bool v) {
                                                      isPeriodic = v;
                                                      OnPropertyChanged("IsPeriodic", PropertyModifications.Data);
                                                   }, "IsPeriodic", inManageUndoRedo);
        }

        /// <summary>
        /// Set the periodicity directly
        /// </summary>
        public void SetIsPeriodicRaw(bool inValue)
        {
            // Bypasses the undo/redo handling and property-change notification used by
            // SetIsPeriodic.
            isPeriodic = inValue;
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public PolylineCurve2D() : this(10, false)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PolylineCurve2D(int inSize) : this(inSize, false)
        {
        }

        /// <summary>
        /// Constructor with initial size
        /// </summary>
        public PolylineCurve2D(int inSize, bool inIsPeriodic)
        {
            IsHole = false;
            isPeriodic = inIsPeriodic;
            PointList = new List<Point2D>(inSize);
        }

        /// <summary>
        /// Constructor with 2 points
        /// </summary>
        public PolylineCurve2D(Point2D inPoint1, Point2D inPoint2)
        { 
            IsHole = false;
            isPeriodic = false;
            PointList = new List<Point2D>(2) { inPoint1, inPoint2 };
        }

        /// <summary>
        /// Constructor with 3 points
        /// </summary>
        public PolylineCurve2D(Point2D inPoint1, Point2D inPoint2, Point2D inPoint3)
        {
			IsHole = false;
            isPeriodic = false;
            PointList = new List<Point2D>(3) { inPoint1, inPoint2, inPoint3 };
        }

        /// <summary>
        /// Constructor from a Point2D table
        /// </summary>
        public PolylineCurve2D(Point2D[] inPointArray) 
        {
            IsHole = false;
            isPeriodic = false;
            // Copies the array as given, without removing repeated consecutive points.
            PointList = new List<Point2D>(inPointArray); // IEnumerable, contiguous
        }

        /// <summary>
        /// Constructor from a reader
        /// </summary>
        protected PolylineCurve2D(IReader inReader) : base(inReader)
        {
			// Reads fields in the same order and with the same names as WriteRaw writes them.
			isPeriodic = inReader.ReadBool("IsPeriodic");
            PointList = inReader.ReadReadableStructList<Point2D>("PointList");
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public PolylineCurve2D(PolylineCurve2D inPolyline2D) : this(inPolyline2D, null)
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public PolylineCurve2D(PolylineCurve2D inPolyline2D, CopyingInfos inInfos) : base(inPolyline2D, inInfos)
        {
			IsHole = inPolyline2D.IsHole;
			isPeriodic = inPolyline2D.isPeriodic;
			// The new list is independent of the source's list. Point2D is stored by value in it,
			// which the struct-list serializer calls imply.
			PointList = new List<Point2D>(inPolyline2D.PointList);
        }

        #endregion


        #region Public methods

        /// <summary>
        /// Determines whether the specified object is equal to this one.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as PolylineCurve2D);
        }


        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Identity hash, independent of the points, which leaves the hash stable while the
            // list is edited.
            return RuntimeHelpers.GetHashCode(this);
        }


        /// <summary>
        /// Get the center point of the curve
        /// </summary>
        public Point2D GetCenter()
        {
            double x = 0.0, y = 0.0;
            for (int i = 0; i < PointList.Count; i++)
            {
                var pt = PointList[i];
                x += pt.X;
                y += pt.Y;
            }

            // With an empty list this divides by zero and returns NaN coordinates instead of
            // throwing.
            x /= PointList.Count;
            y /= PointList.Count;

            return new Point2D(x, y);
        }


        /// <summary>
        /// Get the center of mass of the polyline, assuming the polyline closed
        /// </summary>
        public Point2D GetCenterOfMass()
        {
            if (PointList.Count <= 2)
            {
                throw new InvalidOperationException("PolylineCurve2D points number must be supperior than 2");
            }

            double x = 0.0, y = 0.0;
            double a = 0.0;
            for (int i = 0; i < PointList.Count; i++)
            {
                var p1 = PointList[i];
                var p2 = PointList[i == PointList.Count - 1 ? 0 : i + 1];
                // The cross product of consecutive vertices gives twice the signed area of the
                // triangle they form with the origin. Weighted by the sum of the two points, it
                // builds the centroid numerator of the shoelace formula.
                double v = p1.X * p2.Y - p2.X * p1.Y;
                x += (p1.X + p2.X) * v;
                y += (p1.Y + p2.Y) * v;
                // This trapezoid sum yields the signed area, with the sign opposite to the
                // cross-product convention. Its absolute value is taken below.
                a += (p2.X - p1.X) * (p2.Y + p1.Y) / 2;
            }

            // A positive sum here marks a clockwise ring.
            bool isClockwise = a > 0.0;
            if (a < 0.0)
            {
                a *= -1;
            }
            // The centroid equals the sum divided by 6 * area. For a degenerate ring with zero
            // area, this division yields infinity or NaN rather than an exception.
            x /= 6 * a;
            y /= 6 * a;
          
            // With |a| as the divisor, a clockwise ring gives a centroid with flipped sign. This
            // step negates both coordinates for a clockwise ring.
            if (isClockwise)
            {
                x = -x;
                y = -y;
            }

            return new Point2D(x, y);
        }


	    /// <summary>
	    /// Get the area of the polyline, assuming the polyline closed.
	    /// </summary>
	    public double GetArea()
	    {
	        double area = 0.0;
	        for (int i = 0; i < PointList.Count; i++)
	        {
	            var p1 = PointList[i];
	            var p2 = PointList[i == PointList.Count - 1 ? 0 : i + 1];
	            // Trapezoid form of the shoelace formula. The last point connects back to the
	            // first, so the ring counts as closed even when IsPeriodic is false.
	            area += (p2.X - p1.X) * (p2.Y + p1.Y) / 2;
	        }

	        return area < 0.0 ? -area : area;
	    }


	    /// <summary>
	    /// Get the orientation of the polyline, assuming the polyline closed.
	    /// </summary>
	    public Orientation GetOrientation()
	    {
	        double area = 0.0;
	        for (int i = 0; i < PointList.Count; i++)
	        {
	            var p1 = PointList[i];
	            var p2 = PointList[i == PointList.Count - 1 ? 0 : i + 1];
	            // Positive twice-signed-area means counter-clockwise. An area near zero, as with
	            // collinear or fewer than three points, gives Unknown.
	            area += p1.X * p2.Y - p1.Y * p2.X;
	        }

	        if (area.EqualsWithTol(0.0))
	        {
	            return Orientation.Unknown;
	        }

	        return area > 0.0 ? Orientation.CCW : Orientation.CW;
	    }


	    /// <summary>
	    /// Set the orientation of the polyline, assuming the polyline closed
	    /// </summary>
	    public void SetOrientation(Orientation inOrientation)
        {
            var orientation = GetOrientation();
            // The points are left untouched when the orientation is Unknown. A degenerate ring
            // therefore keeps its order whatever orientation is requested.
            if (orientation != Orientation.Unknown && orientation != inOrientation)
            {
                PointList.Reverse();
            }
        }


        #endregion


        #region Override of Curve

        /// <summary>
        /// Get the topology of the curve
        /// </summary>
        public override Curve.Topology GetTopology()
        {
            return Topology.Polyline;
        }


        /// <summary>
        /// Get the original curve if it is a SpecialCurve, or this if it is an OriginalCurve
        /// </summary>
        public override Curve GetOriginalCurve()
        {
            return this;
        }


        /// <summary>
        /// Get the point on the PolylineCurve2D at user's parameter
        /// </summary>
        public override Point GetPoint(double inParameter)
        {
            // fit the parameter
            double t = inParameter;
            if (isPeriodic)
            {
                // Wraps t into the curve's periodic range, so a parameter of Count or more comes
                // back onto the closed loop.
                t = Range.FitPeriodic(t);
            }
            else
            {
                if (t < 0.0)
                {
                    var point = PointList[0];
                    return new Point(point.X, point.Y, 0.0);
                }

                // On an open line the parameter runs from 0 at the first point to Count - 1 at the
                // last. Any t at or beyond that end returns the last point.
                if (t >= PointList.Count - 1)
                {
                    var point = PointList[PointList.Count - 1];
                    return new Point(point.X, point.Y, 0.0);
                }
            }
         
            // get barycenter
            int index = (int)t;
            double r =  t - index;
            // Interpolates linearly between PointList[index] and the next point, wrapping to point
            // 0 on a periodic line. Example: t = 2.25 gives r = 0.25, so the result is 0.75 * P2 +
            // 0.25 * P3. On an open line, t is already clamped below Count - 1, so index + 1 stays
            // in range.
            var pt2D = (1.0 - r) * PointList[index]  + r * PointList[(index + 1) % PointList.Count];
            return new Point(pt2D.X, pt2D.Y, 0.0);
        }
        
        
        /// <summary>
        /// Check if underlying range is full and periodic and get it
        /// </summary>
        public override bool GetFullRange(out Range1D outRange)
        {
            outRange = Range;

            return isPeriodic;
        }


        /// <summary>
        /// Check if underlying range is full and periodic
        /// </summary>
        public override bool IsFullRangePeriodic()
        {
            return isPeriodic;
        }
        
        
        /// <summary>
        /// Compute the derivative at user's parameter at a specified degree
        /// </summary>
        public override Vector GetDerivative(Degree inDegree, double inParameter)
        {
            // fit the parameter
            double t = inParameter;
            if (isPeriodic)
            {
                t = Range.FitPeriodic(t);
            }

            int count = PointList.Count;
            double fRoundParam = Math.Round(t);
            // A parameter within 1e-9 of an integer sits on a vertex. The segment chosen there is
            // the one ending at that vertex, except at the first vertex, where the segment
            // starting there is used.
            bool isRounded = t.EqualsWithTol(fRoundParam, 1e-9);
            int indexBarycenter;
            if (isRounded)
            {
                int index = (int)fRoundParam;
                if (index == 0)
                {
                    indexBarycenter = 0;
                }
                else if (index == count - 1)
                {
                    // At the last vertex the final segment (count - 2 to count - 1) is used,
                    // because no segment starts there on an open line.
                    indexBarycenter = count - 2;
                }
                else
                {
                    indexBarycenter = index - 1;
                }
            }
            else
            {
                indexBarycenter = (int)t;
            }

            switch (inDegree)
            {
                case Degree.D0:
                    var pt1 = PointList[indexBarycenter];
                    var pt2 = isPeriodic ? PointList[(indexBarycenter + 1) % PointList.Count] : PointList[indexBarycenter + 1];

                    // Returns the unit direction of the chosen segment, or the zero vector when
                    // its end points coincide, since a zero-length segment has no direction.
                    return pt1.CoincidesWith(pt2) ? Vector.V0 : new UnitVector(new Point(pt1.X, pt1.Y, 0.0), new Point(pt2.X, pt2.Y, 0.0));

                case Degree.D1:
                // Each piece is straight, so the higher derivatives inside a segment are zero.
                case Degree.D2:
                    return Vector.V0;

                default:
                    throw new ArgumentOutOfRangeException("inDegree", inDegree, null);
            }
        }


        /// <summary>
        /// Get a polyline representation of the pcurve
        /// </summary>
        public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
        {
            List<Point> pts = new List<Point>(PointList.Count);
            for (int i = 0; i < PointList.Count; i++)
            {
                var pt = PointList[i];
                pts.Add(new Point(pt.X, pt.Y, 0.0));
            }

            var polyline = new PolylineCurve(pts.Count) { PointList = pts };
            polyline.SetIsPeriodicRaw(isPeriodic);

            return polyline;
        }


        /// <summary>
        /// Compute the 3D box of the pcurve in the frame
        /// </summary>
        public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
        {
            // in relative coordinates
            for (int i = 0; i < PointList.Count; i++)
            {
                var pt = PointList[i];
                // The points are on the Z = 0 plane, and the box grows in the frame's relative
                // coordinates.
                inBox.Extend(inFrame.ToRelative(new Point(pt.X, pt.Y, 0.0)));
            }
        }


        /// <summary>
        /// Get the parameter of projection of a 3D point onto the curve.
        /// The approach is discrete, on segments in 3D
        /// </summary>
        public override double FindParameterOfProjection(Point inPoint)
        {
            return FindParameterOfProjection(inPoint, true, true);
        }
        
        
        /// <summary>
        /// Find the parameter of projection of a point, assuming the point is on the polyline
        /// </summary>
        public double FindParameterOfProjection(Point inPoint, bool inFullLeft, bool inFullRight)
        {
            double sqrDistance = double.MaxValue;
            double lowestParam = 0.0;

            // work with world points
            var segment = new BasicLineCurve(Point.P0, UnitVector.VX);

            // apply algorithm
            Tuple<Point, double> first = null;

            var range = GetRange(inFullLeft, inFullRight);

            foreach (var second in GetParameterizedPoints(range.Min, range.Max))
            {
                if (first != null)
                {
                    double distance = first.Item1.GetDistance(second.Item1);
                    // Segments shorter than 1e-9 are skipped, which prevents a division by a
                    // near-zero length. The segment's start moves forward to the skipped point.
                    if (distance < 1e-9)
                    {
                        first = second;
                        continue;
                    }

                    segment.SetRaw(first.Item1, second.Item1);
                    double testedParameter = segment.FindParameterOfProjection(inPoint);
                    var testedPoint = segment.GetPoint(testedParameter);

                    double testedSqrDistance = testedPoint.GetSqrDistance(inPoint);

                    if (testedSqrDistance < sqrDistance)
                    {
                        sqrDistance = testedSqrDistance;
                        // testedParameter is taken as a length along the segment and divided by
                        // the segment length to give a fraction. That fraction, scaled by the
                        // segment's parameter span, is added to the start parameter; for example,
                        // 3 units along a segment of length 4 spanning parameters 2 to 3 gives 2.75.
                        lowestParam = first.Item2 + testedParameter / distance * (second.Item2 - first.Item2);
                    }
                }

                first = second;
            }

            return lowestParam;
        }


        /// <summary>
        /// Get a safe copy of the curve with defined domain limits
        /// </summary>
        public override Curve MakeBasicCopy(Range1D inRange)
        {
            var result = new PolylineCurve2D(this) { };
            // The copy keeps all points, and only its domain range is set, without undo/redo.
            result.SetRangeRaw(inRange);
            return result;
        }


        /// <summary>
        /// Reverse the orientation
        /// </summary>
        public override void ReverseOrientation(bool inManageUndoRedo)
        {
            // The undo flag is ignored, so reversing the points is not recorded as an undoable
            // action.
            Reverse();
        }


        /// <summary>
        /// Reverse the direction
        /// </summary>
        public override void ReverseDirection(bool inManageUndoRedo)
        {
            ReverseOrientation(inManageUndoRedo);
        }

        #endregion


        #region Public methods

        #region Is inside

        /// <summary>
        /// Check if a Point2D is inside a polyline
        /// </summary>
        public Position IsInside1(Point2D inPoint)
        {
            // Only for closed polyline
            if (!IsPeriodic)
            {
                throw new InvalidOperationException("PolylineCurve2D must be periodic to use IsInside method");
            }

            var crossCount = 0;
            // Ray casting toward +X. Each crossing of the horizontal ray from inPoint flips inside
            // and outside, so an odd count means Inside. this[0] throws on an empty list.
            var pt1 = this[0];
            var count = Count;

            // Loop on segments
            for (int i = 1; i <= count; i++)
            {
                // Only pt1 is tested for vertex coincidence. Every vertex becomes pt1 once over
                // the loop, so all of them are checked.
                if (inPoint.CoincidesWith(pt1))
                {
                    return Position.On;
                }

                var pt2 = this[i % count];
                
                // Segment is out of point2
                if (inPoint.Y < Min(pt1.Y, pt2.Y) || inPoint.Y > Max(pt1.Y, pt2.Y))
                {
                    pt1 = pt2;
                    continue;
                }

                // Intersect for sure
                if (inPoint.Y > Min(pt1.Y, pt2.Y) && inPoint.Y < Max(pt1.Y, pt2.Y))
                {
                    if (inPoint.X <= Max(pt1.X, pt2.X))
                    {
                        // Point is the extermity of an horizontal line segment
                        if (pt1.Y.EqualsWithTol(pt2.Y) && inPoint.X >= Min(pt1.X, pt2.X))
                        {
                            return Position.On;
                        }

                        // Vertical segment (We assume that its length is > 0, and pt1X = pt2X)
                        if (pt1.X.EqualsWithTol(pt2.X))
                        {
                            if (pt1.X.EqualsWithTol(inPoint.X))
                            {
                                return Position.On;
                            }

                            crossCount ++;
                        }

                        // Other
                        else
                        {
                            // Calcul de la position du point sur le segment
                            var x = (inPoint.Y - pt1.Y) * (pt2.X - pt1.X) / (pt2.Y - pt1.Y) + pt1.X;
                            if (Math.Abs(inPoint.X - x) < 1e-9)
                            {
                                return Position.On;
                            }

                            if (inPoint.X < x)
                            {
                                crossCount ++;
                            }
                        }
                    }
                }

                // Cross vertex
                else if (inPoint.Y.EqualsWithTol(pt2.Y) && inPoint.X <= pt2.X)
                {
                    var pt3 = this[(i + 1) % count];
                    if (inPoint.Y >= Min(pt1.Y, pt3.Y) && inPoint.Y <= Max(pt1.Y, pt3.Y))
                    {
                        crossCount ++;
                    }
                    else
                    {
                        crossCount += 2;
                    }
                }

                pt1 = pt2;
            }

            if (crossCount % 2 == 0)
            {
                return Position.Outside;
            }

            return Position.Inside;
        }


        /// <summary>
        /// Check if a point is in the polygon (winding number algorigthm).
        /// </summary>
        public bool IsInside(Point2D inPoint)
        {
            // Only for closed polyline
            if (!IsPeriodic)
            {
                throw new InvalidOperationException("PolylineCurve2D must be periodic to use IsInside method");
            }

            var count = Count;

            // Sum of the signed angles subtended by each edge as seen from the point. It is about
            // ±2π per winding around the point and about 0 outside.
            var wn = 0.0;    // the  winding number counter
            // loop through all edges of the polygon
            for (int i = 0; i < count; i++) //(edge from this[i] to this[i+1])
            {
                double x1 = this[i].X - inPoint.X;
                double y1 = this[i].Y - inPoint.Y;

                double x2 = this[(i + 1) % count].X - inPoint.X;
                double y2 = this[(i + 1) % count].Y - inPoint.Y;

                // compute the sum of subtended angles
                wn += Angle2D(x1, y1, x2, y2);
            }

            var angleZero = 0.0;
            var epsilon = Math.Abs(wn - angleZero);
            // Threshold at π, halfway between 0 and a full turn. A total below that means the
            // point is not enclosed.
            if (epsilon < Math.PI)
            {
                return false;
            }
            
            return true;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool EqualsWithTol(double x, double y)
        {
            var d = x < y ? y - x : x - y;
            return d < 1e-9;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double Min(double x, double y)
        {
            return x < y ? x : y;
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static double Max(double x, double y)
        {
            return x > y ? x : y;
        }


        /// <summary>
        /// Get the angle between two points (point X-Y to V1 then V2) in the range [-pi, pi]
        /// </summary>
        /// <param name="x1">X coordinate of Vector 1</param>
        /// <param name="y1">Y coordinate of Vector 1</param>
        /// <param name="x2">X coordinate of Vector 2</param>
        /// <param name="y2">Y coordinate of Vector 2</param>
        static private double Angle2D(double x1, double y1, double x2, double y2)
        {
            double dtheta = Math.Atan2(y2, x2) - Math.Atan2(y1, x1);

            // Brings the difference of the two atan2 angles into [-π, π], so each edge adds its
            // shortest signed sweep.
            while (dtheta > Math.PI)
            {
                dtheta -= 2 * Math.PI;
            }

            while (dtheta < -Math.PI)
            {
                dtheta += 2 * Math.PI;
            }

            return dtheta;
        }

        #endregion
        #endregion


        #region Protected methods

        /// <summary>
        /// Get an AbsoluteCurve from a relative log realization
        /// </summary>
        public override Curve CopyAbsolute(Frame inFrame)
        {
            // New polyline
            var polyline = new PolylineCurve();
            // The raw setter is used because the new object has no undo history to record into.
            polyline.SetIsPeriodicRaw(isPeriodic);

            // Do a copy in absolute of the point
            for (int i = 0; i < PointList.Count; i++)
            {
                var p2D = PointList[i];
                // Each point is lifted to Z = 0 in the frame's plane and then converted to
                // absolute coordinates. The periodic flag is copied without undo/redo handling.
                polyline.PointList.Add(inFrame.ToAbsolute(new Point(p2D.X, p2D.Y, 0.0)));
            }

            return polyline;
        }

        #endregion


        #region IEquatable<PolylineCurve>

        /// <summary>
        /// Check if other is similar to this
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as PolylineCurve2D;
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

            return base.IsSimilar(other);
        }


        /// <summary>
        /// Check if this can be considered equal to other
        /// </summary>
        public bool Equals(PolylineCurve2D other)
        {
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
        /// Harmonize the data of input list (assuming they are duplicated):
        /// we set the properties to a common consolidated value.
        /// Furthermore, we put back duplicated value to the initial state (from InitialValues)
        /// </summary>
        /// <param name="inOther">Other object</param>
        /// <returns>True if the input object has been modified</returns>
        public override bool Equalise(object inOther)
        {
            var other = inOther as PolylineCurve2D;
            if (other == null)
            {
                return false;
            }

            bool ret = false;

            // isPeriodic
            if (isPeriodic != other.isPeriodic)
            {
                // This goes through the property, so the periodic change is recorded for undo/redo
                // and raises a notification.
                IsPeriodic = other.isPeriodic;
                ret = true;
            }

            // pts
            if (!PointList.ListStructEquals(other.PointList))
            {
                // This copies the other curve's points into a new list, so the two curves stay
                // independent after equalising.
                PointList = new List<Point2D>(other.PointList);
                ret = true;
            }

            // Non-short-circuit OR, so base.Equalise always runs even when this level already
            // changed something.
            return ret | base.Equalise(inOther);
        }
        #endregion


        #region Static methods

        /// <summary>
        /// Returns known type of Curve
        /// This method is called by the DataContractSerializer
        /// </summary>
        [Preserve]
        static private IEnumerable<Type> GetKnownType()
        {
            // DataContractSerializer calls this to learn every registered type that may appear in
            // the member data.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        /// <summary>
        /// Gets an enumerable of Point3D with its parametrerization
        /// </summary>
        IEnumerable<Tuple<Point, double>> GetParameterizedPoints(double inTs, double inTe)
        {
            var ts = inTs;
            var te = inTe;

            if (!isPeriodic)
            {
                // force fitting
                if (ts < 0.0)
                {
                    ts = 0.0;
                }

                // On an open line the range is clamped to [0, Count - 1]. A periodic line keeps
                // the range as given and relies on GetPoint to wrap it.
                if (te > PointList.Count - 1)
                {
                    te = PointList.Count - 1;
                }
            }

            // general case
            int roundedTs = (int)Math.Round(ts);
            int roundedTe = (int)Math.Round(te);
            var isTsRounded = ts.EqualsWithTol(roundedTs, 1e-9);
            var isTeRounded = te.EqualsWithTol(roundedTe, 1e-9);

            if (!isTsRounded)
            {
                yield return new Tuple<Point, double>(GetPoint(ts), ts);
            }

            // A start that is not an integer was already yielded above. The vertices then begin at
            // the next integer; for example, ts = 1.3 yields 1.3, then 2, 3 and so on.
            int iStart = isTsRounded ? roundedTs : (int)(ts + 1);
            // A fractional end stops the vertex run at its integer part, and te itself is yielded
            // after the loop.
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

        #region ISubclass methods
        /// <summary>
        /// Unique identifier of this type
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D3228AEC-3230-4D8D-8796-42B3A9C1ED2D");


        /// <summary>
        /// Get the unique identifier of the actual type
        /// </summary>
        /// <returns></returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }


        /// <summary>
        /// Get the delegate to instanciate a new instance of this type
        /// </summary>
        /// <returns></returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PolylineCurve2D();
        }


        /// <summary>
        /// Get the delegate to instanciate a new instance of this type with a reader
        /// </summary>
        /// <returns></returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new PolylineCurve2D(reader);
        }


        /// <summary>
        /// Get the types that can inherits of this type
        /// </summary>
        /// <returns></returns>
        public override Type[] GetKnownTypes()
        {
            return new[]
            {
               typeof(PolylineCurve2D) 
            };
        }
        #endregion


        #region ICloneable methods

        /// <summary>
        /// Clone the polyline
        /// </summary>
        /// <returns>New instance of PolylineCurve2D</returns>
        public override object Clone()
        {
            return new PolylineCurve2D(this);
        }


        /// <summary>
        /// Copy the polyline with context
        /// </summary>
        /// <param name="inInfos">Copying context</param>
        /// <returns>New instance of PolylineCurve2D</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new PolylineCurve2D(this, inInfos);
        }
        #endregion


        #region ISerializable Methods

        /// <summary>
        /// Write the values to file
        /// </summary>
        /// <returns>Number of bytes written</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            var size = base.WriteRaw(inWriter);
            
            size += inWriter.WriteBool("IsPeriodic", isPeriodic);
            // Writes the periodic flag and the points in the order ReadRaw and the reader
            // constructor expect. The return value totals the bytes written.
            size += inWriter.WriteWritableStructList("PointList", PointList);

            return size;
        }


        /// <summary>
        /// Read the values from a stream
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

			isPeriodic = inReader.ReadBool("IsPeriodic");
            PointList = inReader.ReadReadableStructList<Point2D>("PointList");
        }
        #endregion
    }



}
