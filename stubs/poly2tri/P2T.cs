// Stand-in for Poly2Tri's P2T and TriangulationContext (third-party, not served by NuGet): only the members
// GalriVo.Geometry calls (P2T.Triangulate) and what Triangulatable.Prepare needs. The triangulation is done
// by the Triangle.NET stand-in's constrained Delaunay engine (stubs/triangle-net/ConstrainedDelaunay.cs),
// not by Poly2Tri's sweep.
using System.Collections.Generic;
using GalriVo.Geometry.Algos.TriangleNet;

namespace Poly2Tri
{
    /// <summary>
    /// Entry point.
    /// </summary>
    public static class P2T
    {
        /// <summary>
        /// Replaces the input's triangles by a constrained Delaunay triangulation of its outline, holes
        /// and Steiner points: every outline edge is a triangle edge, nothing lies outside the outline
        /// or inside a hole. Throws on input that can't be triangulated (fewer than 3 points, no area).
        /// </summary>
        public static void Triangulate(Triangulatable inTriangulatable)
        {
            var tContext = new TriangulationContext();
            inTriangulatable.ClearTriangles();
            inTriangulatable.Prepare(tContext);
            inTriangulatable.AddTriangles(tContext.Triangulate());
        }
    }

    /// <summary>
    /// What an input hands to the triangulation: rings (outline or hole) and free points.
    /// </summary>
    public class TriangulationContext
    {
        private readonly List<TriangulationPoint> points = new List<TriangulationPoint>();
        private readonly Dictionary<(double, double), int> indices = new Dictionary<(double, double), int>();
        private readonly List<int[]> outers = new List<int[]>();
        private readonly List<int[]> holes = new List<int[]>();

        /// <summary>
        /// Adds a closed ring whose edges the triangles must keep; its inside is filled, or left empty for
        /// a hole.
        /// </summary>
        public void AddRing(IList<TriangulationPoint> inRing, bool inHole)
        {
            var tRing = new int[inRing.Count];
            for (int i = 0; i < tRing.Length; i++)
            {
                tRing[i] = IndexOf(inRing[i]);
            }
            (inHole ? holes : outers).Add(tRing);
        }

        public void AddPoints(IEnumerable<TriangulationPoint> inPoints)
        {
            foreach (TriangulationPoint tPoint in inPoints)
            {
                IndexOf(tPoint);
            }
        }

        internal List<DelaunayTriangle> Triangulate()
        {
            var tXs = points.ConvertAll(p => p.X);
            var tYs = points.ConvertAll(p => p.Y);
            var tEngine = new ConstrainedDelaunay(tXs, tYs);
            foreach (int[] tRing in outers)
            {
                tEngine.InsertRing(tRing, 0);
            }
            foreach (int[] tRing in holes)
            {
                tEngine.InsertRing(tRing, 0);
            }
            tEngine.KeepInside(outers, holes);
            var tResult = new List<DelaunayTriangle>();
            foreach (int t in tEngine.Triangles)
            {
                tResult.Add(new DelaunayTriangle(points[tEngine.Corner(t, 0)], points[tEngine.Corner(t, 1)], points[tEngine.Corner(t, 2)]));
            }
            return tResult;
        }

        /// <summary>
        /// Points at equal coordinates are one triangulation point (the first object given).
        /// </summary>
        private int IndexOf(TriangulationPoint inPoint)
        {
            if (!indices.TryGetValue((inPoint.X, inPoint.Y), out int tIndex))
            {
                tIndex = points.Count;
                indices.Add((inPoint.X, inPoint.Y), tIndex);
                points.Add(inPoint);
            }
            return tIndex;
        }
    }
}
