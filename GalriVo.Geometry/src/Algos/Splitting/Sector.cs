/*
 * Holds one sector's pieces of the outer and inner boundary loops and turns them into closed
 * curves for meshing. Segments are collected through AddSegment, AddPointTo and AddPointFrom and
 * can be joined by CleanCurves. CreateMainCurves then sorts them by the V of their start point and
 * groups them into SectorCurve objects, handing each finished group to Flush. CreateAdjacentCurves
 * pairs these curves with the next sector's curves into AdjacentCurves. ComputeTriangles,
 * CountTriangles, GetTriangles and the ToPolylineList/ToPolygonList exports walk Curves first and
 * AdjacentCurves second. Segments store only indices, so every method that reads points needs the
 * same outer and inner loop lists the segments were built against.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using GalriVo.Base;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;

#pragma warning disable RCS1231, IDE0007, IDE0010, IDE1006

namespace GalriVo.Geometry.Algos.Splitting
{
    /// <summary>
    /// A sector spans U from Id*Delta to (Id+1)*Delta of its SectorSplitting, which is how Flush
    /// computes the sector's bounds and middle.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Segments={Segments.Count} Curves={Curves.Count}")]
    internal class Sector
    {
        /// <summary>
        /// Sector index; Flush multiplies it by the splitting's Delta to get the U bounds, e.g. Id
        /// 2 with Delta 0.5 spans 1.0 to 1.5.
        /// </summary>
        public readonly int Id;
        /// <summary>
        /// Each entry is an index range into one outer or inner loop; CreateMainCurves reorders
        /// this list by V and Flush may move segment ends in place.
        /// </summary>
        public readonly List<SectorSegment> Segments;
        /// <summary>
        /// Filled by CreateMainCurves with one curve per flushed group, or per segment that is
        /// taken alone.
        /// </summary>
        public readonly List<SectorCurve> Curves;
        /// <summary>
        /// Stays null until CreateAdjacentCurves gets a first non-null result, so every reader
        /// checks it for null.
        /// </summary>
        public List<SectorCurve> AdjacentCurves;
        public List<Point2D[]> Triangles;
        public List<SectorCurve> OuterLoops;

        /// <summary>
        /// inSize only sets the starting capacity of Segments; the list starts empty.
        /// </summary>
        public Sector(int inId, int inSize)
        {
            Id = inId;
            Segments = new List<SectorSegment>(inSize);
            Curves = new List<SectorCurve>(10);
            AdjacentCurves = null;
            Triangles = null;
            OuterLoops = null;
        }

        /// <summary>
        /// Returns at the first outer segment; an empty sector gives false.
        /// </summary>
        public bool HaveOuters()
        {
            for (var i = 0; i < Segments.Count; i++)
            {
                if (Segments[i].IsOuter) return true;
            }
            return false;
        }

        public int OutersCount()
        {
            var result = 0;
            for (var i = 0; i < Segments.Count; i++)
            {
                if (Segments[i].IsOuter) result++;
            }
            return result;
        }

        public bool HaveInners()
        {
            for (var i = 0; i < Segments.Count; i++)
            {
                if (!Segments[i].IsOuter) return true;
            }
            return false;
        }


        /// <summary>
        /// A segment whose IsOuter is false counts as inner, so InnersCount plus OutersCount always
        /// equals Segments.Count.
        /// </summary>
        public int InnersCount()
        {
            var result = 0;
            for (var i = 0; i < Segments.Count; i++)
            {
                if (!Segments[i].IsOuter) result++;
            }
            return result;
        }

        /// <summary>
        /// Main and adjacent curves together; the export methods use this total both as their empty
        /// test and as the result's starting capacity.
        /// </summary>
        public int CurvesCount()
        {
            var result = Curves.Count;
            if (AdjacentCurves != null) result += AdjacentCurves.Count;
            return result;
        }



        /// <summary>
        /// Converts each main curve and then each adjacent curve to a polyline over the given
        /// loops. Returns null only when there are no curves at all; if the filters drop every
        /// curve the result is an empty list. inFilterCanNotBeClosed skips curves that
        /// IsCanBeClosed rejects, and inFilterTriangles skips curves that already hold triangles.
        /// </summary>
        public List<PolylineCurve2D> ToPolylineList(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops, bool inFilterCanNotBeClosed, bool inFilterTriangles)
        {
            var count = CurvesCount();
            if (count == 0) return null;
            var result = new List<PolylineCurve2D>(count);
            for (var i = 0; i < Curves.Count; i++)
            {
                var item = Curves[i];
                if (inFilterCanNotBeClosed && (!item.IsCanBeClosed(inOuterLoops, inInnerLoops))) continue;
                if (inFilterTriangles && item.CountTriangles() > 0) continue;
                result.Add(item.ToPolyline(inOuterLoops, inInnerLoops));
            }
            if (AdjacentCurves != null)
            {
                for (var i = 0; i < AdjacentCurves.Count; i++)
                {
                    var item = AdjacentCurves[i];
                    if (inFilterCanNotBeClosed && (!item.IsCanBeClosed(inOuterLoops, inInnerLoops))) continue;
                    if (inFilterTriangles && item.CountTriangles() > 0) continue;
                    result.Add(item.ToPolyline(inOuterLoops, inInnerLoops));
                }
            }
            return result;
        }

        /// <summary>
        /// Same walk and filters as ToPolylineList, producing polygons; with inFilterCanNotBeClosed
        /// set it also drops any polygon that comes out with fewer than 3 points, since it encloses
        /// no area.
        /// </summary>
        public List<Polygon> ToPolygonList(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops, bool inFilterCanNotBeClosed, bool inFilterTriangles)
        {
            var count = CurvesCount();
            if (count == 0) return null;
            var result = new List<Polygon>(count);
            for (var i = 0; i < Curves.Count; i++)
            {
                var item = Curves[i];
                if (inFilterCanNotBeClosed && (!item.IsCanBeClosed(inOuterLoops, inInnerLoops))) continue;
                if (inFilterTriangles && item.CountTriangles() > 0) continue;
                var polygon = item.ToPolygon(inOuterLoops, inInnerLoops);
                if (inFilterCanNotBeClosed && polygon.Points.Count < 3) continue;
                result.Add(polygon);
            }
            if (AdjacentCurves != null)
            {
                for (var i = 0; i < AdjacentCurves.Count; i++)
                {
                    var item = AdjacentCurves[i];
                    if (inFilterCanNotBeClosed && (!item.IsCanBeClosed(inOuterLoops, inInnerLoops))) continue;
                    if (inFilterTriangles && item.CountTriangles() > 0) continue;
                    var polygon = item.ToPolygon(inOuterLoops, inInnerLoops);
                    if (inFilterCanNotBeClosed && polygon.Points.Count < 3) continue;
                    result.Add(polygon);
                }
            }
            return result;
        }


        /// <summary>
        /// Adds the edge inId1 to inId2 of one loop, preferring to extend a segment of that loop
        /// that already ends at inId1. For example, segment 3..5 given edge 5..6 becomes 3..6 and
        /// takes the new end orientation and ToSectorId; a new segment is created only when nothing
        /// was extended.
        /// </summary>
        public void AddSegment(int inLoopId, bool inOuter, int inId1, int inId2, int inFromSectorId, int inToSectorId, SectorSplitting.Orientation inOrientation)
        {
            var create = true;
            // Walks backward so RemoveAt does not shift the indices still to be visited.
            for (var i = Segments.Count - 1; i >= 0; i--)
            {
                var segment = Segments[i];
                if ((segment.IsOuter != inOuter) || (segment.LoopId != inLoopId)) continue;
                // A one-point segment lying on either end of the new edge is covered by the edge,
                // so it is removed.
                if ((segment.StartId == segment.EndId) && ((segment.StartId == inId1) || (segment.StartId == inId2)))
                {
                    Segments.RemoveAt(i);
                    continue;
                }
                if (segment.EndId != inId1) continue;
                // Extending here would leave StartId equal to EndId, e.g. segment 6..5 given edge
                // 5..6, so that segment is left alone.
                if (segment.StartId == inId2) continue;
                segment.EndId = inId2;
                segment.OrientationEnd = inOrientation;
                segment.ToSectorId = inToSectorId;
                // The loop keeps going, so every matching segment of the loop is extended, not
                // only the first.
                create = false;
            }
            if (create) Segments.Add(new SectorSegment(inOuter, inLoopId, inId1, inId2, inOrientation, inOrientation, inFromSectorId, inToSectorId));
        }

        /// <summary>
        /// Records that loop point inId1 leaves this sector toward inToSectorId. The first segment
        /// of that loop, in list order, that ends just before it (EndId + 1 == inId1) grows by one
        /// point; one already ending on it only gets its end orientation and target updated.
        /// Otherwise a one-point segment is added with both sector ids set to inToSectorId.
        /// </summary>
        public void AddPointTo(int inLoopId, bool inOuter, int inId1, SectorSplitting.Orientation inOrientation, int inToSectorId)
        {
            for (var i = 0; i < Segments.Count; i++)
            {
                var segment = Segments[i];
                if ((segment.IsOuter != inOuter) || (segment.LoopId != inLoopId)) continue;
                if (segment.EndId + 1 == inId1)
                {
                    segment.EndId = inId1;
                    segment.OrientationEnd = inOrientation;
                    segment.ToSectorId = inToSectorId;
                    return;
                }
                if (segment.EndId == inId1)
                {
                    segment.OrientationEnd = inOrientation;
                    segment.ToSectorId = inToSectorId;
                    return;
                }
            }
            Segments.Add(new SectorSegment(inOuter, inLoopId, inId1, inId1, inOrientation, inOrientation, inToSectorId, inToSectorId));
        }



        /// <summary>
        /// Records that loop point inId1 enters this sector from inFromSectorId: the first segment
        /// of that loop starting on it gets the new start orientation and source, otherwise a
        /// one-point segment is added whose two sector ids are both inFromSectorId.
        /// </summary>
        public void AddPointFrom(int inLoopId, bool inOuter, int inId1, SectorSplitting.Orientation inOrientation, int inFromSectorId)
        {
            for (var i = 0; i < Segments.Count; i++)
            {
                var segment = Segments[i];
                if ((segment.IsOuter != inOuter) || (segment.LoopId != inLoopId) || (segment.StartId != inId1)) continue;
                segment.OrientationStart = inOrientation;
                segment.FromSectorId = inFromSectorId;
                return;
            }
            Segments.Add(new SectorSegment(inOuter, inLoopId, inId1, inId1, inOrientation, inOrientation, inFromSectorId, inFromSectorId));
        }

        /// <summary>
        /// Orders segments by the V of their start point; List.Sort is not stable, so segments
        /// whose V values match within tolerance may end up in any relative order.
        /// </summary>
        public void SortSegments(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            Segments.Sort(new SectorSegmentComparer(inOuterLoops, inInnerLoops));
        }

        private class SectorSegmentComparer : IComparer<SectorSegment>
        {
            private List<MeshMakerPointList> outerLoops;
            private List<MeshMakerPointList> innerLoops;

            public SectorSegmentComparer(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
            {
                outerLoops = inOuterLoops;
                innerLoops = inInnerLoops;
            }

            /// <summary>
            /// LoopId and StartId must be valid indices into the chosen loop list and loop. Values
            /// equal within SectorSplitting.EqualsWithTol compare as 0; otherwise the smaller V
            /// sorts first.
            /// </summary>
            public int Compare(SectorSegment x, SectorSegment y)
            {
                var xList = x.IsOuter ? outerLoops[x.LoopId] : innerLoops[x.LoopId];
                var yList = y.IsOuter ? outerLoops[y.LoopId] : innerLoops[y.LoopId];
                var xValue = xList[x.StartId].V;
                var yValue = yList[y.StartId].V;
                if (SectorSplitting.EqualsWithTol(xValue, yValue)) return 0;
                if (xValue < yValue) return -1;
                return 1;
            }
        }

        /// <summary>
        /// Joins segments of the same loop that chain end to start. With main 3..5 and other 5..8,
        /// main becomes 3..8 and takes the other's end orientation and ToSectorId; with other 1..3
        /// it becomes 1..5 and takes its start data. The joined-in segment is removed. No join is
        /// made when the other segment would also meet main's opposite end, so two pieces that
        /// together close a loop stay separate.
        /// </summary>
        public void CleanCurves(SectorSplitting inSectorSplitting)
        {
            for (var i = Segments.Count - 1; i >= 0; i--)
            {
                var mainSegment = Segments[i];
                for (var j = i - 1; j >= 0; j--)
                {
                    var otherSegment = Segments[j];
                    if ((mainSegment.IsOuter != otherSegment.IsOuter) || (mainSegment.LoopId != otherSegment.LoopId)) continue;  // Different outer or different loopid => skip
                    if ((mainSegment.EndId == otherSegment.StartId) && (mainSegment.StartId != otherSegment.EndId))
                    {
                        mainSegment.EndId = otherSegment.EndId;
                        mainSegment.OrientationEnd = otherSegment.OrientationEnd;
                        mainSegment.ToSectorId = otherSegment.ToSectorId;
                        Segments.RemoveAt(j);
                        continue;
                    }
                    if ((mainSegment.StartId == otherSegment.EndId) && (mainSegment.EndId != otherSegment.StartId))
                    {
                        mainSegment.StartId = otherSegment.StartId;
                        mainSegment.OrientationStart = otherSegment.OrientationStart;
                        mainSegment.FromSectorId = otherSegment.FromSectorId;
                        Segments.RemoveAt(j);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Each segment is classified by GetExtremities. TA or AT means the loop crosses the
        /// sector; TT or AA means it enters and turns back on the same side. A crossing segment
        /// becomes a curve by itself if it is at the first or last sorted position, or if it is
        /// outer while no group is open. Other segments are collected in lastFinishList, placed at
        /// its front or back by MustInsertBefore, and Flush turns the group into a curve when the
        /// outer/inner pattern calls for it.
        /// </summary>
        public void CreateMainCurves(SectorSplitting inSectorSplitting)
        {
            // Create sector bounds
            if (Segments.Count == 0) return;
            // Sorting first makes index order follow V, which the first/last tests and the
            // one-segment lookahead below rely on.
            SortSegments(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops);

            // These counts drive special layouts: one inner with two outers, or three outers, keep
            // segments accumulating in a single group until the final Flush.
            var outersCount = OutersCount();
            var innersCount = InnersCount();

            var lastFinishList = new List<SectorSegment>(6);
            var checkAutoIntersection = false;
            // Seeding from the last sorted segment makes the first segment's "previous" wrap
            // around to the end of the order.
            var lastSegment = Segments[Segments.Count - 1];
            var lastExtremities = lastSegment.GetExtremities();
            var lastOuter = lastSegment.IsOuter;
            var lastInner = !lastOuter;
            var lastAddBefore = false;
            var otherCurveInsert = false;
            var otherLoopInsert = false;

            for (var i = 0; i < Segments.Count; i++)
            {
                var segment = Segments[i];
                var isOuter = segment.IsOuter;
                var isInner = !isOuter;
                var extremities = segment.GetExtremities();

                // Static segment: take the previous extremities
                if (extremities == SectorSegment.Extremities.S)
                {
                    // A segment with both ends Static has no direction of its own and is handled
                    // as if it had the previous segment's extremities.
                    extremities = lastExtremities;
                }

                // Simple
                if ((extremities == SectorSegment.Extremities.TA) || (extremities == SectorSegment.Extremities.AT))
                {
                    // Special case for unclosed loop
                    var find = false;
                    // With exactly two segments of more than two points each, find is set when
                    // both have the same extremities, or when they lie on different loops with one
                    // crossing and the other turning back. A set find keeps the segment out of the
                    // alone-at-an-end case below.
                    if ((Segments.Count == 2) && (segment.GetPointsNumber(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops) > 2))
                    {
                        var otherSegment = (i == 0) ? Segments[1] : Segments[0];
                        var otherExtremities = otherSegment.GetExtremities();
                        if ((otherExtremities == extremities) && (otherSegment.GetPointsNumber(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops) > 2))
                        {
                            find = true;
                        }
                        else
                        {
                            find = ((otherSegment.IsOuter != segment.IsOuter) || (otherSegment.LoopId != segment.LoopId)) &&
                                ((((extremities == SectorSegment.Extremities.AT) || (extremities == SectorSegment.Extremities.TA)) && ((otherExtremities == SectorSegment.Extremities.TT) || (otherExtremities == SectorSegment.Extremities.AA))) ||
                                ((((extremities == SectorSegment.Extremities.TT) || (extremities == SectorSegment.Extremities.AA))) && ((otherExtremities == SectorSegment.Extremities.AT) || (otherExtremities == SectorSegment.Extremities.TA))));
                            // Every two-segment case that reaches this branch asks the next Flush
                            // to check its group for self-intersection.
                            checkAutoIntersection = true;
                        }
                    }

                    // Circuit
                    if ((!find) && ((i == 0) || (i + 1 == Segments.Count)))
                    {
                        Curves.Add(new SectorCurve(segment));
                    }
                    // Cut before outer in begining circuit closed loop
                    else if (isOuter && (lastFinishList.Count == 0))
                    {
                        Curves.Add(new SectorCurve(segment));
                    }
                    // Cut before inner in begining circuit closed loop
                    else if (lastFinishList.Count == 0)
                    {
                        lastFinishList.Add(segment);
                    }
                    // Classic
                    else
                    {
                        // addBefore is forced true when the previous step's lookahead flagged this
                        // segment and the previous one went to the front, e.g. an outer TA put at
                        // the front followed by an outer AA of the same loop.
                        var addBefore = (i > 0) && MustInsertBefore(lastExtremities, extremities);
                        if ((otherCurveInsert || otherLoopInsert) && lastAddBefore)
                        {
                            addBefore = true;
                            if (otherCurveInsert) checkAutoIntersection = true;
                        }

                        if (addBefore) lastFinishList.Insert(0, segment);
                        else lastFinishList.Add(segment);

                        // In these layouts the group is not flushed here; it keeps growing and the
                        // flag makes Flush check it for self-intersection.
                        if (((innersCount == 1) && (outersCount == 2)) ||
                            ((outersCount == 3) || (isInner && segment.IsPoint))) // Special case closed loop: cut around point in circuit
                        {
                            checkAutoIntersection = true;
                        }
                        else
                        {
                            // Looks one segment ahead: otherLoopInsert marks two inners in a row
                            // with the same extremities, and otherCurveInsert marks an outer TA
                            // put at the front followed by an outer AA of the same loop; either
                            // one holds the group open for that next segment.
                            var nextSegment = ((i + 1) < Segments.Count) ? Segments[i + 1] : null;
                            otherLoopInsert = false;
                            otherCurveInsert = false;
                            if (nextSegment != null)
                            {
                                var nextExtremities = nextSegment.GetExtremities();
                                var nextOuter = nextSegment.IsOuter;
                                var nextInner = !nextOuter;
                                otherLoopInsert = isInner && nextInner && extremities == nextExtremities;
                                lastAddBefore = addBefore;
                                otherCurveInsert = isOuter && nextOuter && segment.LoopId == nextSegment.LoopId && extremities == SectorSegment.Extremities.TA && nextExtremities == SectorSegment.Extremities.AA && addBefore;
                            }
                            // Flushes after outer follows outer, after outer follows inner, and
                            // after inner follows outer unless otherLoopInsert is set; an inner
                            // after an inner stays in the same group.
                            if ((!otherCurveInsert) && (isOuter && lastOuter || (isInner && lastOuter && !otherLoopInsert) || (isOuter && lastInner)))
                            {
                                Flush(lastFinishList, ref checkAutoIntersection, inSectorSplitting);
                            }
                        }
                    }
                }
                // Empty segment direction
                else if ((extremities == SectorSegment.Extremities.TT) || (extremities == SectorSegment.Extremities.AA))
                {
                    // Cut before inner in begining circuit closed loop
                    if (lastFinishList.Count == 0)
                    {
                        // A turning segment opens a new group when none is open, whether it is
                        // outer or inner.
                        lastFinishList.Add(segment);
                    }
                    // Inner in begining circuit 
                    else
                    {
                        var addBefore = (i > 0) && MustInsertBefore(lastExtremities, extremities);
                        if ((otherCurveInsert || otherLoopInsert) && lastAddBefore)
                        {
                            addBefore = true;
                            if (otherCurveInsert) checkAutoIntersection = true;
                        }

                        if (addBefore) lastFinishList.Insert(0, segment);
                        else lastFinishList.Add(segment);

                        // Because lastInner is always the negation of lastOuter, the four-way test
                        // below always holds, so a turning segment is flushed at once except in
                        // the one-inner-two-outers and three-outers layouts.
                        if ((innersCount != 1) || (outersCount != 2))
                        {
                            if (outersCount != 3)
                            {
                                if ((isOuter && lastOuter) || (isInner && lastOuter) || (isOuter && lastInner) || (isInner && lastInner))
                                {
                                    Flush(lastFinishList, ref checkAutoIntersection, inSectorSplitting);
                                }
                            }
                        }
                    }
                }

                // The resolved extremities are remembered, not the raw S, so a run of Static
                // segments all inherit the last real direction.
                lastExtremities = extremities;
                lastOuter = isOuter;
                lastInner = !isOuter;
            }

            // Whatever group is still open after the loop becomes the last curve.
            Flush(lastFinishList, ref checkAutoIntersection, inSectorSplitting);

            for (var i = 0; i < Curves.Count; i++)
            {
                Curves[i].IsCanBeClosed(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops);
            }
        }

        /// <summary>
        /// Turns the collected group into one SectorCurve, appends it to Curves and clears the list
        /// so the caller can reuse it for the next group; an empty list only resets the flag.
        /// ioCheckAutoIntersection is false on every return, so each group starts unchecked.
        /// </summary>
        private void Flush(List<SectorSegment> inSegmentsList, ref bool ioCheckAutoIntersection, SectorSplitting inSectorSplitting)
        {
            if (inSegmentsList.Count == 0)
            {
                ioCheckAutoIntersection = false;
                return;
            }

            var sectorCurve = new SectorCurve(inSegmentsList);
            // The polyline is built once before any change, so every gap below is tested against
            // that first outline. For each pair of consecutive segments, wrapping from the last to
            // the first, the straight gap from one segment's end to the next one's start is tested
            // against it.
            if (ioCheckAutoIntersection)
            {
                var polyline = sectorCurve.ToPolyline(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops);
                for (var i = 0; i < inSegmentsList.Count; i++)
                {
                    var nextIndex = ((i + 1) == inSegmentsList.Count) ? 0 : i + 1;
                    var segment1 = inSegmentsList[i];
                    var segment2 = inSegmentsList[nextIndex];
                    var point1 = segment1.GetEndPoint(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops);
                    var point2 = segment2.GetStartPoint(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops);
                    if (Intersect(polyline, point1, point2))
                    {
                        // middleU is the U of the sector's centre, e.g. Id 2 with Delta 0.5 gives
                        // 1.0 + 0.25 = 1.25. The gap end nearer that centre is the one moved by
                        // one loop point: segment1's end when point1 is nearer, otherwise
                        // segment2's start.
                        var middleU = (Id) * inSectorSplitting.Delta + (inSectorSplitting.Delta / 2);
                        if (Math.Abs(point1.U - middleU) < Math.Abs(point2.U - middleU))
                        {
                            // toStart is fixed false here, so only EndId of segment1 changes, and
                            // the far end point2 steers the direction.
                            var toStart = false;
                            var point = point2;
                            var changeSegment = segment1;

                            // True when the far gap end lies nearer the right bound (Id+1)*Delta
                            // than the left bound Id*Delta; e.g. with bounds 1.0 and 1.5, U 1.4
                            // counts as closer to the right.
                            var closerToRight = (Math.Abs(((Id + 1) * inSectorSplitting.Delta) - point.U)) < (Math.Abs((Id) * inSectorSplitting.Delta - point.U));

                            var outerPointList = changeSegment.GetCurve(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops);
                            int idOuterPoint = (toStart) ? changeSegment.StartId : changeSegment.EndId;
                            // Heading right, the end moves to the next index, wrapping past the
                            // last point to 0, when that raises U; otherwise it moves to the
                            // previous index, wrapping below 0 to the last point.
                            if (closerToRight)
                            {
                                int nexIdOuterPoint = ((idOuterPoint + 1) == outerPointList.Count) ? 0 : idOuterPoint + 1;
                                if (outerPointList[nexIdOuterPoint].U > outerPointList[idOuterPoint].U)
                                {
                                    idOuterPoint = nexIdOuterPoint;
                                }
                                else
                                {
                                    int lastIdOuterPoint = ((idOuterPoint - 1) == -1) ? outerPointList.Count - 1 : idOuterPoint - 1;
                                    idOuterPoint = lastIdOuterPoint;
                                }
                            }
                            else
                            {
                                // Heading left, the end moves to the previous index when that
                                // lowers U, otherwise to the next index, with the same wrapping.
                                int lastIdOuterPoint = ((idOuterPoint - 1) == -1) ? outerPointList.Count - 1 : idOuterPoint - 1;
                                if (outerPointList[lastIdOuterPoint].U < outerPointList[idOuterPoint].U)
                                {
                                    idOuterPoint = lastIdOuterPoint;
                                }
                                else
                                {
                                    int nexIdOuterPoint = ((idOuterPoint + 1) == outerPointList.Count) ? 0 : idOuterPoint + 1;
                                    idOuterPoint = nexIdOuterPoint;
                                }
                            }
                            if (toStart)
                            {
                                changeSegment.StartId = idOuterPoint;
                            }
                            else
                            {
                                changeSegment.EndId = idOuterPoint;
                            }
                        }
                        else
                        {
                            // Mirror of the branch above: segment2's StartId moves, steered by
                            // point1's U.
                            var toStart = true;
                            var point = point1;
                            var changeSegment = segment2;

                            var closerToRight = (Math.Abs(((Id + 1) * inSectorSplitting.Delta) - point.U)) < (Math.Abs((Id) * inSectorSplitting.Delta - point.U));

                            var outerPointList = changeSegment.GetCurve(inSectorSplitting.OuterLoops, inSectorSplitting.InnerLoops);
                            int idOuterPoint = (toStart) ? changeSegment.StartId : changeSegment.EndId;
                            if (closerToRight)
                            {
                                int nexIdOuterPoint = ((idOuterPoint + 1) == outerPointList.Count) ? 0 : idOuterPoint + 1;
                                if (outerPointList[nexIdOuterPoint].U > outerPointList[idOuterPoint].U)
                                {
                                    idOuterPoint = nexIdOuterPoint;
                                }
                                else
                                {
                                    int lastIdOuterPoint = ((idOuterPoint - 1) == -1) ? outerPointList.Count - 1 : idOuterPoint - 1;
                                    idOuterPoint = lastIdOuterPoint;
                                }
                            }
                            else
                            {
                                int lastIdOuterPoint = ((idOuterPoint - 1) == -1) ? outerPointList.Count - 1 : idOuterPoint - 1;
                                if (outerPointList[lastIdOuterPoint].U < outerPointList[idOuterPoint].U)
                                {
                                    idOuterPoint = lastIdOuterPoint;
                                }
                                else
                                {
                                    int nexIdOuterPoint = ((idOuterPoint + 1) == outerPointList.Count) ? 0 : idOuterPoint + 1;
                                    idOuterPoint = nexIdOuterPoint;
                                }
                            }
                            if (toStart)
                            {
                                changeSegment.StartId = idOuterPoint;
                            }
                            else
                            {
                                changeSegment.EndId = idOuterPoint;
                            }
                        }
                    }
                }
            }
            Curves.Add(sectorCurve);
            inSegmentsList.Clear();
            ioCheckAutoIntersection = false;
        }

        /// <summary>
        /// Tests the gap between two loop points against every edge of the polyline taken as
        /// closed, including the edge from its last point back to its first, and returns at the
        /// first hit.
        /// </summary>
        private static bool Intersect(PolylineCurve2D inPolyline, MeshMakerPoint inPoint1, MeshMakerPoint inPoint2)
        {
            var point1 = inPoint1.Po2D;
            var point2 = inPoint2.Po2D;

            for (var i = 0; i < inPolyline.Count; i++)
            {
                var nextIndex = ((i + 1) == inPolyline.Count) ? 0 : i + 1;
                var point3 = inPolyline[i];
                var point4 = inPolyline[nextIndex];
                if (Point2D.Intersects(ref point1, ref point2, ref point3, ref point4))
                {
                    return true;
                }
            }
            return false;
        }





        /// <summary>
        /// Tries every pair of one curve here and one curve of inNextSector, each once, both lists
        /// walked from the end. Every non-null result of CreateAdjacentCurve is appended, so one
        /// curve can yield several adjacent curves.
        /// </summary>
        public void CreateAdjacentCurves(Sector inNextSector, List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            for (var i = Curves.Count - 1; i >= 0; i--)
            {
                var curve = Curves[i];
                for (var j = inNextSector.Curves.Count - 1; j >= 0; j--)
                {
                    var otherCurve = inNextSector.Curves[j];
                    var adjacentCurve = curve.CreateAdjacentCurve(otherCurve, inOuterLoops, inInnerLoops);
                    if (adjacentCurve != null)
                    {
                        // The list is created on the first hit only, so a sector with no such
                        // result keeps AdjacentCurves null.
                        if (AdjacentCurves == null) AdjacentCurves = new List<SectorCurve>(10) { adjacentCurve };
                        else AdjacentCurves.Add(adjacentCurve);
                    }
                }
            }
        }

        /// <summary>
        /// Triangulates main curves and then adjacent curves, using the loop lists the segments
        /// index into.
        /// </summary>
        public void ComputeTriangles(List<MeshMakerPointList> inOuterLoops, List<MeshMakerPointList> inInnerLoops)
        {
            for (var i = 0; i < Curves.Count; i++)
            {
                Curves[i].ComputeTriangles(inOuterLoops, inInnerLoops);
            }
            if (AdjacentCurves != null)
            {
                for (var i = 0; i < AdjacentCurves.Count; i++)
                {
                    AdjacentCurves[i].ComputeTriangles(inOuterLoops, inInnerLoops);
                }
            }
        }

        /// <summary>
        /// Sums per-curve counts over both lists in the same order in which GetTriangles yields
        /// them.
        /// </summary>
        public int CountTriangles()
        {
            var result = 0;
            for (var i = 0; i < Curves.Count; i++)
            {
                result += Curves[i].CountTriangles();
            }
            if (AdjacentCurves != null)
            {
                for (var i = 0; i < AdjacentCurves.Count; i++)
                {
                    result += AdjacentCurves[i].CountTriangles();
                }
            }
            return result;
        }

        /// <summary>
        /// Iterator: nothing runs until it is enumerated, and the curve lists are read at that
        /// time, main curves first.
        /// </summary>
        public IEnumerable<MeshMakerTriangle> GetTriangles()
        {
            for (var j = 0; j < Curves.Count; j++)
            {
                foreach (var item in Curves[j].GetTriangles()) yield return item;
            }
            if (AdjacentCurves != null)
            {
                for (var j = 0; j < AdjacentCurves.Count; j++)
                {
                    foreach (var item in AdjacentCurves[j].GetTriangles()) yield return item;
                }
            }
        }


        /// <summary>
        /// Decides from the previous segment's extremities whether a segment goes to the front of
        /// the open group. After AT or TT, a TA or TT goes to the front; after any other value, an
        /// AT or AA does. For example, previous AT and current TA give true, so the segment is
        /// inserted at index 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool MustInsertBefore(SectorSegment.Extremities inPreviousExtremities, SectorSegment.Extremities inExtremities)
        {
            if ((inPreviousExtremities == SectorSegment.Extremities.AT) || (inPreviousExtremities == SectorSegment.Extremities.TT))
            {
                return (inExtremities == SectorSegment.Extremities.TA) || (inExtremities == SectorSegment.Extremities.TT);
            }
            return (inExtremities == SectorSegment.Extremities.AT) || (inExtremities == SectorSegment.Extremities.AA);
        }
    }
}
