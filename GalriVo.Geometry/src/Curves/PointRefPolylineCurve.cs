using System;
using System.Collections.Generic;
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
using Point = GalriVo.Base.Geometry.Point;

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// Represents a polyline build from points.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class PointRefPolylineCurve : Curve, IEquatable<PointRefPolylineCurve>
    {
        /// <summary>
        /// The flag value is passed to OnPropertyChanged so listeners can tell which kind of
        /// property changed.
        /// </summary>
        private const PropertyModifications IsPeriodicPM = PropertyModifications.Other1;
        private const PropertyModifications PointListPM = PropertyModifications.Other1;
        
        private bool isPeriodic;

        /// <summary>
        /// Gets or sets the isPeriodic.
        /// </summary>
        /// <value>The is periodic.</value>
        [BooleanParameterType(Name = "PolylineCurve_IsPeriodic", ResourceType = typeof(Resources))]
        [DataMember]
        public bool IsPeriodic
        {
            // A periodic polyline is closed: its last vertex joins back to the first.
            get { return isPeriodic; }
            set { SetIsPeriodic(value, true); }
        }

        /// <summary>
        /// Sets the is periodic.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetIsPeriodic(bool inValue, bool inManageUndoRedo)
        {
            // SetValue records the change for undo/redo only when inManageUndoRedo is true, and
            // then raises the change notification.
            SetValue(isPeriodic, inValue, v => { isPeriodic = v; OnPropertyChanged(nameof(IsPeriodic), IsPeriodicPM); }, nameof(IsPeriodic), inManageUndoRedo);
        }

        /// <summary>
        /// Holds shared point references, not copies. Moving a referenced point moves this
        /// polyline, and any other curve using the same point moves with it.
        /// </summary>
        private List<PointRef> pointList;

        /// <summary>
        /// Gets or sets the list of points.
        /// </summary>
        /// <value>The list of points.</value>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public List<PointRef> PointList
        {
            get { return pointList; }
            set { SetPointList(value, true); }
        }

        /// <summary>
        /// Sets the list of points.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetPointList(List<PointRef> inValue, bool inManageUndoRedo)
        {
            // SetAddresses treats the list as references, so undo/redo and reference tracking see
            // the whole list replaced at once.
            SetAddresses(pointList, inValue, v => { pointList = v; OnPropertyChanged(nameof(PointList), PointListPM); }, nameof(PointList), inManageUndoRedo);
        }

        /// <summary>
        /// Bypasses undo/redo and change notification. Use it only where neither is wanted, such as
        /// while loading.
        /// </summary>
        public void SetPointListRaw(List<PointRef> inValue)
        {
            pointList = inValue;
        }

        /// <summary>
        /// Gets or sets the list of points ids.
        /// </summary>
        /// <value>The list of points ids.</value>
        [DataMember]
        public int[] PointListIds
        {
            // Points are serialized as reference ids; the objects themselves are resolved on read.
            get { return pointList?.ToRefIds(); }
            set
            {
                // A null id array leaves the current list untouched instead of clearing it.
                if (value == null)
                    return;

                // The list is pre-sized to the id count so that ResolveAddresses can fill each
                // slot by index, possibly after the referenced objects appear.
                pointList = value.Length.NewList<PointRef>();

                ResolveAddresses(value, pointList, (i, r) => pointList[i] = (PointRef)r, nameof(PointList));
            }
        }

        /// <summary>
        /// Sets the point.
        /// </summary>
        /// <param name="inIndix">The indix.</param>
        /// <param name="inPoint">The point.</param>
        public void SetPoint(int inIndix, PointRef inPoint, bool inManageUndoRedo)
        {
            // Replaces a single vertex through the reference system so the change can be undone.
            SetAddress(pointList[inIndix], inPoint, v => { pointList[inIndix] = v; OnPropertyChanged(nameof(PointList), PointListPM); }, nameof(PointList), inManageUndoRedo);
        }

        /// <summary>
        /// Bypasses undo/redo and change notification.
        /// </summary>
        public void SetPointRaw(int inIndix, PointRef inPoint)
        {
            pointList[inIndix] = inPoint;
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PointRefPolylineCurve() 
            : this(10)
        {
        }

        /// <summary>
        /// Constructor with indicated inSize.
        /// </summary>
        /// <param name="inSize">Size of the in.</param>
        public PointRefPolylineCurve(int inSize)
            : this(inSize, false)
        {
        }

        /// <summary>
        /// inSize is only the initial capacity; the list starts empty.
        /// </summary>
        public PointRefPolylineCurve(int inSize, bool inIsPeriodic)
        {
            isPeriodic = inIsPeriodic;
            pointList = new List<PointRef>(inSize);
        }

        /// <summary>
        /// Fields are read in the same order WriteRaw writes them: the base first, then IsPeriodic,
        /// then the point addresses.
        /// </summary>
        protected PointRefPolylineCurve(IReader inReader) 
            : base(inReader)
        {
            isPeriodic = inReader.ReadBool(nameof(IsPeriodic));
            inReader.ReadAddresses<PointRef>(nameof(PointList), this, l => { pointList = l; }, (i, r) => { pointList[i] = r; });
        }

        /// <summary>
        /// Constructor for copy polyline.
        /// </summary>
        /// <param name="inPolygon"></param>
        public PointRefPolylineCurve(PointRefPolylineCurve inPolygon) : this(inPolygon, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointRefPolylineCurve" /> class.
        /// </summary>
        /// <param name="inPolygon">The in polygon.</param>
        /// <param name="inInfos">The in infos.</param>
        public PointRefPolylineCurve(PointRefPolylineCurve inPolygon, CopyingInfos inInfos) : base(inPolygon, inInfos)
        {
            isPeriodic = inPolygon.isPeriodic;
            if (inInfos != null)
            {
                // With copy infos, the copy is delegated to inInfos, which decides how each
                // referenced point is copied.
                pointList = inPolygon.pointList != null ? inInfos.Copy(inPolygon.pointList) : null;
            }
            else
            {
                // Without copy infos, the list is new but holds the same PointRef objects, so both
                // curves share their vertices.
                pointList = inPolygon.pointList != null ? new List<PointRef>(inPolygon.pointList) : null;
            }
        }

        /// <summary>
        /// Each vertex becomes a new BasicPointRef at absolute coordinates, so the copy no longer
        /// shares points with the source.
        /// </summary>
        private PointRefPolylineCurve(PointRefPolylineCurve inPolygon, Frame inFrame) : base(inPolygon, null)
        {
            isPeriodic = inPolygon.isPeriodic;
            pointList = new List<PointRef>(inPolygon.pointList.Count);
            for (int i = 0; i < inPolygon.pointList.Count; i++)
            {
                pointList.Add(new BasicPointRef(inFrame.ToAbsolute(inPolygon.pointList[i].Pt)));
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PointRefPolylineCurve);
        }

        /// <summary>
        /// Equals compares mutable state, so the hash uses object identity; this keeps it stable
        /// while the curve is edited inside a hash set.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Unreferences the content of this object.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            // The points are dropped through the undoable setter so that unreferencing can be
            // undone.
            SetPointList(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Yields the base items first, then every vertex, so dependency tracking reaches the
        /// shared points.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (var item in base.GetReferencedItems())
                yield return item;

            if (pointList != null)
            {
                for (int i = 0; i < pointList.Count; i++)
                    yield return pointList[i];
            }
        }

        /// <summary>
        /// Gets the topology.
        /// </summary>
        /// <returns>This curve's topology.</returns>
        public override Topology GetTopology()
        {
            return Topology.Polyline;
        }

        /// <summary>
        /// Gets the original curve.
        /// </summary>
        /// <returns></returns>
        public override Curve GetOriginalCurve()
        {
            return this;
        }

        /// <summary>
        /// Gets the point at indicated parameter.
        /// </summary>
        /// <param name="inParameter">The in parameter.</param>
        /// <returns>
        /// The point at indicated parameter
        /// </returns>
        public override Point GetPoint(double inParameter)
        {
            // The parameter is index based: segment i runs from parameter i to i + 1, and the
            // vertices sit at the integers.
            double ss = inParameter;

            if (isPeriodic)
            {
                // On a closed polyline the parameter is wrapped into the range before the segment
                // is chosen.
                ss = Range.FitPeriodic(ss);
            }
            else if (ss < 0)
            {
                // On an open polyline, parameters outside [0, Count - 1] clamp to the end
                // vertices.
                return pointList[0].Pt;
            }
            else if (ss >= pointList.Count - 1)
            {
                return pointList[pointList.Count - 1].Pt;
            }

            int iprefix = (int)ss;
            double t = ss - iprefix;

            // This is linear interpolation. For ss = 2.25 the point is 0.75 * P2 + 0.25 * P3. The
            // modulo closes the loop: with 4 points, ss = 3.5 blends P3 and P0.
            return (1 - t) * pointList[iprefix].Pt + t * pointList[(iprefix + 1) % pointList.Count].Pt;
        }

        /// <summary>
        /// Gets the full range of this curve. For a closed curve, the value of min point for example.
        /// </summary>
        /// <param name="outRange">Output curve's range</param>
        /// <returns>
        /// True if method found full range.
        /// </returns>
        public override bool GetFullRange(out Range1D outRange)
        {
            // The range is always returned, but the result is true only for a closed polyline.
            outRange = Range;
            return isPeriodic;
        }

        /// <summary>
        /// Determines whether this full range is periodic.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this curve is periodic; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsFullRangePeriodic()
        {
            return isPeriodic;
        }

        /// <summary>
        /// Gets the derivative at indicated parameter.
        /// </summary>
        /// <param name="inDegree">Degree of derivative.</param>
        /// <param name="inParameter">The parameter.</param>
        /// <returns>
        /// Derivative of indicated degree at indicated parameter.
        /// </returns>
        /// <exception cref="System.ArgumentOutOfRangeException">inDegree</exception>
        public override Base.Geometry.Vector GetDerivative(Degree inDegree, double inParameter)
        {
            double v = inParameter;
            int pc = pointList.Count;

            switch (inDegree)
            {
                case Degree.Degree0:
                    if (isPeriodic)
                    {
                        v = Range.FitPeriodic(v);
                    }
                    int i;
                    // At an integer parameter (within 1e-09) the vertex belongs to the segment
                    // that ends there. For v = 2.0 that is segment 1 (P1 to P2), while v = 2.4
                    // gives segment 2.
                    var r = (int)Math.Round(v);
                    var isInteger = v.EqualsWithTol(r, 1e-09);
                    if (isInteger)
                    {
                        if (r == 0)
                        {
                            // The first vertex has no preceding segment, so it uses segment 0.
                            i = 0;
                        }
                        else if (r == pc - 1)
                        {
                            // The last vertex uses the final segment, since i + 1 must stay inside
                            // the list.
                            i = pc - 2;
                        }
                        else
                        {
                            i = r - 1;
                        }
                    }
                    else
                    {
                        i = (int)v;
                    }

                    var left = pointList[i].Pt;
                    // Only a closed polyline wraps back to the first vertex.
                    var right = isPeriodic ? pointList[(i + 1) % pointList.Count].Pt : pointList[i + 1].Pt;

                    // Coincident vertices give a zero vector, so no unit vector is built from a
                    // zero-length segment.
                    if (left.CoincidesWith(right))
                        return Base.Geometry.Vector.V0;
                    return new UnitVector(left, right);
                case Degree.Degree1:
                // Straight segments have no curvature, so the higher derivatives are zero.
                case Degree.Degree2:
                    return Base.Geometry.Vector.V0;
                default:
                    throw new ArgumentOutOfRangeException(nameof(inDegree), inDegree, null);
            }
        }

        /// <summary>
        /// Gets polyline representation.
        /// </summary>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inEval">Customized evaluation filter. Can be null. If defined, method should evaluate for given curve, start and end points if operation may continue or should stop. In this case no new points are produced by evaluation.</param>
        /// <returns>
        /// Polyline representation of this object according to given tolerances
        /// </returns>
        public override PolylineCurve GetPolyline(double inLinearTolerance, double inAngularTolerance, Func<Curve, Point, Point, bool> inEval)
        {
            // The tolerances and the filter are ignored: the vertices are the exact polyline.
            return new PolylineCurve(pointList.Select(p => p.Pt), isPeriodic);
        }

        /// <summary>
        /// Computes box of this curve.
        /// </summary>
        /// <param name="inFrame">The frame for box computation.</param>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inBox">The output box.</param>
        public override void ComputeBox(Frame inFrame, double inLinearTolerance, double inAngularTolerance, ref Range3D inBox)
        {
            // The vertices alone bound a polyline, so each one is expressed in inFrame and added
            // to the box.
            for (int i = 0; i < pointList.Count; i++)
            {
                inBox.Extend(inFrame.ToRelative(pointList[i].Pt));
            }
        }

        /// <summary>
        /// Finds the parameter of projection of point on this curve.
        /// </summary>
        /// <param name="inPoint">The point.</param>
        /// <returns></returns>
        public override double FindParameterOfProjection(Point inPoint)
        {
            return FindParameterOfProjection(inPoint, true, true);
        }

        /// <summary>
        /// Finds parameter of projection of the point on this curve.
        /// </summary>
        /// <param name="inPoint">The in point.</param>
        /// <param name="inFullLeft">if set to <c>true</c> [in full left].</param>
        /// <param name="inFullRight">if set to <c>true</c> [in full right].</param>
        /// <returns></returns>
        public double FindParameterOfProjection(Point inPoint, bool inFullLeft, bool inFullRight)
        {
            // Squared distances are compared; the order of the results is the same as for real
            // distances.
            double mind = double.MaxValue;
            // If no segment qualifies (fewer than two distinct points), 0 is returned.
            double mins = 0.0;

            // One line curve is reused for every segment to avoid an allocation per segment.
            BasicLineCurve cur = new BasicLineCurve(Point.P0, UnitVector.VX);

            Tuple<Point, double> prev = null;

            Range1D range = GetRange(inFullLeft, inFullRight);

            // The sample points include the fractional range ends, so a partial range projects
            // only onto its own part of the polyline.
            foreach (Tuple<Point, double> pstl in GetParameterizedPoints(range.Min, range.Max))
            {
                if (prev == null) { prev = pstl; continue; }

                double dist = prev.Item1.GetDistance(pstl.Item1);
                // Degenerate segments are skipped, and the next segment starts from their end;
                // dist is also the divisor below.
                if(dist < 1e-09)
                {
                    prev = pstl;
                    continue;
                }

                cur.SetRaw(prev.Item1, pstl.Item1);

                Point pcr;
                double s = cur.FindParameterOfProjection(inPoint);
                pcr = cur.GetPoint(s);

                double curd = pcr.GetSqrDistance(inPoint);
                if (curd < mind)
                {
                    mind = curd;
                    // s is divided by the segment length to turn it into a fraction of the
                    // segment, then scaled by the segment's parameter span. For example, s = 2 on
                    // a 4-unit segment from parameter 2 to 3 gives 2.5.
                    mins = prev.Item2 + (pstl.Item2 - prev.Item2) * s / dist;
                }

                prev = pstl;
            }

            return mins;
        }

        public override Curve MakeBasicCopy(Range1D inRange)
        {
            // The vertices are shared with this curve; only the range differs.
            var result = new PointRefPolylineCurve(this);
            result.SetRangeRaw(inRange);
            return result;
        }

        /// <summary>
        /// Reverse all points of the polyline.
        /// For periodic polyline this also reverses a point
        /// that has saved as the point.
        /// </summary>
        public void Reverse()
        {
            // Reversing swaps the end vertices of an open polyline.
            pointList.Reverse();

            if (isPeriodic)
            {
                // For a closed polyline the last vertex is moved to the front so the start vertex
                // stays the same. [P0,P1,P2,P3] reverses to [P3,P2,P1,P0], and rotating gives
                // [P0,P3,P2,P1].
                var ln = pointList[pointList.Count - 1];
                pointList.RemoveAt(pointList.Count - 1);
                pointList.Insert(0, ln);
            }
        }

        /// <summary>
        /// Reverses the orientation.
        /// </summary>
        public override void ReverseOrientation(bool inManageUndoRedo)
        {
            Reverse();
        }

        /// <summary>
        /// Reverses the orientation.
        /// </summary>
        public override void ReverseOrientationRaw()
        {
            Reverse();
        }

        /// <summary>
        /// Reverses the direction.
        /// </summary>
        public override void ReverseDirection(bool inManageUndoRedo)
        {
            ReverseOrientation(inManageUndoRedo);
        }

        /// <summary>
        /// Reverses the direction.
        /// </summary>
        public override void ReverseDirectionRaw()
        {
            ReverseOrientationRaw();
        }
        /// <summary>
        /// Copies this instance in absolute coordinate system.
        /// </summary>
        /// <param name="inFrame">The frame in which this curve is defined.</param>
        /// <returns>
        /// This curve in absolute coordinate system
        /// </returns>
        public override Curve CopyAbsolute(Frame inFrame)
        {
            return new PointRefPolylineCurve(this, inFrame);
        }

        /// <summary>
        /// Determines whether this curve is similar to other.
        /// </summary>
        /// <param name="inOther">The other.</param>
        /// <returns>
        ///   <c>True</c> if this instance is equal to other; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSimilar(object inOther)
        {
            PointRefPolylineCurve curve = inOther as PointRefPolylineCurve;
            if (curve == null)
                return false;

            if (isPeriodic != curve.isPeriodic)
                return false;

            // Similarity compares the vertices through AreSimilar; Equals compares the references
            // themselves.
            if (!AreSimilar(pointList, curve.pointList))
                return false;

            return base.IsSimilar(curve);
        }

        public bool Equals(PointRefPolylineCurve other)
        {
            if (other == null) return false;

            if (isPeriodic != other.isPeriodic)
                return false;

            // The lists must hold the same PointRef objects in the same order; equal coordinates
            // are not enough.
            if (!pointList.ListReferenceEquals(other.pointList))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        public override bool Equalise(object inOther)
        {
            PointRefPolylineCurve curve = inOther as PointRefPolylineCurve;
            if (curve == null)
                return false;

            bool changed = false;
            
            if (isPeriodic != curve.isPeriodic)
            {
                // The public setters are used so that each change is recorded for undo/redo.
                IsPeriodic = curve.isPeriodic;
                changed = true;
            }

            if (!pointList.ListReferenceEquals(curve.pointList))
            {
                PointList = new List<PointRef>(curve.pointList);
                changed = true;
            }

            // The non-short-circuit | makes sure base.Equalise always runs.
            return changed | base.Equalise(inOther);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            PointRefPolylineCurve polyline = inOther as PointRefPolylineCurve;
            if (polyline == null)
                return false;

            return base.Replace(polyline, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // Any vertex equal to inOld is swapped for inNew through the undoable list setter.
            bool changed0 = inInfos.Replace(this, pointList, inOld, inNew, (v,b) => SetPointList(v, b));
            return changed0 | base.ReplaceReference(inOld, inNew, inInfos);
        }

        /// <summary>
        /// Called by name from the KnownType attribute, so it must keep this name and must not be
        /// stripped.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Yields the parameter points of the range in order: a fractional start, the integer
        /// vertices in between, then a fractional end. For ts = 0.3 and te = 2.7 that is 0.3, 1, 2
        /// and 2.7.
        /// </summary>
        IEnumerable<Tuple<Point,double>> GetParameterizedPoints(double inTs, double inTe)
        {
            double ts = inTs;
            double te = inTe;

            if (!isPeriodic)
            {
                // On an open polyline the range is clamped to the vertex indices.
                if (ts < 0)
                {
                    ts = 0;
                }
                
                if (te > pointList.Count - 1)
                {
                    te = pointList.Count - 1;
                }
            }

            int roundedTs = (int)Math.Round(ts);
            int roundedTe = (int)Math.Round(te);

            bool isTsRounded = ts.EqualsWithTol(roundedTs, 1e-09);
            bool isTeRounded = te.EqualsWithTol(roundedTe, 1e-09);

            if (!isTsRounded)
            {
                yield return new Tuple<Point, double>(GetPoint(ts), ts);
            }

            // A non-integer start has already been yielded, so the walk begins at the next vertex.
            int iStart = isTsRounded ? roundedTs : (int)(ts + 1);
            int iEnd = isTeRounded ? roundedTe : (int) te;

            for (int i = iStart; i <= iEnd; i++)
            {
                yield return new Tuple<Point, double>(GetPoint(i), i);
            }

            if (!isTeRounded)
            {
                yield return new Tuple<Point, double>(GetPoint(te), te);
            }
        }
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PointRefPolylineCurve();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new PointRefPolylineCurve(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[]
            {
                typeof(PointRefPolylineCurve)
            };
        }

        public override object Clone()
        {
            return new PointRefPolylineCurve(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new PointRefPolylineCurve(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long length = base.WriteRaw(inWriter);
            length += inWriter.WriteBool(nameof(IsPeriodic), isPeriodic);
            // The write order must match ReadRaw and the reader constructor.
            length += inWriter.WriteAddresses(nameof(PointList), pointList);
            return length;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            isPeriodic = inReader.ReadBool(nameof(IsPeriodic));
            inReader.ReadAddresses<PointRef>(nameof(PointList), this, l => { pointList = l; }, (i, r) => { pointList[i] = r; });
        }
        
        /// <summary>
        /// Persisted type identifier; changing it breaks reading of stored data.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("8B97AF3B-7425-4278-BFE0-0E4EC6984C20");
    }
}
