/*
 * Triangulates 2D polygons by ear clipping, first joining any hole loops into the outer loop with
 * bridge edges, and splits loops into vertical strips of width inDelta along U (the X of Po2D).
 * Triangulate_EC and Triangulate link the vertices into a circular Previous/Next ring and score
 * each one with UpdateVertex. They then repeatedly clip the active ear with the largest Angle into
 * a PartitionModel facet. When holes are given, RemoveHoles runs first and edits the outer loop in
 * place. DecomposeU sends every loop edge through ToSectors into Sector objects, splits each
 * sector's ids into Cut runs, stitches cuts into new closed loops, and afterwards splices some
 * deferred loops into neighbouring ones through Intersection records.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Comparers;
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Surfaces;
using GalriVo.Base.Extensions;
using System.Runtime.CompilerServices;
using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos
{
    public static class Partition
    {
        #region Methods

        /// <summary>
        /// Absolute, not relative, tolerance of 1e-09, so for coordinates in the millions this is
        /// effectively exact equality; every point-coincidence test in the class goes through here.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static bool EqualsWithTol(double x, double y)
        {
            // Absolute difference computed by hand; a < 1e-09 is then strict, so a difference of
            // exactly 1e-09 counts as different.
            double a = x < y ? y - x : x - y;
            return a < 1e-09;
        }

        /// <summary>
        /// Builds the corner from the ring neighbours of v and hands it to Point2D.InCone with p as
        /// the tested point; v.Previous and v.Next must already be linked.
        /// </summary>
        internal static bool InCone(ref PartitionVertex v, Point2D p)
        {
            Point2D a = v.Previous.Point.Po2D;
            Point2D b = v.Point.Po2D;
            Point2D c = v.Next.Point.Po2D;

            return Point2D.InCone(a, b, c, p);
        }

        /// <summary>
        /// Sets only IsConvex, as the negation of Point2D.IsReflex on the same three ring points;
        /// unlike UpdateVertex it leaves IsEar and Angle as they were.
        /// </summary>
        internal static void UpdateVertexReflexity(ref PartitionVertex v)
        {
            PartitionVertex previous = v.Previous;
            PartitionVertex next = v.Next;

            v.IsConvex = !Point2D.IsReflex(previous.Point.Po2D, v.Point.Po2D, next.Point.Po2D);
        }

        /// <summary>
        /// Recomputes IsConvex, Angle and IsEar for one vertex from its current ring neighbours, so
        /// it must be called again whenever a neighbour is unlinked. inVertices is the full list
        /// used for the emptiness test, not just the active ring.
        /// </summary>
        internal static void UpdateVertex(PartitionVertex inVertex, IList<PartitionVertex> inVertices)
        {
            Point2D v0 = inVertex.Previous.Point.Po2D;
            Point2D v1 = inVertex.Next.Point.Po2D;
            Point2D v = inVertex.Point.Po2D;

            // v0 is the previous point and v1 the next; the argument order matters because
            // convexity depends on winding.
            inVertex.IsConvex = Point2D.IsConvex(v0, v, v1);

            // Both edge vectors point away from v and are made unit length so that their dot
            // product below is purely the cosine of the corner angle.
            Point2D c0 = v0 - v;
            Point2D.Normalize(ref c0);

            Point2D c1 = v1 - v;
            Point2D.Normalize(ref c1);

            // Cosine of the corner angle: v=(0,0), v0=(1,0), v1=(0,1) gives 0 for a right angle;
            // 60 degrees gives 0.5, and a nearly straight corner approaches -1. A larger Angle
            // therefore means a sharper corner, and the clipping loops prefer it.
            inVertex.Angle = (c0.X * c1.X) + (c0.Y * c1.Y);

            // Only convex corners can be ears; the vertex starts as an ear and is demoted on the
            // first point found inside its triangle.
            if (inVertex.IsConvex)
            {
                inVertex.IsEar = true;

                // Scans every vertex in the list, whether or not it is still active, so the cost
                // is linear in the whole polygon for each update.
                for (int i = 0; i < inVertices.Count; i++)
                {
                    // Check triange is empty
                    Point2D v2 = inVertices[i].Point.Po2D;
                    // Points coinciding with one of the triangle's three corners are skipped. This
                    // also skips the duplicated bridge vertices that RemoveHoles inserts at the
                    // same coordinates, which would otherwise block every ear touching a bridge.
                    if (EqualsWithTol(v2.X, v.X) && EqualsWithTol(v2.Y, v.Y))
                    {
                        continue;
                    }

                    if (EqualsWithTol(v2.X, v0.X) && EqualsWithTol(v2.Y, v0.Y))
                    {
                        continue;
                    }

                    if (EqualsWithTol(v2.X, v1.X) && EqualsWithTol(v2.Y, v1.Y))
                    {
                        continue;
                    }

                    // Any other point that Point2D.IsInside reports inside triangle (v0, v, v1)
                    // makes the corner a non-ear; one hit is enough, so the scan stops.
                    if (Point2D.IsInside(v0, v, v1, v2))
                    {
                        inVertex.IsEar = false;
                        break;
                    }
                }
            }
            else
            {
                // Reflex corners are never ears, whatever lies inside them.
                inVertex.IsEar = false;
            }
        }

        /// <summary>
        /// Merges the holes into inOuterLoop by bridging each hole's rightmost vertex to a visible
        /// outer vertex at or to the right of it, giving one loop that runs around each hole.
        /// inOuterLoop itself is modified and returned as outPolyline; on a false return it may
        /// already hold the bridges of holes processed earlier.
        /// </summary>
        public static bool RemoveHoles(PolylineCurve2D inOuterLoop, List<PolylineCurve2D> inInnerLoops,
                out PolylineCurve2D outPolyline)
        {
            // Only the IsHole flag is checked, not the actual winding of the points.
            if (inOuterLoop.IsHole)
            {
                throw new InvalidOperationException("Outer loop must be not a hole");
            }

            // Without holes the outer loop is returned as the same object, untouched.
            if (inInnerLoops == null || inInnerLoops.Count == 0)
            {
                outPolyline = inOuterLoop;
                return true;
            }

            outPolyline = null;

            // Get Inner Polylines order by maxX descending
            List<Tuple<PolylineCurve2D, int, double, double>> innerPolylines =
                    new List<Tuple<PolylineCurve2D, int, double, double>>(inInnerLoops.Count);

            // Each hole adds its Count vertices plus 2: the hole's bridge vertex appears twice and
            // the outer bridge vertex is duplicated once. Example: outer of 10 and one hole of 4
            // gives capacity 16.
            int capacity = inOuterLoop.Count;
            for (int i = 0; i < inInnerLoops.Count; i++)
            {
                PolylineCurve2D innerLoop = inInnerLoops[i];
                if (!innerLoop.IsHole)
                {
                    throw new InvalidOperationException("Inner loop must be a hole");
                }
                capacity = capacity + innerLoop.Count + 2;

                // Tuple layout: Item1 is the hole, Item2 the index of its rightmost vertex, Item3
                // that vertex's X and Item4 its Y (stored in minY). Because the test is strict,
                // the first of several vertices sharing the largest X is kept.
                double maxX = Double.MinValue;
                double minY = 0;
                int index = 0;
                for (int j = 0; j < innerLoop.Count; j++)
                {
                    double x = innerLoop[j].X;

                    if (x > maxX)
                    {
                        index = j;
                        maxX = x;
                        minY = innerLoop[j].Y;
                    }
                }
                innerPolylines.Add(new Tuple<PolylineCurve2D, int, double, double>(
                        innerLoop, index, maxX, minY));
            }

            // Holes are processed from rightmost to leftmost, ties by ascending Y. Later holes
            // search an outer loop that already contains earlier holes, so they can bridge to
            // those holes' vertices.
            innerPolylines.Sort(ComparisonPolyDescendingXAscendingY);
            // Growing the list once avoids repeated reallocation during the many single-item
            // inserts below.
            if (inOuterLoop.PointList.Capacity < capacity)
            {
                inOuterLoop.PointList.Capacity = capacity;
            }

            // index2 and bestInterX hold the best bridge target found so far for the current hole;
            // pointFound, not these values, tells whether one exists.
            int index2 = 0; // Position in outerpolyline
            Point2D bestInterX = Point2D.P0;

            // start lets the searches skip the block of the outer loop before the previously
            // inserted hole. It is only reused when two consecutive holes have rightmost vertices
            // at the same Y, and is reset to 0 otherwise.
            int start = 0;

            for (int i = 0; i < innerPolylines.Count; i++)
            {
                Tuple<PolylineCurve2D, int, double, double> tuplePolyXY = innerPolylines[i];

                PolylineCurve2D cuttedPoly = tuplePolyXY.Item1;
                int cuttedPolyVertexId = tuplePolyXY.Item2;
                Point2D cuttedPointXY = cuttedPoly[cuttedPolyVertexId];

                double cuttedPointX = cuttedPointXY.X;
                double cuttedPointY = cuttedPointXY.Y;

                // Compares this hole's rightmost Y with the previous hole's Item4, using the 1e-09
                // tolerance.
                bool newInLine = i > 0 && EqualsWithTol(cuttedPointY, innerPolylines[i - 1].Item4);
                bool pointFound = false;
                start = newInLine ? start : 0;

                for (int j = start; j < inOuterLoop.Count; j++)
                {
                    Point2D outerXY = inOuterLoop[j];

                    double outerX = outerXY.X;
                    double outerY = outerXY.Y;

                    // Do not check if outer point X is small than X cutted point x
                    if (outerX < cuttedPointX)
                    {
                        continue;
                    }

                    // Neighbours wrap around, so for j = 0 the previous point is the last one in
                    // the loop.
                    Point2D outerPrevXY = inOuterLoop[(j + inOuterLoop.Count - 1) % inOuterLoop.Count];
                    Point2D outerNextXY = inOuterLoop[(j + 1) % inOuterLoop.Count];

                    // The outer vertex is a candidate only if the hole point falls inside the
                    // corner formed at outerXY, so the bridge leaves that corner toward the
                    // interior side.
                    if (Point2D.InCone(outerPrevXY, outerXY, outerNextXY, cuttedPointXY))
                    {
                        // Of two visible candidates, the one whose unit direction from the hole
                        // point has the larger X wins, that is, the one closer to a ray pointing
                        // straight right. Example: hole point (0,0), best so far (1,1) with b.X
                        // about 0.707, candidate (2,0) with p.X = 1, so the candidate is tested.
                        // On equal X the later candidate replaces the earlier.
                        if (pointFound)
                        {
                            Point2D p = outerXY - cuttedPointXY;
                            Point2D b = bestInterX - cuttedPointXY;
                            Point2D.Normalize(ref p);
                            Point2D.Normalize(ref b);

                            if (b.X > p.X)
                            {
                                continue;
                            }
                        }

                        // Visibility test: the bridge segment from the hole point to outerXY must
                        // not cross any outer edge (k, k+1), including the closing edge from the
                        // last vertex back to the first.
                        bool noIntersection = true;
                        start = newInLine ? start : 0;

                        for (int k = start; k < inOuterLoop.Count; k++)
                        {
                            Point2D vertexOuterXY = inOuterLoop[k];
                            Point2D vertexOuterNextXY = inOuterLoop[(k + 1) % inOuterLoop.Count];

                            double vertexNextX = vertexOuterNextXY.X;
                            double vertexNextY = vertexOuterNextXY.Y;

                            // These four tests reject edges whose bounding box cannot overlap the
                            // bridge's bounding box, before the exact intersection test.
                            if (Math.Max(cuttedPointX, outerX) < Math.Min(vertexOuterXY.X, vertexNextX))
                            {
                                continue;
                            }

                            if (Math.Max(vertexOuterXY.X, vertexNextX) < Math.Min(cuttedPointX, outerX))
                            {
                                continue;
                            }

                            if (Math.Max(cuttedPointY, outerY) <
                                Math.Min(vertexOuterXY.Y, vertexNextY))
                            {
                                continue;
                            }

                            if (Math.Max(vertexOuterXY.Y, vertexNextY) < Math.Min(cuttedPointY, outerY))
                            {
                                continue;
                            }

                            // Edges touching either end of the bridge within tolerance are
                            // skipped, since meeting at those shared points is not a crossing.
                            // This covers the two edges adjacent to outer vertex j.
                            if (EqualsWithTol(cuttedPointX, vertexOuterXY.X) && EqualsWithTol(cuttedPointY, vertexOuterXY.Y))
                            {
                                continue;
                            }

                            if (EqualsWithTol(cuttedPointX, vertexNextX) && EqualsWithTol(cuttedPointY, vertexNextY))
                            {
                                continue;
                            }

                            if (EqualsWithTol(outerX, vertexOuterXY.X) && EqualsWithTol(outerY, vertexOuterXY.Y))
                            {
                                continue;
                            }

                            if (EqualsWithTol(outerX, vertexNextX) && EqualsWithTol(outerY, vertexNextY))
                            {
                                continue;
                            }

                            // Any remaining edge that Point2D.Intersects reports as crossing the
                            // bridge disqualifies this candidate.
                            if (Point2D.Intersects(ref cuttedPointXY, ref outerXY, ref vertexOuterXY, ref vertexOuterNextXY))
                            {
                                noIntersection = false;
                                break;
                            }
                        }

                        if (noIntersection)
                        {
                            pointFound = true;
                            bestInterX = outerXY;
                            index2 = j;
                        }
                    }
                }

                // A hole with no visible outer vertex to its right aborts the whole merge with
                // false.
                if (!pointFound)
                {
                    return false;
                }

                // Duplicates the outer bridge vertex; index2 then points at the second copy, and
                // every hole vertex is inserted just before it. Because each insert happens at the
                // same position, the first loop leaves H0..Hid and the second prepends Hid..Hn-1.
                // Example with a 4-vertex hole and id 2: O, H2, H3, H0, H1, H2, O.
                inOuterLoop.Insert(index2, inOuterLoop[index2]);
                index2++;

                for (int j = cuttedPolyVertexId; j >= 0; j--)
                {
                    inOuterLoop.Insert(index2, cuttedPoly[j]);
                }

                for (int j = cuttedPoly.Count - 1; j >= cuttedPolyVertexId; j--)
                {
                    inOuterLoop.Insert(index2, cuttedPoly[j]);
                }

                // The hole block holds Count + 1 entries starting at index2, so start lands on the
                // second copy of the outer bridge vertex. Example: dup at 5, index2 = 6, hole of 4
                // fills 6..10, start = 11.
                start = index2 + cuttedPoly.Count + 1;
            }

            outPolyline = inOuterLoop;
            return true;
        }

        /// <summary>
        /// Arguments to the first Compare are swapped so X sorts descending; equal X (per
        /// DoubleComparer.Length) falls back to ascending Y.
        /// </summary>
        private static int ComparisonPolyDescendingXAscendingY(Tuple<PolylineCurve2D, int, double, double> i,
                Tuple<PolylineCurve2D, int, double, double> j)
        {
            int cmpX = DoubleComparer.Length.Compare(j.Item3, i.Item3);

            if (cmpX != 0)
            {
                return cmpX;
            }

            return DoubleComparer.Length.Compare(i.Item4, j.Item4);
        }

        /// <summary>
        /// Same bridging algorithm as the PolylineCurve2D overload, applied to PartitionVertexes.
        /// Points are read through Point.Po2D, and the hole's PartitionVertex entries themselves
        /// are inserted into the outer list.
        /// </summary>
        public static bool RemoveHoles(PartitionVertexes inOuterLoop, List<PartitionVertexes> inInnerLoops,
                out PartitionVertexes outPolyline)
        {
            // Uses the IsInnerLoop flag in place of IsHole; no geometric orientation check is
            // made.
            if (inOuterLoop.IsInnerLoop)
            {
                throw new InvalidOperationException("Outer loop must be not a hole");
            }

            if (inInnerLoops == null || inInnerLoops.Count == 0)
            {
                outPolyline = inOuterLoop;
                return true;
            }

            outPolyline = null;

            // Get Inner Polylines order by maxX descending
            List<Tuple<PartitionVertexes, int, double, double>> innerPolylines =
                    new List<Tuple<PartitionVertexes, int, double, double>>(inInnerLoops.Count);

            int capacity = inOuterLoop.Count;
            for (int i = 0; i < inInnerLoops.Count; i++)
            {
                PartitionVertexes innerLoop = inInnerLoops[i];
                if (!innerLoop.IsInnerLoop)
                {
                    throw new InvalidOperationException("Inner loop must be a hole");
                }
                // Same capacity rule: hole Count plus 2 entries per hole.
                capacity = capacity + innerLoop.Count + 2;

                double maxX = Double.MinValue;
                double minY = 0;
                int index = 0;
                for (int j = 0; j < innerLoop.Count; j++)
                {
                    double x = innerLoop[j].Point.Po2D.X;

                    if (x > maxX)
                    {
                        index = j;
                        maxX = x;
                        minY = innerLoop[j].Point.Po2D.Y;
                    }
                }
                innerPolylines.Add(new Tuple<PartitionVertexes, int, double, double>(
                        innerLoop, index, maxX, minY));
            }

            innerPolylines.Sort(ComparisonDescendingXAscendingY);
            // The list behind the PartitionVertexes is grown once, before the inserts, to avoid
            // repeated reallocation.
            if (inOuterLoop.VertexList.Capacity < capacity)
            {
                inOuterLoop.VertexList.Capacity = capacity;
            }

            int index2 = 0; // Position in outerpolyline
            Point2D bestInterX = Point2D.P0;

            int start = 0;

            for (int i = 0; i < innerPolylines.Count; i++)
            {
                Tuple<PartitionVertexes, int, double, double> tuplePolyXY = innerPolylines[i];

                PartitionVertexes cuttedPoly = tuplePolyXY.Item1;
                int cuttedPolyVertexId = tuplePolyXY.Item2;
                Point2D cuttedPointXY = cuttedPoly[cuttedPolyVertexId].Point.Po2D;

                double cuttedPointX = cuttedPointXY.X;
                double cuttedPointY = cuttedPointXY.Y;

                // Rightmost Y compared with the previous hole's Item4, as in the other overload,
                // to decide whether start is reused.
                bool newInLine = i > 0 && EqualsWithTol(cuttedPointY, innerPolylines[i - 1].Item4);
                bool pointFound = false;
                start = newInLine ? start : 0;

                for (int j = start; j < inOuterLoop.Count; j++)
                {
                    Point2D outerXY = inOuterLoop[j].Point.Po2D;

                    double outerX = outerXY.X;
                    double outerY = outerXY.Y;

                    // Do not check if outer point X is small than X cutted point x
                    if (outerX < cuttedPointX)
                    {
                        continue;
                    }

                    Point2D outerPrevXY = inOuterLoop[(j + inOuterLoop.Count - 1) % inOuterLoop.Count].Point.Po2D;
                    Point2D outerNextXY = inOuterLoop[(j + 1) % inOuterLoop.Count].Point.Po2D;

                    // The hole point must lie inside the corner at the candidate outer vertex.
                    if (Point2D.InCone(outerPrevXY, outerXY, outerNextXY, cuttedPointXY))
                    {
                        if (pointFound)
                        {
                            Point2D p = outerXY - cuttedPointXY;
                            Point2D b = bestInterX - cuttedPointXY;
                            Point2D.Normalize(ref p);
                            Point2D.Normalize(ref b);

                            if (b.X > p.X)
                            {
                                continue;
                            }
                        }

                        bool noIntersection = true;
                        start = newInLine ? start : 0;

                        for (int k = start; k < inOuterLoop.Count; k++)
                        {
                            Point2D vertexOuterXY = inOuterLoop[k].Point.Po2D;
                            Point2D vertexOuterNextXY = inOuterLoop[(k + 1) % inOuterLoop.Count].Point.Po2D;

                            double vertexNextX = vertexOuterNextXY.X;
                            double vertexNextY = vertexOuterNextXY.Y;

                            if (Math.Max(cuttedPointX, outerX) < Math.Min(vertexOuterXY.X, vertexNextX))
                            {
                                continue;
                            }

                            if (Math.Max(vertexOuterXY.X, vertexNextX) < Math.Min(cuttedPointX, outerX))
                            {
                                continue;
                            }

                            if (Math.Max(cuttedPointY, outerY) <
                                Math.Min(vertexOuterXY.Y, vertexNextY))
                            {
                                continue;
                            }

                            if (Math.Max(vertexOuterXY.Y, vertexNextY) < Math.Min(cuttedPointY, outerY))
                            {
                                continue;
                            }

                            if (EqualsWithTol(cuttedPointX, vertexOuterXY.X) && EqualsWithTol(cuttedPointY, vertexOuterXY.Y))
                            {
                                continue;
                            }

                            if (EqualsWithTol(cuttedPointX, vertexNextX) && EqualsWithTol(cuttedPointY, vertexNextY))
                            {
                                continue;
                            }

                            if (EqualsWithTol(outerX, vertexOuterXY.X) && EqualsWithTol(outerY, vertexOuterXY.Y))
                            {
                                continue;
                            }

                            if (EqualsWithTol(outerX, vertexNextX) && EqualsWithTol(outerY, vertexNextY))
                            {
                                continue;
                            }

                            // A crossing with any outer edge not sharing an endpoint rejects this
                            // candidate.
                            if (Point2D.Intersects(ref cuttedPointXY, ref outerXY, ref vertexOuterXY, ref vertexOuterNextXY))
                            {
                                noIntersection = false;
                                break;
                            }
                        }

                        if (noIntersection)
                        {
                            pointFound = true;
                            bestInterX = outerXY;
                            index2 = j;
                        }
                    }
                }

                // No visible target for this hole: false is returned with earlier holes already
                // merged into inOuterLoop.
                if (!pointFound)
                {
                    return false;
                }

                // Inserts the entry at index2 a second time, then splices the hole after the first
                // copy using the same ordering as the polyline overload.
                inOuterLoop.Insert(index2, inOuterLoop[index2]);
                index2++;

                for (int j = cuttedPolyVertexId; j >= 0; j--)
                {
                    inOuterLoop.Insert(index2, cuttedPoly[j]);
                }

                for (int j = cuttedPoly.Count - 1; j >= cuttedPolyVertexId; j--)
                {
                    inOuterLoop.Insert(index2, cuttedPoly[j]);
                }

                // Positions start on the second copy of the outer bridge vertex, just past the
                // hole block.
                start = index2 + cuttedPoly.Count + 1;
            }

            outPolyline = inOuterLoop;
            return true;
        }

        /// <summary>
        /// Same ordering as ComparisonPolyDescendingXAscendingY: X descending, then Y ascending.
        /// </summary>
        private static int ComparisonDescendingXAscendingY(Tuple<PartitionVertexes, int, double, double> i,
                Tuple<PartitionVertexes, int, double, double> j)
        {
            int cmpX = DoubleComparer.Length.Compare(j.Item3, i.Item3);

            if (cmpX != 0)
            {
                return cmpX;
            }

            return DoubleComparer.Length.Compare(i.Item4, j.Item4);
        }

        /// <summary>
        /// Uses clockwise facet orientation.
        /// </summary>
        public static bool Triangulate_EC(PolylineCurve2D inPolyline, out PartitionModel outPartitionModel)
        {
            return Triangulate_EC(inPolyline, FacetOrientation.CW, out outPartitionModel);
        }

        /// <summary>
        /// Ear clipping on a simple loop: n vertices give n - 2 facets. Fewer than 3 points returns
        /// false with a null model; exactly 3 produces one facet built from fresh vertices with ids
        /// 0 to 2.
        /// </summary>
        public static bool Triangulate_EC(PolylineCurve2D inPolyline, FacetOrientation inOrientation,
                out PartitionModel outPartitionModel)
        {
            outPartitionModel = null;
            if (inPolyline.Count < 3)
            {
                return false;
            }

            outPartitionModel = new PartitionModel();
            if (inPolyline.Count == 3)
            {
                outPartitionModel.AddFacet(
                        new PartitionVertex(0, inPolyline[0]),
                        new PartitionVertex(1, inPolyline[1]),
                        new PartitionVertex(2, inPolyline[2]),
                        inOrientation);
                return true;
            }

            // Each vertex's id equals its index in inPolyline, so facets refer back to polyline
            // positions.
            List<PartitionVertex> vertices = new List<PartitionVertex>(inPolyline.Count);
            for (int i = 0; i < inPolyline.Count; i++)
            {
                vertices.Add(new PartitionVertex(i, inPolyline[i]));
            }

            // Linking must be complete before any UpdateVertex call, since scoring reads both
            // neighbours.
            for (int i = 0; i < vertices.Count; i++)
            {
                PartitionVertex v = vertices[i];
                v.IsActive = true;
                v.Previous = i == 0 ? vertices[vertices.Count - 1] : vertices[i - 1];
                v.Next = i == vertices.Count - 1 ? vertices[0] : vertices[i + 1];
            }

            for (int i = 0; i < vertices.Count; i++)
            {
                UpdateVertex(vertices[i], vertices);
            }

            // n - 3 clips leave exactly three active vertices for the final facet. Example: a
            // square runs this body once, clips one ear, and the last loop emits the second
            // triangle.
            for (int i = 0; i < vertices.Count - 3; i++)
            {
                PartitionVertex vertexCandidate = null;
                bool haveCandidate = false;

                // Picks the active ear with the largest Angle, the sharpest corner; on ties the
                // first in list order is kept because the comparison is strict.
                for (int j = 0; j < vertices.Count; j++)
                {
                    PartitionVertex vertex = vertices[j];
                    if (vertex.IsActive && vertex.IsEar)
                    {
                        if (!haveCandidate)
                        {
                            haveCandidate = true;
                            vertexCandidate = vertex;
                        }
                        else
                        {
                            if (vertex.Angle > vertexCandidate.Angle)
                            {
                                vertexCandidate = vertex;
                            }
                        }
                    }
                }

                // No ear left: false is returned, but outPartitionModel still holds the facets
                // already clipped.
                if (!haveCandidate)
                {
                    return false;
                }

                outPartitionModel.AddFacet(
                        vertexCandidate.Previous,
                        vertexCandidate,
                        vertexCandidate.Next,
                        inOrientation);

                // Unlinking bridges the neighbours over the ear; the clipped vertex keeps its own
                // stale Previous and Next.
                vertexCandidate.IsActive = false;

                vertexCandidate.Previous.Next = vertexCandidate.Next;
                vertexCandidate.Next.Previous = vertexCandidate.Previous;

                // On the last clip only three vertices remain, so rescoring the neighbours would
                // be wasted work.
                if (i == vertices.Count - 4)
                {
                    break;
                }

                // Only the two neighbours have changed corners, so only they are rescored; either
                // can become or stop being an ear.
                UpdateVertex(vertexCandidate.Previous, vertices);
                UpdateVertex(vertexCandidate.Next, vertices);
            }

            // The first active vertex and its two ring neighbours form the final triangle; any of
            // the three would give the same facet rotated.
            for (int i = 0; i < vertices.Count; i++)
            {
                PartitionVertex vertex = vertices[i];
                if (vertex.IsActive)
                {
                    outPartitionModel.AddFacet(
                            vertex.Previous,
                            vertex,
                            vertex.Next,
                            inOrientation);
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Same ear clipping as Triangulate_EC, but directly on the caller's PartitionVertex
        /// objects, whose IsActive, Previous, Next, IsConvex, Angle and IsEar are overwritten. With
        /// exactly three vertices the facet is added without linking or scoring them.
        /// </summary>
        public static bool Triangulate(PartitionVertexes inVertexes, FacetOrientation inOrientation,
                out PartitionModel outPartitionModel)
        {
            outPartitionModel = null;
            if (inVertexes.Count < 3)
            {
                return false;
            }

            outPartitionModel = new PartitionModel();
            if (inVertexes.Count == 3)
            {
                outPartitionModel.AddFacet(inVertexes[0], inVertexes[1], inVertexes[2], inOrientation);
                return true;
            }

            for (int i = 0; i < inVertexes.Count; i++)
            {
                PartitionVertex v = inVertexes[i];
                v.IsActive = true;
                // Ring links follow list order, with the ends joined.
                v.Previous = i == 0 ? inVertexes[inVertexes.Count - 1] : inVertexes[i - 1];
                v.Next = i == inVertexes.Count - 1 ? inVertexes[0] : inVertexes[i + 1];
            }

            for (int i = 0; i < inVertexes.Count; i++)
            {
                UpdateVertex(inVertexes[i], inVertexes);
            }

            // Clips n - 3 ears; the last three active vertices form the closing facet below.
            for (int i = 0; i < inVertexes.Count - 3; i++)
            {
                PartitionVertex vertexCandidate = null;
                bool haveCandidate = false;

                for (int j = 0; j < inVertexes.Count; j++)
                {
                    PartitionVertex vertex = inVertexes[j];
                    if (vertex.IsActive && vertex.IsEar)
                    {
                        if (!haveCandidate)
                        {
                            haveCandidate = true;
                            vertexCandidate = vertex;
                        }
                        else
                        {
                            if (vertex.Angle > vertexCandidate.Angle)
                            {
                                vertexCandidate = vertex;
                            }
                        }
                    }
                }

                // No remaining ear: false is returned with the facets clipped so far left in
                // outPartitionModel.
                if (!haveCandidate)
                {
                    return false;
                }

                outPartitionModel.AddFacet(
                        vertexCandidate.Previous,
                        vertexCandidate,
                        vertexCandidate.Next,
                        inOrientation);

                vertexCandidate.IsActive = false;

                vertexCandidate.Previous.Next = vertexCandidate.Next;
                vertexCandidate.Next.Previous = vertexCandidate.Previous;

                // Skips rescoring once only three vertices remain active.
                if (i == inVertexes.Count - 4)
                {
                    break;
                }

                UpdateVertex(vertexCandidate.Previous, inVertexes);
                UpdateVertex(vertexCandidate.Next, inVertexes);
            }

            // Emits the final triangle from the first vertex still active.
            for (int i = 0; i < inVertexes.Count; i++)
            {
                PartitionVertex vertex = inVertexes[i];
                if (vertex.IsActive)
                {
                    outPartitionModel.AddFacet(
                            vertex.Previous,
                            vertex,
                            vertex.Next,
                            inOrientation);
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Clockwise facet orientation with holes.
        /// </summary>
        public static bool Triangulate_EC(PolylineCurve2D inOuterLoop, List<PolylineCurve2D> inInnerLoops,
                out PartitionModel outPartitionModel)
        {
            return Triangulate_EC(inOuterLoop, inInnerLoops, FacetOrientation.CW, out outPartitionModel);
        }

        /// <summary>
        /// Wraps each MeshMakerPointList in a PartitionVertexes and triangulates with
        /// counter-clockwise facets, unlike the PartitionVertexes overload below, which uses
        /// clockwise.
        /// </summary>
        public static bool Triangulate(MeshMakerPointList inOuterLoop, List<MeshMakerPointList> inInnerLoops,
                out PartitionModel outPartitionModel)
        {
            var partitionVertexes = new PartitionVertexes(inOuterLoop);
            List<PartitionVertexes> innerLoops = null;
            // A null hole list is passed through as null; the general overload then skips hole
            // removal.
            if (inInnerLoops != null)
            {
                innerLoops = new List<PartitionVertexes>(inInnerLoops.Count);
                for (int i = 0; i < inInnerLoops.Count; i++)
                {
                    innerLoops.Add(new PartitionVertexes(inInnerLoops[i]));
                }
            }

            return Triangulate(partitionVertexes, innerLoops, FacetOrientation.CCW, Surface.Topology.Unknown, Surface.Periodicities.None,
                    0, out outPartitionModel);
        }

        /// <summary>
        /// Clockwise facets, with Unknown topology, no periodicity and zero U tolerance.
        /// </summary>
        public static bool Triangulate(PartitionVertexes inOuterLoop, List<PartitionVertexes> inInnerLoops,
                out PartitionModel outPartitionModel)
        {
            return Triangulate(inOuterLoop, inInnerLoops, FacetOrientation.CW, Surface.Topology.Unknown, Surface.Periodicities.None,
                    0, out outPartitionModel);
        }

        /// <summary>
        /// Holes are merged first, which edits inOuterLoop, and the merged loop is then clipped; a
        /// failed merge returns false with a null model.
        /// </summary>
        public static bool Triangulate_EC(PolylineCurve2D inOuterLoop, List<PolylineCurve2D> inInnerLoops,
                FacetOrientation inOrientation, out PartitionModel outPartitionModel)
        {
            outPartitionModel = null;

            PolylineCurve2D polyline = inOuterLoop;
            if (inInnerLoops != null && inInnerLoops.Count > 0)
            {
                if (!RemoveHoles(inOuterLoop, inInnerLoops, out polyline))
                    return false;
            }

            return Triangulate_EC(polyline, inOrientation, out outPartitionModel);
        }

        /// <summary>
        /// Merges any holes into inOuterLoop and triangulates the result in place; the outer loop
        /// is modified even if triangulation later fails.
        /// </summary>
        public static bool Triangulate(PartitionVertexes inOuterLoop, List<PartitionVertexes> inInnerLoops,
                FacetOrientation inOrientation, Surface.Topology inTopology, Surface.Periodicities inPeriodicities,
                double inUTolerance, out PartitionModel outPartitionModel)
        {
            outPartitionModel = null;

            PartitionVertexes polyline = inOuterLoop;
            if (inInnerLoops != null && inInnerLoops.Count > 0)
            {
                if (!RemoveHoles(inOuterLoop, inInnerLoops, out polyline))
                    return false;
            }

            return Triangulate(polyline, inOrientation, out outPartitionModel);
        }

        /// <summary>
        /// Splits the region into closed loops that each stay within one U strip of width inDelta.
        /// inInnerLoops must not be null, since its Count is read without a check. False means the
        /// range is narrower than one strip or some edge spans more than one strip.
        /// </summary>
        public static bool DecomposeU(MeshMakerPointList inOuterLoop, List<MeshMakerPointList> inInnerLoops,
                double inDelta, out List<MeshMakerPointList> outOuterLoops)
        {
            outOuterLoops = null;

            #region Get min max U
            double min = Double.MaxValue;
            double max = Double.MinValue;
            // min and max start at the opposite extremes and RangeU is given them by reference
            // across the outer loop and every hole, giving one U range for all loops.
            inOuterLoop.RangeU(ref min, ref max);
            for (int i = 0; i < inInnerLoops.Count; i++)
            {
                inInnerLoops[i].RangeU(ref min, ref max);
            }
            #endregion

            // Build sectors
            double length = Math.Abs(max - min);
            // Number of whole strips; a range shorter than inDelta gives 0 and the method gives
            // up.
            int sectorsCount = (int)(length / inDelta);
            if (sectorsCount == 0)
            {
                return false;
            }

            // A partial last strip counts as a strip. Example: length 2.5 and delta 1 give 2, then
            // 3; the array below then has 5 sectors, strips at even indices 0, 2 and 4 and the
            // lines between them at odd indices 1 and 3.
            if (length > sectorsCount * inDelta)
            {
                sectorsCount++;
            }

            // Sectors are belows themself
            Sector[] sectors = new Sector[sectorsCount * 2 - 1];
            for (int i = 0; i < sectors.Length; i++)
            {
                // Every sector keeps one id list per hole, indexed like inInnerLoops.
                sectors[i] = new Sector(inInnerLoops.Count);
            }

            // The outer loop is registered with loop id -1 and holes with their list index; Sector
            // and Cut use the same convention.
            if (!ToSectors(sectors, inOuterLoop, -1, inDelta, min))
            {
                return false;
            }

            for (int i = 0; i < inInnerLoops.Count; i++)
            {
                if (!ToSectors(sectors, inInnerLoops[i], i, inDelta, min))
                {
                    return false;
                }
            }

            // outer result
            List<List<MeshMakerPointList>> outerLoopsPerSector =
                    new List<List<MeshMakerPointList>>(sectors.Length);
            // Null marks sectors that produced nothing; the later neighbour lookup and the final
            // flattening both check for null.
            for (int i = 0; i < sectors.Length; i++)
            {
                outerLoopsPerSector.Add(null);
            }

            // Split by sector
            List<Intersection> loopFixes = new List<Intersection>();
            for (int i = 0; i < sectors.Length; i++)
            {
                Sector sector = sectors[i];
                // Sectors with no hole ids and fewer than 3 outer ids cannot form a loop.
                if (!sector.HaveInners() && sector.Outer.Count < 3)
                {
                    continue;
                }

                // Odd indices are the boundary lines between strips, passed as inInterSector.
                List<Cut> cuts = sector.Split(inOuterLoop, inInnerLoops, i % 2 != 0);

                // Remove empty cuts
                for (int j = cuts.Count - 1; j >= 0; j--)
                {
                    // Split always adds one cut per loop even when that loop has no ids in this
                    // sector, so those empty cuts are dropped here.
                    if (cuts[j].Vertexes.Count == 0)
                    {
                        cuts.RemoveAt(j);
                    }
                }
                // Fills each cut's V range and the sector indices of the vertices just before and
                // after it; IsEar depends on those indices.
                sector.SetMinMax(cuts, inOuterLoop, inInnerLoops, inDelta, min);
                // Ascending by MaxV; the loop below walks from the highest cut down.
                cuts.Sort((a, b) => a.MaxV.CompareTo(b.MaxV));

                List<MeshMakerPointList> sectorOuterLoops = new List<MeshMakerPointList>();
                // The list is stored before it is filled, so the fix-up pass can find loops added
                // below.
                outerLoopsPerSector[i] = sectorOuterLoops;

                // Ears add 2 and other cuts 1 while walking down from the highest MaxV. An outer
                // ear is closed on its own only when this count is even. Example: the top cut is
                // an ear, giving 2, so it closes; a non-ear above it would make the count 3, and
                // it stays.
                int earCount = 0;
                for (int j = cuts.Count - 1; j >= 0; j--)
                {
                    Cut cut = cuts[j];
                    bool isEar = cut.IsEar();

                    earCount = isEar ? earCount + 2 : earCount + 1;

                    // Hole cuts and runs of fewer than 3 ids never become a loop on their own
                    // here.
                    if (cut.IsInner() || cut.Vertexes.Count < 3) continue;

                    bool cutIncluded = false;
                    for (int k = 0; k < cuts.Count; k++)
                    {
                        if (k == j) continue;
                        Cut c = cuts[k];

                        if (c.IsOuter()) continue;

                        // An outer cut whose V range strictly contains a hole cut's range is kept
                        // for joining with that hole rather than closed alone.
                        if (c.MinV > cut.MinV && c.MaxV < cut.MaxV)
                        {
                            cutIncluded = true;
                            break;
                        }
                    }

                    if (cutIncluded)
                    {
                        continue;
                    }

                    if (isEar && earCount % 2 == 0)
                    {
                        MeshMakerPointList outerLoop = new MeshMakerPointList(cut.Vertexes.Count);
                        cut.AddToPartitionVertexes(inOuterLoop, inInnerLoops, outerLoop);
                        outerLoop.SetIsPeriodic(true);
                        sectorOuterLoops.Add(outerLoop);
                        // Removing at j is safe while walking down, since only indices above j
                        // shift.
                        cuts.RemoveAt(j);
                    }
                }

                if (cuts.Count == 0)
                {
                    continue;
                }

                // A single remaining cut becomes a loop only if it has at least 3 points;
                // otherwise it is dropped.
                if (cuts.Count == 1)
                {
                    MeshMakerPointList outerLoop = new MeshMakerPointList(cuts[0].Vertexes.Count);
                    cuts[0].AddToPartitionVertexes(inOuterLoop, inInnerLoops, outerLoop);
                    outerLoop.SetIsPeriodic(true);

                    if (outerLoop.Count >= 3)
                    {
                        sectorOuterLoops.Add(outerLoop);
                    }
                    continue;
                }

                // Three cuts with a hole or ear in the middle are joined into one loop. cuts[2]
                // has the highest MaxV. The join order depends on which end of the middle cut is
                // higher.
                if (cuts.Count == 3 && (cuts[1].IsInner() || cuts[1].IsEar()))
                {
                    Cut first = cuts[0];
                    Cut second = cuts[1];
                    Cut firstEar = cuts[2];

                    MeshMakerPointList loop = new MeshMakerPointList(
                            first.Vertexes.Count + second.Vertexes.Count + firstEar.Vertexes.Count);

                    // in order to avoid intersection we must check witch vertex first connect
                    // we check witch relative Y is highest.
                    MeshMakerPointList v = second.LoopId == -1 ? inOuterLoop : inInnerLoops[second.LoopId];
                    // True when the middle cut's first point has larger Y than its last; the order
                    // is then first, cuts[2], second, otherwise first, second, cuts[2].
                    bool firstConnectLastPoint =
                            v[second.Vertexes[0]].Po2D.Y > v[second.Vertexes[second.Vertexes.Count - 1]].Po2D.Y;

                    bool haveIntersect;
                    MeshMakerPoint vertex1 = null;
                    MeshMakerPoint vertex2 = null;

                    // Each join from the last point of one cut to the first point of the next is
                    // tested against every cut in order. Testing stops at the first crossing,
                    // leaving vertex1 and vertex2 on that join.
                    if (firstConnectLastPoint)
                    {
                        first.AddToPartitionVertexes(inOuterLoop, inInnerLoops, loop);
                        firstEar.AddToPartitionVertexes(inOuterLoop, inInnerLoops, loop);
                        second.AddToPartitionVertexes(inOuterLoop, inInnerLoops, loop);

                        vertex1 = first.GetLastVertex(inOuterLoop, inInnerLoops);
                        vertex2 = firstEar.GetFirstVertex(inOuterLoop, inInnerLoops);
                        haveIntersect = Cut.IntersectsCuts(cuts, inOuterLoop, inInnerLoops, vertex1, vertex2);

                        if (!haveIntersect)
                        {
                            vertex1 = firstEar.GetLastVertex(inOuterLoop, inInnerLoops);
                            vertex2 = second.GetFirstVertex(inOuterLoop, inInnerLoops);
                            haveIntersect = Cut.IntersectsCuts(cuts, inOuterLoop, inInnerLoops, vertex1, vertex2);
                            if (!haveIntersect)
                            {
                                vertex1 = second.GetLastVertex(inOuterLoop, inInnerLoops);
                                vertex2 = first.GetFirstVertex(inOuterLoop, inInnerLoops);
                                haveIntersect = Cut.IntersectsCuts(cuts, inOuterLoop, inInnerLoops, vertex1, vertex2);
                            }
                        }
                    }
                    else
                    {
                        first.AddToPartitionVertexes(inOuterLoop, inInnerLoops, loop);
                        second.AddToPartitionVertexes(inOuterLoop, inInnerLoops, loop);
                        firstEar.AddToPartitionVertexes(inOuterLoop, inInnerLoops, loop);

                        vertex1 = first.GetLastVertex(inOuterLoop, inInnerLoops);
                        vertex2 = second.GetFirstVertex(inOuterLoop, inInnerLoops);
                        haveIntersect = Cut.IntersectsCuts(cuts, inOuterLoop, inInnerLoops, vertex1, vertex2);
                        if (!haveIntersect)
                        {
                            vertex1 = second.GetLastVertex(inOuterLoop, inInnerLoops);
                            vertex2 = firstEar.GetFirstVertex(inOuterLoop, inInnerLoops);
                            haveIntersect = Cut.IntersectsCuts(cuts, inOuterLoop, inInnerLoops, vertex1, vertex2);
                            if (!haveIntersect)
                            {
                                vertex1 = firstEar.GetLastVertex(inOuterLoop, inInnerLoops);
                                vertex2 = first.GetFirstVertex(inOuterLoop, inInnerLoops);
                                haveIntersect = Cut.IntersectsCuts(cuts, inOuterLoop, inInnerLoops, vertex1, vertex2);
                            }
                        }
                    }

                    loop.SetIsPeriodic(true);

                    // A loop with a crossing join is not stored here. It is queued and later
                    // spliced into a neighbouring sector's loop that contains the same join
                    // reversed.
                    if (haveIntersect)
                    {
                        // connect vertexes post process
                        loopFixes.Add(new Intersection
                        {
                            SectorId = i,
                            Vertexes = loop,
                            Vertex1 = vertex1,
                            Vertex2 = vertex2
                        });
                        continue;
                    }
                    else
                    {
                        sectorOuterLoops.Add(loop);
                    }

                    continue;
                }

                // General case: consecutive cuts in MaxV order are paired into loops. If a pair
                // yields fewer than 3 points, prev is kept and the current cut is discarded. A
                // final unpaired cut is also discarded.
                Cut prev = cuts[0];
                for (int j = 1; j < cuts.Count; j++)
                {
                    Cut cut = cuts[j];

                    if (prev == null)
                    {
                        prev = cut;
                    }
                    else
                    {
                        MeshMakerPointList loop = new MeshMakerPointList(prev.Vertexes.Count + cut.Vertexes.Count);
                        prev.AddToPartitionVertexes(inOuterLoop, inInnerLoops, loop);
                        cut.AddToPartitionVertexes(inOuterLoop, inInnerLoops, loop);
                        loop.SetIsPeriodic(true);

                        // Collapse loops
                        if (loop.Count >= 3)
                        {
                            sectorOuterLoops.Add(loop);
                            prev = null;
                        }
                    }
                }
            }

            // For each queued loop, searches the left neighbour sector and then the right one for
            // a stored loop where Vertex2 is immediately followed by Vertex1, matched by Id.
            // Queued loops with no match do not appear in the result.
            for (int i = 0; i < loopFixes.Count; i++)
            {
                Intersection intersection = loopFixes[i];
                // Neighbour indices become -1 past either end of the sector array.
                int earSectorLeft = (intersection.SectorId - 1) > -1 ? intersection.SectorId - 1 : -1;
                int earSectorRight = (intersection.SectorId + 1) < sectors.Length ? intersection.SectorId + 1 : -1;

                int sector = -1;
                int loopIndex = -1;
                int insertPoint = -1;
                bool haveIntersection = false;

                if (earSectorLeft != -1)
                {
                    List<MeshMakerPointList> loops = outerLoopsPerSector[earSectorLeft];
                    if (loops != null)
                    {
                        for (int j = 0; j < loops.Count; j++)
                        {
                            MeshMakerPointList loop = loops[j];
                            for (int k = 0; k < loop.Count; k++)
                            {
                                // Matches use point Id, not coordinates; the successor wraps from
                                // the last entry to the first.
                                if (loop[k].Id == intersection.Vertex2.Id)
                                {
                                    // In maller to simplify, in all case only need check next vertex
                                    int nextK = (k + 1) < loop.Count ? k + 1 : 0;
                                    if (loop[nextK].Id == intersection.Vertex1.Id)
                                    {
                                        insertPoint = k;
                                        haveIntersection = true;
                                        break;
                                    }
                                }
                            }
                            if (haveIntersection)
                            {
                                loopIndex = j;
                                break;
                            }
                        }
                    }

                    if (haveIntersection)
                    {
                        sector = earSectorLeft;
                    }
                }

                // The right sector is searched only when the left gave no match.
                if (!haveIntersection && earSectorRight != -1)
                {
                    List<MeshMakerPointList> loops = outerLoopsPerSector[earSectorRight];
                    if (loops != null)
                    {
                        for (int j = 0; j < loops.Count; j++)
                        {
                            MeshMakerPointList loop = loops[j];
                            for (int k = 0; k < loop.Count; k++)
                            {
                                if (loop[k].Id == intersection.Vertex2.Id)
                                {
                                    // In maller to simplify, in all case only need check next vertex
                                    int nextK = (k + 1) < loop.Count ? k + 1 : 0;
                                    if (loop[nextK].Id == intersection.Vertex1.Id)
                                    {
                                        insertPoint = k;
                                        haveIntersection = true;
                                        break;
                                    }
                                }
                            }
                            if (haveIntersection)
                            {
                                loopIndex = j;
                                break;
                            }
                        }
                    }

                    if (haveIntersection)
                    {
                        sector = earSectorRight;
                    }
                }

                if (haveIntersection)
                {
                    MeshMakerPointList outerLoop = outerLoopsPerSector[sector][loopIndex];
                    // IsPeriodic is cleared for the edits and set again once the splice is
                    // complete.
                    outerLoop.IsPeriodic = false;

                    // The two matched entries are removed, higher index first, so the lower index
                    // stays valid. Example: 5 entries, insertPoint 4, next 0: entry 4 goes, then
                    // entry 0.
                    int next = (insertPoint + 1) < outerLoop.Count ? insertPoint + 1 : 0;
                    if (next > insertPoint)
                    {
                        outerLoop.RemoveAt(next);
                        outerLoop.RemoveAt(insertPoint);
                    }
                    else
                    {
                        outerLoop.RemoveAt(insertPoint);
                        outerLoop.RemoveAt(next);
                    }

                    outerLoop.Capacity = outerLoop.Count + intersection.Vertexes.Count;

                    // Entries of the queued loop before Vertex2 go to the front in order, and the
                    // rest go to the end. Example: queued [a, b, V2, c] with remaining [p, q, r]
                    // gives [a, b, p, q, r, V2, c].
                    int vertexV1 = intersection.GetVertex2Id();
                    for (int j = 0; j < vertexV1; j++)
                    {
                        outerLoop.Insert(j, intersection.Vertexes[j]);
                    }

                    for (int j = vertexV1; j < intersection.Vertexes.Count; j++)
                    {
                        outerLoop.Add(intersection.Vertexes[j]);
                    }

                    outerLoop.IsPeriodic = true;
                }
            }

            // Loops are counted first so the result list is allocated once; output keeps sector
            // order, left to right.
            int count = 0;
            for (int i = 0; i < outerLoopsPerSector.Count; i++)
            {
                List<MeshMakerPointList> sectorOuterLoops = outerLoopsPerSector[i];
                if (sectorOuterLoops != null)
                {
                    count += sectorOuterLoops.Count;
                }
            }

            outOuterLoops = new List<MeshMakerPointList>(count);
            for (int i = 0; i < outerLoopsPerSector.Count; i++)
            {
                List<MeshMakerPointList> sectorOuterLoops = outerLoopsPerSector[i];
                if (sectorOuterLoops != null)
                {
                    outOuterLoops.AddRange(sectorOuterLoops);
                }
            }

            return true;
        }

        /// <summary>
        /// Assigns each edge (i, i+1 wrapping) of one loop to sectors by its end U values. Even
        /// indices come from ToInt32 of the offset divided by inDelta, times two. False is returned
        /// as soon as an edge's end indices differ by more than 2.
        /// </summary>
        private static bool ToSectors(Sector[] inSectors, MeshMakerPointList inVertexes, int inLoop, double inDelta,
                double inMin)
        {
            for (int i = 0; i < inVertexes.Count; i++)
            {
                double x1 = inVertexes[i].Po2D.X;
                int nextVertex = i + 1 == inVertexes.Count ? 0 : i + 1;
                double x2 = inVertexes[nextVertex].Po2D.X;

                double col1 = x1 - inMin;
                double col2 = x2 - inMin;

                // Even sector index for each end; index * inDelta / 2 is that strip's left
                // boundary offset.
                int index1 = (col1 / inDelta).ToInt32() * 2;
                int index2 = (col2 / inDelta).ToInt32() * 2;

                // True when the end lies on the left boundary of its strip within tolerance.
                // Example: offset 2.0 with delta 1 gives index 4 and a boundary offset of 2.0, so
                // equals is true.
                bool equals1 = EqualsWithTol(col1, index1 * inDelta / 2);
                bool equals2 = EqualsWithTol(col2, index2 * inDelta / 2);

                // 0 equals, 1 Ascending, -1 Descending
                int order = EqualsWithTol(x1, x2) ? 0 : x2 > x1 ? 1 : -1;
                // Difference of the two even indices: 0 means the same strip, 2 means adjacent
                // strips.
                int delta = Math.Abs(index1 - index2);

                // A single edge may span at most two adjacent strips (index difference 2). A longer
                // edge would cross a whole strip, so the loop is rejected instead of being split.
                if (delta > 2)
                {
                    // this is a little weird, this is one big polygon.
                    return false;
                }

                // The cases below cover vertical edges, edges with increasing U and edges with
                // decreasing U. Add records a single id and AddSegment records the edge's two ids
                // as a chain.
                switch (order)
                {
                    case 0:
                        // A vertical edge on a boundary is also recorded in the strip to its left;
                        // index1 > 1 ensures that strip exists.
                        if (equals1 && index1 > 1)
                        {
                            // Add to previous computed sector
                            inSectors[index1 - 2].AddSegment(inLoop, i, nextVertex);
                        }

                        // An edge at the far right end maps one index past the last strip.
                        // Example: 3 strips give Length 5, and U = max gives index 6, so only the
                        // left strip receives it.
                        if (index1 < inSectors.Length)
                        {
                            // Add to current sector
                            inSectors[index1].AddSegment(inLoop, i, nextVertex);
                        }
                        break;
                    case 1:
                        // Increasing edge inside one strip: a boundary start also puts the start
                        // id in the strip to the left and in the boundary sector between them. Any
                        // other combination throws InvalidOperationException.
                        if (index1 == index2)
                        {
                            // no intersect, add segment to same sector
                            if (!equals1 && !equals2)
                            {
                                inSectors[index1].AddSegment(inLoop, i, nextVertex);
                            }
                            else if (equals1 && !equals2)
                            {
                                // intersect on sector left
                                if (index1 > 1)
                                {
                                    inSectors[index1 - 2].Add(inLoop, i);
                                }
                                if (index1 > 0)
                                {
                                    inSectors[index1 - 1].Add(inLoop, i);
                                }
                                inSectors[index1].AddSegment(inLoop, i, nextVertex);
                                
                            }
                            else
                            {
                                throw new InvalidOperationException();
                            }
                        }
                        else
                        {
                            // Increasing edge reaching the next strip; index2 is index1 + 2 here,
                            // and the odd sector index1 + 1 is the boundary line between them.
                            if (equals1 && equals2)
                            {
                                // the vertex are included on two sector
                                if (index1 > 0)
                                {
                                    inSectors[index1 - 1].Add(inLoop, i);
                                }

                                inSectors[index1].AddSegment(inLoop, i, nextVertex);
                            }
                            else if (!equals1 && !equals2)
                            {
                                // no intersect point
                                if (index2 > 0)
                                {
                                    inSectors[index2 - 1].AddSegment(inLoop, i, nextVertex);
                                }
                                inSectors[index2].Add(inLoop, nextVertex);
                            }
                            else if(!equals1 && equals2)
                            {
                                // Intersect point on right line
                                if (index2 - 1 < inSectors.Length)
                                {
                                    inSectors[index2 - 1].Add(inLoop, nextVertex);
                                }
                                inSectors[index1].AddSegment(inLoop, i, nextVertex);
                            }
                            else
                            {
                                // Intersect point on left line. Other sector include intersection + segment line
                                if (index1 > 0)
                                {
                                    inSectors[index1 - 1].Add(inLoop, i);
                                }

                                inSectors[index1].AddSegment(inLoop, i, nextVertex);
                            }
                        }
                        break;
                    // Decreasing edges mirror the increasing cases with the roles of the two ends
                    // swapped.
                    case -1:
                        if (index1 == index2)
                        {
                            // Decreasing edge inside one strip: a boundary end also adds the end
                            // id to the boundary sector on the left; any other combination throws
                            // InvalidOperationException.
                            if (!equals1 && !equals2)
                            {
                                inSectors[index1].AddSegment(inLoop, i, nextVertex);
                            }
                            else if (!equals1 && equals2)
                            {
                                if (index1 > 0)
                                {
                                    inSectors[index1 - 1].Add(inLoop, nextVertex);
                                }
                                inSectors[index1].AddSegment(inLoop, i, nextVertex);
                            }
                            else
                            {
                                throw new InvalidOperationException();
                            }
                        }
                        else
                        {
                            if (equals1 && equals2)
                            {
                                // Intersect points on sector right
                                if (index2 > 0)
                                {
                                    inSectors[index2 - 1].Add(inLoop, nextVertex);
                                }
                                inSectors[index2].AddSegment(inLoop, i, nextVertex);
                            }
                            else if (!equals1 && !equals2)
                            {
                                // No intersection
                                if (index1 > 0)
                                {
                                    inSectors[index1 - 1].AddSegment(inLoop, i, nextVertex);
                                }
                                inSectors[index1].Add(inLoop, i);
                            }
                            else if (!equals1)
                            {
                                // Intersections on left line
                                if (index2 + 1 < inSectors.Length)
                                {
                                    inSectors[index2 + 1].Add(inLoop, i);
                                }
                                inSectors[index2].AddSegment(inLoop, i, nextVertex);
                            }
                            else
                            {
                                // Intersect points on right line
                                if (index2 > 0)
                                {
                                    inSectors[index2 - 1].Add(inLoop, nextVertex);
                                }
                                inSectors[index2].AddSegment(inLoop, i, nextVertex);
                            }
                        }
                        break;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Queued loop from DecomposeU whose join from Vertex1 to Vertex2 crossed another cut;
        /// SectorId -2 means not yet set.
        /// </summary>
        private class Intersection
        {
            #region Attributes
            public MeshMakerPointList Vertexes;
            public int SectorId;
            public MeshMakerPoint Vertex1;
            public MeshMakerPoint Vertex2;
            #endregion

            #region Constructor

            public Intersection()
            {
                Vertexes = null;
                SectorId = -2;
                Vertex1 = null;
                Vertex2 = null;
            }

            #endregion

            #region Methods
            /// <summary>
            /// Position of the first entry with Vertex2's Id, or -1 if absent; the splice uses it
            /// to decide which entries go to the front and which to the end.
            /// </summary>
            public int GetVertex2Id()
            {
                int id = Vertex2.Id;
                for (int i = 0; i < Vertexes.Count; i++)
                {
                    if (Vertexes[i].Id == id)
                    {
                        return i;
                    }
                }

                return -1;
            }

            #endregion
        }

        /// <summary>
        /// Ids recorded for one strip or boundary line: Outer holds outer-loop indices, and
        /// Inners[i] holds indices into hole i, in the order ToSectors visits edges.
        /// </summary>
        private class Sector
        {
            #region Attributes
            public readonly List<int> Outer;
            public readonly List<List<int>> Inners;
            #endregion


            #region Constructor
            public Sector(int inInnerLoopsCount)
            {
                Outer = new List<int>();
                Inners = new List<List<int>>(inInnerLoopsCount);
                for (int i = 0; i < inInnerLoopsCount; i++)
                {
                    Inners.Add(new List<int>());
                }
            }
            #endregion

            #region Methods

            public void AddSegment(int inLoopId, int inId1, int inId2)
            {
                // Loop id -1 selects the outer list; any other id indexes Inners directly, so it
                // must be a valid hole index.
                if (inLoopId == -1)
                {
                    AddSegmentOuter(inId1, inId2);
                    return;
                }

                AddSegmentInner(inLoopId, inId1, inId2);
            }

            public void Add(int inLoopId, int inId)
            {
                if (inLoopId == -1)
                {
                    AddOuter(inId);
                    return;
                }

                AddInner(inLoopId, inId);
            }

            /// <summary>
            /// Only an id equal to the last stored one is skipped; repeats elsewhere in the list
            /// are kept.
            /// </summary>
            private void AddOuter(int inId)
            {
                if (Outer.Count > 0 && Outer[Outer.Count - 1] == inId)
                {
                    return;
                }

                Outer.Add(inId);
            }

            /// <summary>
            /// Extends a running chain when the segment starts where the list ends. Example: [3, 4]
            /// plus (4, 5) gives [3, 4, 5], while (7, 8) then gives [3, 4, 5, 7, 8].
            /// </summary>
            private void AddSegmentOuter(int inId1, int inId2)
            {
                if (Outer.Count > 0 && Outer[Outer.Count - 1] == inId1)
                {
                    // in order to acceralate does not check if outer[count - 2] is equals to id2
                    Outer.Add(inId2);
                    return;
                }

                Outer.Add(inId1);
                Outer.Add(inId2);
            }

            private void AddInner(int inLoopId, int inId)
            {
                List<int> inners = Inners[inLoopId];
                if (inners.Count > 0 && inners[inners.Count - 1] == inId)
                {
                    return;
                }
                inners.Add(inId);
            }

            /// <summary>
            /// Like AddSegmentOuter, with extra rules for holes. A lone stored id matching either
            /// end is discarded. The same two-id segment again is ignored. The same segment
            /// reversed clears the list, as in [5, 6] followed by (6, 5).
            /// </summary>
            private void AddSegmentInner(int inLoopId, int inId1, int inId2)
            {
                List<int> inners = Inners[inLoopId];

                if (inners.Count == 1)
                {
                    // if i add segment to one point, this is a ear that continues, does not save
                    if (inners[0] == inId1 || inners[0] == inId2)
                    {
                        inners.Clear();
                    }
                }

                if (inners.Count == 2 && inners[0] == inId1 && inners[1] == inId2)
                {
                    return;
                }

                // Clear point is ear
                if (inners.Count == 2 && inners[1] == inId1 && inners[0] == inId2)
                {
                    inners.Clear();
                }

                if (inners.Count > 0 && inners[inners.Count - 1] == inId1)
                {
                    // in order to acceralate does not check if inners[count - 2] is equals to id2
                    inners.Add(inId2);
                    return;
                }

                inners.Add(inId1);
                inners.Add(inId2);
            }

            /// <summary>
            /// True as soon as any hole has at least one id in this sector.
            /// </summary>
            public bool HaveInners()
            {
                for (int i = 0; i < Inners.Count; i++)
                {
                    if (Inners[i].Count > 0)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Splits each loop's id list into runs of loop-adjacent ids, producing one Cut list
            /// for the outer loop and then one per hole, in that order. A new run starts when
            /// consecutive ids are not neighbours on the loop. On boundary sectors a run is also
            /// closed after every two ids.
            /// </summary>
            public List<Cut> Split(MeshMakerPointList inOuter, List<MeshMakerPointList> inInners, bool inInterSector)
            {
                List<Cut> cuts = new List<Cut>();
                for (int i = -1; i < Inners.Count; i++)
                {
                    List<int> loopVertexes;
                    MeshMakerPointList vertexes;
                    if (i == -1)
                    {
                        loopVertexes = Outer;
                        vertexes = inOuter;
                    }
                    else
                    {
                        loopVertexes = Inners[i];
                        vertexes = inInners[i];
                    }

                    Cut cut = new Cut { LoopId = i };
                    for (int j = 0; j < loopVertexes.Count; j++)
                    {
                        int id = loopVertexes[j];

                        if (cut.Vertexes.Count > 0)
                        {
                            int prevId = cut.Vertexes[cut.Vertexes.Count - 1];

                            // Ids 0 and Count - 1 count as neighbours. Example with 11 points: [3,
                            // 4, 5, 9, 10, 0] splits into [3, 4, 5] and [9, 10, 0]. On a boundary
                            // sector, [3, 4, 5] splits into [3, 4] and [5].
                            if (Math.Abs(prevId - id) > 1 &&
                                    !(id == 0 && prevId == vertexes.Count - 1 || (id == vertexes.Count - 1 && prevId == 0)) ||
                                    (inInterSector && cut.Vertexes.Count == 2))
                            {
                                cuts.Add(cut);
                                cut = new Cut { LoopId = i };
                            }
                        }
                        cut.Vertexes.Add(id);
                    }

                    // The last run of each loop is always added, even when empty; DecomposeU
                    // removes empty ones.
                    cuts.Add(cut);
                }

                return cuts;
            }

            /// <summary>
            /// Sets each cut's neighbouring sector indices and its V range from the Y of its
            /// points; Min and Max build on the starting extremes set in the Cut constructor.
            /// </summary>
            public void SetMinMax(List<Cut> inCuts, MeshMakerPointList inOuterLoop, List<MeshMakerPointList> inInnerLoops,
                    double inDelta, double min)
            {
                for (int i = 0; i < inCuts.Count; i++)
                {
                    Cut cut = inCuts[i];

                    cut.PreviousSector = cut.GetPreviousSector(inOuterLoop, inInnerLoops, inDelta, min);
                    cut.NextSector = cut.GetNextSector(inOuterLoop, inInnerLoops, inDelta, min);

                    MeshMakerPointList v = cut.LoopId == -1 ? inOuterLoop : inInnerLoops[cut.LoopId];
                    for (int j = 0; j < cut.Vertexes.Count; j++)
                    {
                        int vertexId = cut.Vertexes[j];
                        Point2D vertex = v[vertexId].Po2D;

                        double y = vertex.Y;

                        cut.MinV = Math.Min(cut.MinV, y);
                        cut.MaxV = Math.Max(cut.MaxV, y);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// A run of consecutive vertex ids from one loop within a sector. LoopId -1 means the outer
        /// loop, 0 or more a hole, and -2 unset. MinV and MaxV start at opposite extremes so the
        /// first Y replaces them.
        /// </summary>
        internal class Cut
        {
            #region Attributes
            public double MinV;
            public double MaxV;
            public int LoopId;
            public List<int> Vertexes;

            public int PreviousSector;
            public int NextSector;
            #endregion

            #region Constructor

            public Cut()
            {
                MinV = Double.MaxValue;
                MaxV = Double.MinValue;
                LoopId = -2;
                PreviousSector = -2;
                NextSector = -2;
                Vertexes = new List<int>();
            }

            #endregion


            #region Methods

            /// <summary>
            /// Appends the cut's points in run order to the target list, taking them from the loop
            /// that LoopId selects.
            /// </summary>
            public void AddToPartitionVertexes(MeshMakerPointList inOuterLoop, List<MeshMakerPointList> inInnerLoops,
                    MeshMakerPointList ioPartitionVertexes)
            {
                MeshMakerPointList l = LoopId == -1 ? inOuterLoop : inInnerLoops[LoopId];

                for (int i = 0; i < Vertexes.Count; i++)
                {
                    ioPartitionVertexes.Add(l[Vertexes[i]]);
                }
            }

            public bool IsOuter()
            {
                return LoopId == -1;
            }

            public bool IsInner()
            {
                return LoopId > -1;
            }

            /// <summary>
            /// True when the points just before and after the run fall in the same strip, so the
            /// loop enters and leaves through one side. The -2 defaults also compare equal before
            /// SetMinMax runs.
            /// </summary>
            public bool IsEar()
            {
                return PreviousSector == NextSector;
            }

            public static bool HaveInner(IList<Cut> inCuts)
            {
                for (int i = 0; i < inCuts.Count; i++)
                {
                    if (inCuts[i].IsInner())
                    {
                        return true;
                    }
                }

                return false;
            }

            public MeshMakerPoint GetFirstVertex(MeshMakerPointList inOuterLoop,
                    List<MeshMakerPointList> inInnerLoops)
            {
                MeshMakerPointList v = LoopId == -1 ? inOuterLoop : inInnerLoops[LoopId];
                return v[Vertexes[0]];
            }

            public MeshMakerPoint GetLastVertex(MeshMakerPointList inOuterLoop,
                    List<MeshMakerPointList> inInnerLoops)
            {
                MeshMakerPointList v = LoopId == -1 ? inOuterLoop : inInnerLoops[LoopId];
                return v[Vertexes[Vertexes.Count - 1]];
            }

            /// <summary>
            /// True if the join from inVertex1 to inVertex2 crosses any segment of any cut in the
            /// list, including the cuts being joined.
            /// </summary>
            public static bool IntersectsCuts(List<Cut> inCuts, MeshMakerPointList inOuterLoop,
                    List<MeshMakerPointList> inInnerLoops, MeshMakerPoint inVertex1, MeshMakerPoint inVertex2)
            {
                for (int i = 0; i < inCuts.Count; i++)
                {
                    if (inCuts[i].Intersect(inOuterLoop, inInnerLoops, inVertex1, inVertex2))
                    {
                        return true;
                    }
                }

                return false;
            }

            public bool Intersect(MeshMakerPointList inOuterLoop, List<MeshMakerPointList> inInnerLoops,
                    MeshMakerPoint inVertex1, MeshMakerPoint inVertex2)
            {
                var inter1 = inVertex1.Po2D;
                var inter2 = inVertex2.Po2D;

                MeshMakerPointList v = LoopId == -1 ? inOuterLoop : inInnerLoops[LoopId];

                // Tests only segments between consecutive ids of the run, with no closing segment
                // back to the first id; a single-id cut tests nothing.
                for (int i = 1; i < Vertexes.Count; i++)
                {
                    var cut1 = v[Vertexes[i - 1]].Po2D;
                    var cut2 = v[Vertexes[i]].Po2D;

                    if (Point2D.Intersects(ref inter1, ref inter2, ref cut1, ref cut2))
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Strip index of the vertex just before the run's first id, wrapping to the loop's
            /// last vertex, computed the same way as in ToSectors.
            /// </summary>
            public int GetPreviousSector(MeshMakerPointList inOuterLoop, List<MeshMakerPointList> inInnerLoops,
                    double inDelta, double inMin)
            {
                MeshMakerPointList v = LoopId == -1 ? inOuterLoop : inInnerLoops[LoopId];

                int prev = Vertexes[0];
                prev--;
                if (prev < 0)
                {
                    prev = v.Count - 1;
                }

                double x = v[prev].Po2D.X - inMin;
                return (x / inDelta).ToInt32() * 2;
            }

            /// <summary>
            /// Strip index of the vertex just after the run's last id, wrapping to vertex 0.
            /// </summary>
            public int GetNextSector(MeshMakerPointList inOuterLoop, List<MeshMakerPointList> inInnerLoops,
                    double inDelta, double inMin)
            {
                MeshMakerPointList v = LoopId == -1 ? inOuterLoop : inInnerLoops[LoopId];

                int next = Vertexes[Vertexes.Count - 1];
                next++;
                if (next > v.Count - 1)
                {
                    next = 0;
                }

                double x = v[next].Po2D.X - inMin;
                return (x / inDelta).ToInt32() * 2;
            }

            #endregion
        }

    }
}
