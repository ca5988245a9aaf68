/*
 * Holds a closed curve as an ordered list of SectorSegment index ranges over outer or inner loop
 * points. It turns that curve into points, a polyline, a TriangleNet polygon or at most two
 * triangles. ToPoints is the shared walk behind ComputeTriangles, ToPolyline and ToPolygon: it
 * expands each segment's range on its loop, wraps at the loop end, and drops junction, closing and
 * coincident points. CreateAdjacentCurve builds a new curve from the point lists of this curve and
 * a neighbour. The closability answer is cached per instance, and triangles exist only after
 * ComputeTriangles has run.
 */
namespace GalriVo.Geometry.Algos.Splitting
{

    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using GalriVo.Base.Geometry;
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Curves;
    using GalriVo.Geometry.Algos.TriangleNet.Geometry;
    using GalriVo.Geometry.Meshes.Makers;

    /// <summary>
    /// Segment order matters: each segment is treated as joined to the next one, and the last to
    /// the first.
    /// </summary>
    internal class SectorCurve : List<SectorSegment>
    {

        /// <summary>
        /// Set only by ComputeTriangles; triangle2 is only ever set together with triangle1, which
        /// CountTriangles relies on.
        /// </summary>
        private MeshMakerTriangle triangle1;
        private MeshMakerTriangle triangle2;
        /// <summary>
        /// Cache for IsCanBeClosed; null means the answer has not been computed yet.
        /// </summary>
        private bool? canBeClosed;

        public SectorCurve()
        {
            triangle1 = triangle2 = null;
            canBeClosed = null;
        }

        public SectorCurve(int inCapacity)
        : base(inCapacity)
        {
            triangle1 = triangle2 = null;
        }
        
        public SectorCurve(SectorSegment inSectorSegment)
        : base(1)
        {
            triangle1 = triangle2 = null;
            Add(inSectorSegment);
        }

        /// <summary>
        /// Wraps each point in its own segment, one segment per list entry; CreateAdjacentCurve
        /// returns its traced points through this constructor.
        /// </summary>
        public SectorCurve(List<SectorSegmentPoint> inSectorSegmentPoints)
        : base((inSectorSegmentPoints.Count))
        {
            triangle1 = triangle2 = null;
            for(int i = 0; i < inSectorSegmentPoints.Count; i++)
            {
                Add(new SectorSegment(inSectorSegmentPoints[i]));
            }
        }

        public SectorCurve(List<SectorSegment> inSectorSectorSegments)
        : base(inSectorSectorSegments)
        {
            triangle1 = triangle2 = null;
        } 
        
        /// <summary>
        /// True only for a single segment that is itself a point; an empty curve is not a point.
        /// </summary>
        public bool IsPoint
        {
            get
            {
                return (Count == 1 && this[0].IsPoint);
            }
        }

        /// <summary>
        /// A single segment counts when its end index is next to or equal to its start on the loop,
        /// including the wrap from the last index to 0. On a 10-point loop, Start 9 End 0 or Start
        /// 4 End 5 qualify, and Start 4 End 6 does not. Two point segments also count.
        /// </summary>
        public bool IsSegment(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            if(Count == 1)
            {
                SectorSegment segment = this[0];
                MeshMakerPointList curve = segment.GetCurve(inOuterLoops, inInnerLoops);
                if (segment.StartId == curve.Count-1 && segment.EndId == 0) { return true; }
                return (Math.Abs(segment.StartId - segment.EndId) <= 1);
            }
            return (Count == 2 && (this[0].IsPoint && this[1].IsPoint));
        }

        public bool IsCanBeClosed(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            // Once computed, the answer is returned on later calls without looking at the segments
            // again.
            if (canBeClosed.HasValue) { return canBeClosed.Value; }
            // A bare segment encloses nothing, so it is marked unclosable before any intersection
            // test.
            if (IsSegment(inOuterLoops, inInnerLoops))
            {
                canBeClosed = false;
                return false;
            }
            for (int i = 0; i < Count; i++)
            {
                // j wraps to 0 so the pair (last, first) is tested too; any local intersection
                // between neighbours makes the curve unclosable.
                int j = i + 1 == Count ? 0 : i + 1;
                SectorSegment segment1 = this[i];
                SectorSegment segment2 = this[j];
                if (segment1.IntersectLocally(segment2, inOuterLoops, inInnerLoops))
                {
                    canBeClosed = false;
                    return false;
                }
            }
            canBeClosed = true;
            return true;
        }

        /// <summary>
        /// Reads at most four points from ToPoints. Three points give one triangle when the curve
        /// can be closed and the points are not collinear. Four points give two triangles only when
        /// diagonals 1-3 and 2-4 cross. Fewer than three points give nothing.
        /// </summary>
        public void ComputeTriangles(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            int count = 0;
            MeshMakerPoint point1 = null;
            MeshMakerPoint point2 = null;
            MeshMakerPoint point3 = null;
            MeshMakerPoint point4 = null;
            foreach (MeshMakerPoint point in ToPoints(inOuterLoops, inInnerLoops))
            {
                switch (count)
                {
                    case 0: point1 = point; break;
                    case 1: point2 = point; break;
                    case 2: point3 = point; break;
                    case 3: point4 = point; break;
                    // A fifth point returns at once, so curves with more than four points get no
                    // triangles.
                    default: return;
                }
                count++;
            }
            if (count == 3)
            {
                if (!IsCanBeClosed(inOuterLoops, inInnerLoops)) { return; }
                if (AreAligned(point1, point2, point3)) { return; }
                triangle1 = new MeshMakerTriangle(point1, point2, point3);
            }
            else if (count == 4)
            {
                Point2D po1 = point1.Po2D;
                Point2D po2 = point2.Po2D;
                Point2D po3 = point3.Po2D;
                Point2D po4 = point4.Po2D;
                // If the diagonals do not cross, the quad is left without triangles.
                if (Point2D.Intersects(ref po1, ref po3, ref po2, ref po4))
                {
                    // If diagonal 1-3 meets any side under Point2D.Intersects, the quad is split
                    // along diagonal 2-4; otherwise it is split along 1-3.
                    if (Point2D.Intersects(ref po1, ref po3, ref po1, ref po2) ||
                        Point2D.Intersects(ref po1, ref po3, ref po2, ref po3) ||
                        Point2D.Intersects(ref po1, ref po3, ref po3, ref po4) ||
                        Point2D.Intersects(ref po1, ref po3, ref po4, ref po1))
                    {
                        triangle1 = new MeshMakerTriangle(point1, point2, point4);
                        triangle2 = new MeshMakerTriangle(point4, point3, point2);
                    }
                    else
                    {
                        triangle1 = new MeshMakerTriangle(point1, point2, point3);
                        triangle2 = new MeshMakerTriangle(point1, point3, point4);
                    }
                }
            }
        }

        /// <summary>
        /// Checks triangle2 first, which relies on triangle2 never being set without triangle1.
        /// </summary>
        public int CountTriangles()
        {
            if (triangle2 != null) { return 2; }
            if (triangle1 != null) { return 1; }
            return 0;
        }

        public IEnumerable<MeshMakerTriangle> GetTriangles()
        {
            if (triangle1 != null)
            {
                yield return triangle1;
            }
            if (triangle2 != null)
            {
                yield return triangle2;
            }
        }

        /// <summary>
        /// Sizes the list for two points per non-point segment and one per point segment. A point
        /// is dropped only when it matches the point just added by loop side, loop id and index.
        /// For example, segments ending and starting at index 5 of the same loop contribute 5 once.
        /// Repeats that are not consecutive are kept.
        /// </summary>
        public List<SectorSegmentPoint> GetPoints()
        {
            int size = 0;
            for (int i = 0; i < Count; i++)
            {
                size += (this[i].IsPoint ? 1 : 2);
            }
            List<SectorSegmentPoint> points = new List<SectorSegmentPoint>(size);
            SectorSegmentPoint backPoint = null;
            for (int i = 0; i < Count; i++)
            {
                foreach (SectorSegmentPoint point in this[i].GetPoints())
                {
                    if (backPoint == null || backPoint.IsOuter != point.IsOuter || backPoint.LoopId != point.LoopId || backPoint.Id != point.Id)
                    {   // avoid duplication.
                        backPoint = point;
                        points.Add(point);
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Inserts the segments of inSectorCurve at inIndix onward in their order, after growing
        /// Capacity once beforehand.
        /// </summary>
        public void Insert(int inIndix, SectorCurve inSectorCurve)
        {
            Capacity += inSectorCurve.Count;
            for (int i = 0; i < inSectorCurve.Count; i++)
            {
                Insert(inIndix + i, inSectorCurve[i]);
            }
        }

        /// <summary>
        /// Appends the segments of inSectorCurve in order, after growing Capacity once beforehand.
        /// </summary>
        public void Add(SectorCurve inSectorCurve)
        {
            Capacity += inSectorCurve.Count;
            for (int i = 0; i < inSectorCurve.Count; i++)
            {
                Add(inSectorCurve[i]);
            }
        }

        /// <summary>
        /// Walks each segment from StartId to EndId, wrapping from the loop's last index to 0; on a
        /// 10-point loop, Start 8 End 1 yields 8, 9, 0, 1. The inner loop ends only when idPoint
        /// equals EndId.
        /// </summary>
        private IEnumerable<MeshMakerPoint> ToPoints(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            // The previous segment's end and the first segment's start, with -1 meaning none yet;
            // they are used to skip the shared junction point and the closing point.
            bool lastSegmentIsOuter = true;
            int lastSegmentLoopId = -1;
            int lastSegmentPointId = -1;
            int startId = -1;
            int startLoopId = -1;
            bool startIsOuter = false;
            MeshMakerPoint previousPointAdded = null;
            for (int i = 0; i < Count; i++)
            {
                SectorSegment segment = this[i];
                bool doNotAddFirstPoint = false;
                // The segment starts where the previous one ended on the same loop, so its first
                // point was already yielded. A point segment there adds nothing and is skipped
                // without updating the tracking state.
                if (lastSegmentPointId != -1 &&
                    segment.StartId == lastSegmentPointId &&
                    segment.LoopId == lastSegmentLoopId &&
                    segment.IsOuter == lastSegmentIsOuter)
                {
                    if (segment.IsPoint) { continue; }
                    doNotAddFirstPoint = true;
                }
                MeshMakerPointList curve = segment.GetCurve(inOuterLoops, inInnerLoops);
                // StartId + 1 can equal curve.Count; the index check below then yields nothing,
                // and the increment wraps the index to 0.
                int idPoint = doNotAddFirstPoint ? segment.StartId + 1 : segment.StartId;
                // On the last segment, an end point equal to the first segment's start is left
                // out, so the closed walk does not repeat its first point.
                bool doNotAddEndPoint = startId != -1 &&
                    i == Count - 1 &&
                    segment.EndId == startId &&
                    segment.LoopId == startLoopId &&
                    segment.IsOuter == startIsOuter;
                while (true)
                {
                    if (idPoint < curve.Count)
                    {
                        if (!doNotAddEndPoint || idPoint != segment.EndId)
                        {   // duplication is avoided.
                            MeshMakerPoint point = curve[idPoint];
                            // Also drops a point whose 2D position lies within 1e-07 of the
                            // previously yielded point, even when its index differs.
                            if (previousPointAdded == null || !previousPointAdded.Po2D.CoincidesWith(point.Po2D, 1e-07))
                            {   // Avoid duplication.
                                previousPointAdded = point;
                                yield return point;
                            }
                        }
                    }
                    if (idPoint == segment.EndId) { break; }
                    idPoint++;
                    if (idPoint >= curve.Count) { idPoint = 0; }
                }
                lastSegmentIsOuter = segment.IsOuter;
                lastSegmentLoopId = segment.LoopId;
                lastSegmentPointId = segment.EndId;
                // Recorded only once, from the first segment that reaches this point.
                if (startId == -1)
                {
                    startId = segment.StartId;
                    startLoopId = segment.LoopId;
                    startIsOuter = segment.IsOuter;
                }
            }
        }

        /// <summary>
        /// Count * 2 is only a capacity estimate. ToPoints leaves out the closing point, so closure
        /// is carried by IsPeriodic rather than by a repeated point.
        /// </summary>
        public PolylineCurve2D ToPolyline(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            int count = Count * 2;
            PolylineCurve2D polylinePeriodic = new PolylineCurve2D(count);
            foreach (MeshMakerPoint point in ToPoints(inOuterLoops, inInnerLoops))
            {
                polylinePeriodic.Add(point.Po2D);
            }
            polylinePeriodic.IsPeriodic = true;
            return polylinePeriodic;
        }
        
        /// <summary>
        /// Builds a TriangleNet polygon with one contour, boundary marker 1, from the same point
        /// walk that ToPolyline uses.
        /// </summary>
        public Polygon ToPolygon(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            int count = Count * 2;
            Polygon polygon = new Polygon(count);
            List<Vertex> vertices = new List<Vertex>(count);
            foreach (MeshMakerPoint point in ToPoints(inOuterLoops, inInnerLoops))
            {
                vertices.Add(new Vertex(point.Po2D.X, point.Po2D.Y));
            }
            Contour contour = new Contour(vertices, 1);
            polygon.Add(contour);
            return polygon;
        }

        /// <summary>
        /// Returns the index of the first segment whose IsAdjacent accepts inSectorSegment, with
        /// outStart as that call set it. If none matches, it returns -1 and outStart keeps the last
        /// call's value, or false for an empty curve.
        /// </summary>
        public int SearchAdjacent(SectorSegment inSectorSegment, out bool outStart)
        {
            outStart = false;
            for (int i = 0; i < Count; ++i)
            {
                SectorSegment segment = this[i];
                if (segment.IsAdjacent(inSectorSegment, out outStart))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Traces a closed curve between this curve and inNextSectorCurve, or returns null. It
        /// starts at the shared point found by SectorSegmentPoint.SearchAdjacent and follows the
        /// neighbour's points until one is adjacent to this curve. It then follows this curve's
        /// points back to the start. The result is rejected below three points, before or after
        /// collinear removal, or when it is the same cycle as this curve.
        /// </summary>
        public SectorCurve CreateAdjacentCurve(SectorCurve inNextSectorCurve, List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            bool thisCanBeClosed = IsCanBeClosed(inOuterLoops, inInnerLoops);
            bool nextCanBeClosed = inNextSectorCurve.IsCanBeClosed(inOuterLoops, inInnerLoops);
            bool thisSegment = IsSegment(inOuterLoops, inInnerLoops);
            bool nextSegment = inNextSectorCurve.IsSegment(inOuterLoops, inInnerLoops);
            bool thisSegmentOrCanBeClosed = thisSegment || thisCanBeClosed;
            bool nextSegmentOrCanBeClosed = nextSegment || nextCanBeClosed;
            List<SectorSegmentPoint> thisSectorSegmentPoints = GetPoints();
            List<SectorSegmentPoint> nextSectorSegmentPoints = inNextSectorCurve.GetPoints();
            int idIntersection1;
            int idIntersection2;
            bool trigo = false;
            bool selfIntersectionStart1;
            // idIntersection1 indexes thisSectorSegmentPoints and idIntersection2 indexes
            // nextSectorSegmentPoints, both at the shared start.
            bool found = SectorSegmentPoint.SearchAdjacent(thisSectorSegmentPoints, nextSectorSegmentPoints, inOuterLoops, inInnerLoops, out idIntersection1, out idIntersection2, out selfIntersectionStart1);
            if (!found) { return null; }
            SectorSegmentPoint startPoint = thisSectorSegmentPoints[idIntersection1];
            SectorSegmentPoint endPoint = nextSectorSegmentPoints[idIntersection2];
            List<SectorSegmentPoint> nextCurve = new List<SectorSegmentPoint>(10);
            nextCurve.Add(startPoint);
            // Reset so that -1 after the walk means no return point to this curve was found.
            idIntersection1 = -1;
            // The walk direction on the neighbour depends on whether it is a segment or closable
            // and on the orientation of its shared point.
            CircularEnumerator<SectorSegmentPoint> enumerator = new CircularEnumerator<SectorSegmentPoint>(nextSectorSegmentPoints, idIntersection2, nextSegmentOrCanBeClosed && endPoint.Orientation == SectorSplitting.Orientation.Trigo);
            SectorSegmentPoint backEnumeratorPoint = nextCurve[nextCurve.Count - 1];
            foreach (SectorSegmentPoint point in enumerator)
            {
                if (point.Id != backEnumeratorPoint.Id ||
                    point.IsOuter != backEnumeratorPoint.IsOuter ||
                    point.LoopId != backEnumeratorPoint.LoopId)
                {   // avoid duplication.
                    nextCurve.Add(point);
                    backEnumeratorPoint = point;
                    if (enumerator.CurrentIndex != idIntersection2)
                    {   // Check only between 2 distinct points. Can't be the start or end points (we are at the starting point, going in a sense depending on enumerator constructor and stop at the final point). 
                        idIntersection1 = point.SearchAdjacent(thisSectorSegmentPoints, inOuterLoops, inInnerLoops, out trigo);
                        if (idIntersection1 != -1) { break; }
                    }
                }
            }
            // The second condition rejects the case where both selfIntersectionStart1 and trigo
            // are true.
            if (idIntersection1 == -1 || (selfIntersectionStart1 && selfIntersectionStart1 == trigo)) { return null; }
            SectorSegmentPoint currentPoint = thisSectorSegmentPoints[idIntersection1];
            // This curve is walked from the return point in a direction set by that point's
            // AntiTrigo orientation. The walk stops before startPoint, so the start is not added
            // twice.
            enumerator = new CircularEnumerator<SectorSegmentPoint>(thisSectorSegmentPoints, idIntersection1, currentPoint.Orientation == SectorSplitting.Orientation.AntiTrigo);
            backEnumeratorPoint = nextCurve[nextCurve.Count - 1];
            foreach (SectorSegmentPoint point in enumerator)
            {
                if (point.Id != backEnumeratorPoint.Id ||
                    point.IsOuter != backEnumeratorPoint.IsOuter ||
                    point.LoopId != backEnumeratorPoint.LoopId)
                {   // avoid duplication.
                    if (startPoint.Id == point.Id && startPoint.IsOuter == point.IsOuter && startPoint.LoopId == point.LoopId) { break; }
                    nextCurve.Add(point);
                    backEnumeratorPoint = point;
                }
            }
            if (nextCurve.Count < 3) { return null; }
            RemoveAlignedPoints(nextCurve, inOuterLoops, inInnerLoops);
            if (nextCurve.Count < 3) { return null; }
            // A traced curve equal to this curve's own cycle adds nothing new.
            if (AreSame(nextCurve, thisSectorSegmentPoints)) { return null; }
            return new SectorCurve(nextCurve);
        }

        /// <summary>
        /// Walks backwards with a sliding triple and removes the middle point of each collinear
        /// triple. Example: A(0,0), B(1,0), C(2,0), D(1,1). The triple C, B, A is collinear, so B
        /// is removed. The wrap triple C, A, D is not collinear, which leaves A, C, D.
        /// </summary>
        private static void RemoveAlignedPoints(List<SectorSegmentPoint> inCurve, List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            SectorSegmentPoint point1 = null;
            SectorSegmentPoint point2 = null;
            SectorSegmentPoint point3 = null;
            // i = -1 reads the current last element again, so the triple (index 1, index 0, last)
            // is also tested.
            for (int i = inCurve.Count - 1; i >= -1; i--)
            {   // will continue up to first element.
                SectorSegmentPoint point4 = inCurve[i == -1 ? inCurve.Count - 1 : i];
                if (point2 != null && point1 != null && point4 != null && AreAligned(point2, point1, point4, inOuterLoops, inInnerLoops))
                {
                    // Removes the middle point; point2 stays as the anchor, so a longer collinear
                    // run collapses to its ends.
                    inCurve.RemoveAt(i + 1);
                    point1 = point4;
                    continue;
                }
                point3 = point2;
                point2 = point1;
                point1 = point4;
            }
        }

        private static bool AreAligned(SectorSegmentPoint inP1, SectorSegmentPoint inP2, SectorSegmentPoint inP3, List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            MeshMakerPoint p1 = inP1.GetPoint(inOuterLoops, inInnerLoops);
            MeshMakerPoint p2 = inP2.GetPoint(inOuterLoops, inInnerLoops);
            MeshMakerPoint p3 = inP3.GetPoint(inOuterLoops, inInnerLoops);
            return AreAligned(p1, p2, p3);
        }

        /// <summary>
        /// Collinear when the vectors from inP1 to inP2 and from inP1 to inP3 are parallel under
        /// Vector2D.IsParallelTo.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool AreAligned(MeshMakerPoint inP1, MeshMakerPoint inP2, MeshMakerPoint inP3)
        {
            Vector2D v1 = new Vector2D(inP1.Po2D, inP2.Po2D);
            Vector2D v2 = new Vector2D(inP1.Po2D, inP3.Po2D);
            return v1.IsParallelTo(v2, false);
        }
        
        /// <summary>
        /// Compares the lists as cycles, matching points by loop side, loop id and index. They must
        /// have equal length. inCurve2 is started at the element matching inCurve1[0], and both
        /// enumerators then step in the same default direction. Two null lists count as the same.
        /// </summary>
        private static bool AreSame(List<SectorSegmentPoint> inCurve1, List<SectorSegmentPoint> inCurve2)
        {
            if(inCurve1 == null && inCurve2 == null) { return true; }
            if (inCurve1 == null || inCurve2 == null) { return false;}
            if(inCurve1.Count != inCurve2.Count) { return false; }
            int id = -1;
            SectorSegmentPoint pointToCompare = inCurve1[0];
            for (int i = 0; i < inCurve2.Count; i++)
            {
                SectorSegmentPoint point = inCurve2[i];
                if (pointToCompare.IsOuter == point.IsOuter &&
                    pointToCompare.LoopId == point.LoopId &&
                    pointToCompare.Id == point.Id)
                {
                    id = i;
                    break;
                }
            }
            if (id == -1) { return false;}
            CircularEnumerator<SectorSegmentPoint> e1 = new CircularEnumerator<SectorSegmentPoint>(inCurve1);
            CircularEnumerator<SectorSegmentPoint> e2 = new CircularEnumerator<SectorSegmentPoint>(inCurve2, id);
            foreach (SectorSegmentPoint point in e1)
            {
                e2.MoveNext();
                SectorSegmentPoint point2 = e2.Current;
                if (point.IsOuter != point2.IsOuter ||
                    point.LoopId != point2.LoopId ||
                    point.Id != point2.Id)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
