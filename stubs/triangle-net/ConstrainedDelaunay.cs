// Stand-in for Triangle.NET's triangulation engine (third-party, not served by NuGet): own code, written
// from what GalriVo.Geometry's callers need (a constrained Delaunay triangulation of contours, holes and
// Steiner points). Plain double arithmetic, no adaptive exact predicates. The Poly2Tri stand-in
// (stubs/poly2tri) triangulates through it as well.
using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Geometry.Algos.TriangleNet.Logging;

namespace GalriVo.Geometry.Algos.TriangleNet
{
    /// <summary>
    /// Incremental (Bowyer-Watson) Delaunay triangulation of the given points inside a large enclosing
    /// triangle, then segments are forced in (the triangles they cross are removed and the two sides
    /// refilled), then <see cref="KeepInside"/> drops what lies outside the outer rings or inside holes.
    /// Triangles are stored counterclockwise as three point indices.
    /// </summary>
    internal sealed class ConstrainedDelaunay
    {
        private readonly List<double> xs = new List<double>();
        private readonly List<double> ys = new List<double>();
        private readonly List<int> corners = new List<int>();
        private readonly List<bool> alive = new List<bool>();
        private readonly Stack<int> free = new Stack<int>();
        private readonly Dictionary<long, int> owners = new Dictionary<long, int>(EdgeComparer.Instance);
        private readonly Dictionary<long, int> segments = new Dictionary<long, int>(EdgeComparer.Instance);
        private readonly int superStart;
        private int lastTriangle;

        /// <summary>
        /// Triangulates the points; indices 0..Count-1 of the input stay the point indices. Throws
        /// ArgumentException for fewer than 3 points or points that span no area.
        /// </summary>
        public ConstrainedDelaunay(IList<double> inXs, IList<double> inYs)
        {
            superStart = inXs.Count;
            if (superStart < 3)
            {
                throw new ArgumentException("At least 3 points are needed.");
            }
            double tMinX = double.MaxValue, tMinY = double.MaxValue, tMaxX = double.MinValue, tMaxY = double.MinValue;
            for (int i = 0; i < superStart; i++)
            {
                xs.Add(inXs[i]);
                ys.Add(inYs[i]);
                tMinX = Math.Min(tMinX, inXs[i]);
                tMaxX = Math.Max(tMaxX, inXs[i]);
                tMinY = Math.Min(tMinY, inYs[i]);
                tMaxY = Math.Max(tMaxY, inYs[i]);
            }
            double tSize = Math.Max(tMaxX - tMinX, tMaxY - tMinY);
            if (!(tSize > 0))
            {
                throw new ArgumentException("The points span no area.");
            }
            double tCx = (tMinX + tMaxX) * 0.5, tCy = (tMinY + tMaxY) * 0.5;
            xs.Add(tCx - 20 * tSize); ys.Add(tCy - 10 * tSize);
            xs.Add(tCx + 20 * tSize); ys.Add(tCy - 10 * tSize);
            xs.Add(tCx); ys.Add(tCy + 20 * tSize);
            AddTriangle(superStart, superStart + 1, superStart + 2);
            // Sorted insertion keeps the point location walks short.
            foreach (int i in Enumerable.Range(0, superStart).OrderBy(i => xs[i]).ThenBy(i => ys[i]))
            {
                InsertVertex(i, lastTriangle, true);
            }
        }

        public double X(int inPoint) => xs[inPoint];

        public double Y(int inPoint) => ys[inPoint];

        /// <summary>
        /// Indices of the live triangles.
        /// </summary>
        public IEnumerable<int> Triangles
        {
            get
            {
                for (int t = 0; t < alive.Count; t++)
                {
                    if (alive[t]) yield return t;
                }
            }
        }

        public int Corner(int inTriangle, int inIndex) => corners[3 * inTriangle + inIndex];

        /// <summary>
        /// The segment label of edge (inP, inQ), or null if the edge is no segment.
        /// </summary>
        public int? SegmentLabel(int inP, int inQ) => segments.TryGetValue(Key(inP, inQ), out int tLabel) ? tLabel : null;

        public double Area(int inTriangle) => 0.5 * Orient(Corner(inTriangle, 0), Corner(inTriangle, 1), Corner(inTriangle, 2));

        /// <summary>
        /// Adds a point inside triangle inTriangle. With inDelaunay the triangles around whose
        /// circumcircle holds the point are replaced too (never across a segment); without it only
        /// inTriangle is split in three.
        /// </summary>
        public void InsertPoint(double inX, double inY, int inTriangle, bool inDelaunay)
        {
            xs.Add(inX);
            ys.Add(inY);
            InsertVertex(xs.Count - 1, inTriangle, inDelaunay);
        }

        /// <summary>
        /// Forces the segment inA-inB into the triangulation. A point lying on the segment splits it.
        /// </summary>
        public void InsertSegment(int inA, int inB, int inLabel)
        {
            int tGuard = 0;
            while (inA != inB)
            {
                if (++tGuard > xs.Count)
                {
                    throw new InvalidOperationException("The segment could not be inserted.");
                }
                int tEnd = owners.ContainsKey(Directed(inA, inB)) || owners.ContainsKey(Directed(inB, inA)) ? inB : Recover(inA, inB);
                segments[Key(inA, tEnd)] = inLabel;
                inA = tEnd;
            }
        }

        /// <summary>
        /// Forces every edge of the closed ring (the last point joins back to the first) in as a segment.
        /// </summary>
        public void InsertRing(int[] inRing, int inLabel)
        {
            for (int i = 0; i < inRing.Length; i++)
            {
                InsertSegment(inRing[i], inRing[(i + 1) % inRing.Length], inLabel);
            }
        }

        /// <summary>
        /// Removes the enclosing triangle's triangles and every triangle whose centroid lies outside all
        /// outer rings (no outer ring: keeps the convex hull) or inside a hole ring. Returns, per hole
        /// ring, a point inside it (a removed centroid), or null where none was met.
        /// </summary>
        public double[][] KeepInside(IList<int[]> inOuters, IList<int[]> inHoles)
        {
            double[][] tHolePoints = new double[inHoles.Count][];
            for (int t = 0; t < alive.Count; t++)
            {
                if (!alive[t]) continue;
                int a = Corner(t, 0), b = Corner(t, 1), c = Corner(t, 2);
                if (IsSuper(a) || IsSuper(b) || IsSuper(c))
                {
                    Remove(t);
                    continue;
                }
                double tX = (xs[a] + xs[b] + xs[c]) / 3, tY = (ys[a] + ys[b] + ys[c]) / 3;
                bool tInside = inOuters.Count == 0 || inOuters.Any(r => Contains(r, tX, tY));
                for (int h = 0; tInside && h < inHoles.Count; h++)
                {
                    if (Contains(inHoles[h], tX, tY))
                    {
                        tInside = false;
                        tHolePoints[h] = tHolePoints[h] ?? new[] { tX, tY };
                    }
                }
                if (!tInside) Remove(t);
            }
            return tHolePoints;
        }

        #region Insertion

        private bool IsSuper(int inPoint) => inPoint >= superStart && inPoint < superStart + 3;

        private void InsertVertex(int inPoint, int inHint, bool inDelaunay)
        {
            int t = Locate(xs[inPoint], ys[inPoint], inHint);
            if (t < 0)
            {
                throw new InvalidOperationException("The point lies outside the triangulation.");
            }
            for (int k = 0; k < 3; k++)
            {
                int c = Corner(t, k);
                if (xs[c] == xs[inPoint] && ys[c] == ys[inPoint]) return;
            }
            var tCavity = new List<int> { t };
            var tInCavity = new HashSet<int> { t };
            for (int i = 0; inDelaunay && i < tCavity.Count; i++)
            {
                for (int k = 0; k < 3; k++)
                {
                    int u = Corner(tCavity[i], k), v = Corner(tCavity[i], (k + 1) % 3);
                    if (segments.ContainsKey(Key(u, v)) || !owners.TryGetValue(Directed(v, u), out int n) || tInCavity.Contains(n)) continue;
                    if (InCircle(Corner(n, 0), Corner(n, 1), Corner(n, 2), inPoint) > 0)
                    {
                        tCavity.Add(n);
                        tInCavity.Add(n);
                    }
                }
            }
            // Rounding may give a cavity the new point does not see whole: shrink it (or, at the start
            // triangle, grow it) until every boundary edge faces the point.
            List<int[]> tBoundary;
            for (int tRound = 0; ; tRound++)
            {
                if (tRound > 64)
                {
                    throw new InvalidOperationException("No valid cavity for the point.");
                }
                tBoundary = new List<int[]>();
                int[] tBad = null;
                foreach (int c in tCavity)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        int u = Corner(c, k), v = Corner(c, (k + 1) % 3);
                        if (owners.TryGetValue(Directed(v, u), out int n) && tInCavity.Contains(n)) continue;
                        tBoundary.Add(new[] { u, v });
                        if (tBad == null && Orient(u, v, inPoint) <= 0) tBad = new[] { c, u, v };
                    }
                }
                if (tBad == null) break;
                if (tBad[0] != t)
                {
                    tCavity.Remove(tBad[0]);
                    tInCavity.Remove(tBad[0]);
                }
                else if (!segments.ContainsKey(Key(tBad[1], tBad[2])) && owners.TryGetValue(Directed(tBad[2], tBad[1]), out int n))
                {
                    tCavity.Add(n);
                    tInCavity.Add(n);
                }
                else
                {
                    throw new InvalidOperationException("The point lies on a segment or the border.");
                }
            }
            foreach (int c in tCavity) Remove(c);
            foreach (int[] e in tBoundary) AddTriangle(e[0], e[1], inPoint);
        }

        /// <summary>
        /// Walks from inHint toward the point; falls back to a scan when the walk does not settle.
        /// </summary>
        private int Locate(double inX, double inY, int inHint)
        {
            int t = inHint >= 0 && inHint < alive.Count && alive[inHint] ? inHint : Triangles.FirstOrDefault(-1);
            for (int tStep = 0; t >= 0 && tStep < alive.Count + 16; tStep++)
            {
                int tNext = -1;
                for (int k = 0; k < 3 && tNext < 0; k++)
                {
                    int u = Corner(t, k), v = Corner(t, (k + 1) % 3);
                    if (Orient(u, v, inX, inY) < 0 && !owners.TryGetValue(Directed(v, u), out tNext)) tNext = -2;
                }
                if (tNext == -1) return t;
                if (tNext == -2) break;
                t = tNext;
            }
            foreach (int s in Triangles)
            {
                if (Orient(Corner(s, 0), Corner(s, 1), inX, inY) >= 0 && Orient(Corner(s, 1), Corner(s, 2), inX, inY) >= 0 && Orient(Corner(s, 2), Corner(s, 0), inX, inY) >= 0) return s;
            }
            return -1;
        }

        /// <summary>
        /// Removes the triangles the segment inA-inB crosses and refills both sides so that edge inA-end
        /// exists; end is inB, or the first point found lying on the segment.
        /// </summary>
        private int Recover(int inA, int inB)
        {
            int tFirst = -1, u = -1, v = -1;
            foreach (int t in Triangles)
            {
                for (int k = 0; k < 3; k++)
                {
                    if (Corner(t, k) != inA) continue;
                    int p = Corner(t, (k + 1) % 3), q = Corner(t, (k + 2) % 3);
                    if (OnSegment(inA, inB, p)) return p;
                    if (OnSegment(inA, inB, q)) return q;
                    if (Orient(inA, p, inB) > 0 && Orient(inA, q, inB) < 0)
                    {
                        tFirst = t;
                        u = p;
                        v = q;
                    }
                }
                if (tFirst >= 0) break;
            }
            if (tFirst < 0)
            {
                throw new InvalidOperationException("No triangle at the segment start.");
            }
            var tRemoved = new List<int> { tFirst };
            var tLeft = new List<int> { v };
            var tRight = new List<int> { u };
            int tEnd;
            while (true)
            {
                if (segments.Remove(Key(u, v)))
                {
                    Log.Instance.Warning("A segment crosses another; the other one is lost.", nameof(ConstrainedDelaunay));
                }
                if (!owners.TryGetValue(Directed(v, u), out int n))
                {
                    throw new InvalidOperationException("The segment leaves the triangulation.");
                }
                tRemoved.Add(n);
                int w = Corner(n, 0) + Corner(n, 1) + Corner(n, 2) - u - v;
                if (w == inB || Orient(inA, inB, w) == 0)
                {
                    tEnd = w;
                    break;
                }
                if (Orient(inA, inB, w) > 0)
                {
                    tLeft.Add(w);
                    v = w;
                }
                else
                {
                    tRight.Add(w);
                    u = w;
                }
            }
            foreach (int t in tRemoved) Remove(t);
            Fill(tLeft, inA, tEnd);
            Fill(tRight, inA, tEnd);
            return tEnd;
        }

        /// <summary>
        /// Triangulates the polygon inA, inChain..., inB on one side of edge inA-inB: the chain point
        /// whose circle with the edge holds no other chain point makes the triangle, then each side recurses.
        /// </summary>
        private void Fill(List<int> inChain, int inA, int inB)
        {
            if (inChain.Count == 0) return;
            int tBest = 0;
            for (int i = 1; i < inChain.Count; i++)
            {
                int c = inChain[tBest];
                double tIn = Orient(inA, inB, c) > 0 ? InCircle(inA, inB, c, inChain[i]) : InCircle(inB, inA, c, inChain[i]);
                if (tIn > 0) tBest = i;
            }
            int tApex = inChain[tBest];
            Fill(inChain.GetRange(0, tBest), inA, tApex);
            Fill(inChain.GetRange(tBest + 1, inChain.Count - tBest - 1), tApex, inB);
            if (Orient(inA, inB, tApex) >= 0) AddTriangle(inA, inB, tApex);
            else AddTriangle(inB, inA, tApex);
        }

        private void AddTriangle(int inA, int inB, int inC)
        {
            int t;
            if (free.Count > 0)
            {
                t = free.Pop();
                alive[t] = true;
                corners[3 * t] = inA;
                corners[3 * t + 1] = inB;
                corners[3 * t + 2] = inC;
            }
            else
            {
                t = alive.Count;
                alive.Add(true);
                corners.Add(inA);
                corners.Add(inB);
                corners.Add(inC);
            }
            for (int k = 0; k < 3; k++)
            {
                long tEdge = Directed(Corner(t, k), Corner(t, (k + 1) % 3));
                if (owners.ContainsKey(tEdge))
                {
                    throw new InvalidOperationException("Inconsistent triangulation (an edge is used twice).");
                }
                owners[tEdge] = t;
            }
            lastTriangle = t;
        }

        private void Remove(int inTriangle)
        {
            alive[inTriangle] = false;
            for (int k = 0; k < 3; k++)
            {
                long tEdge = Directed(Corner(inTriangle, k), Corner(inTriangle, (k + 1) % 3));
                if (owners.TryGetValue(tEdge, out int o) && o == inTriangle) owners.Remove(tEdge);
            }
            free.Push(inTriangle);
        }

        #endregion

        #region Predicates

        private static long Directed(int inP, int inQ) => ((long)inP << 32) | (uint)inQ;

        private static long Key(int inP, int inQ) => inP < inQ ? Directed(inP, inQ) : Directed(inQ, inP);

        /// <summary>
        /// Twice the signed area of (a, b, p): positive when counterclockwise.
        /// </summary>
        private double Orient(int inA, int inB, double inX, double inY)
        {
            return (xs[inB] - xs[inA]) * (inY - ys[inA]) - (ys[inB] - ys[inA]) * (inX - xs[inA]);
        }

        private double Orient(int inA, int inB, int inP) => Orient(inA, inB, xs[inP], ys[inP]);

        /// <summary>
        /// Positive when inP lies inside the circumcircle of the counterclockwise triangle a, b, c.
        /// </summary>
        private double InCircle(int inA, int inB, int inC, int inP)
        {
            double adx = xs[inA] - xs[inP], ady = ys[inA] - ys[inP];
            double bdx = xs[inB] - xs[inP], bdy = ys[inB] - ys[inP];
            double cdx = xs[inC] - xs[inP], cdy = ys[inC] - ys[inP];
            return (adx * adx + ady * ady) * (bdx * cdy - cdx * bdy)
                + (bdx * bdx + bdy * bdy) * (cdx * ady - adx * cdy)
                + (cdx * cdx + cdy * cdy) * (adx * bdy - bdx * ady);
        }

        private bool OnSegment(int inA, int inB, int inP)
        {
            if (Orient(inA, inB, inP) != 0) return false;
            double tDx = xs[inB] - xs[inA], tDy = ys[inB] - ys[inA];
            double tDot = (xs[inP] - xs[inA]) * tDx + (ys[inP] - ys[inA]) * tDy;
            return tDot > 0 && tDot < tDx * tDx + tDy * tDy;
        }

        /// <summary>
        /// Even-odd ray test of the point against one ring.
        /// </summary>
        private bool Contains(int[] inRing, double inX, double inY)
        {
            bool tInside = false;
            for (int i = 0, j = inRing.Length - 1; i < inRing.Length; j = i++)
            {
                double yi = ys[inRing[i]], yj = ys[inRing[j]];
                if ((yi > inY) != (yj > inY) && inX < (xs[inRing[j]] - xs[inRing[i]]) * (inY - yi) / (yj - yi) + xs[inRing[i]])
                {
                    tInside = !tInside;
                }
            }
            return tInside;
        }

        #endregion

        /// <summary>
        /// Spreads edge keys over the hash range: neighbouring points often have close indices, and the
        /// default long hash (high ^ low) would pile their edges into few buckets.
        /// </summary>
        private sealed class EdgeComparer : IEqualityComparer<long>
        {
            public static readonly EdgeComparer Instance = new EdgeComparer();

            public bool Equals(long inA, long inB) => inA == inB;

            public int GetHashCode(long inKey) => (int)(((ulong)inKey * 0x9E3779B97F4A7C15UL) >> 32);
        }
    }
}
