// Stand-in for Triangle.NET's QualityMesher, ConstraintOptions and QualityOptions (third-party, not served
// by NuGet): only the members GalriVo.Geometry calls. Callers pass no quality options and ask for a
// constrained (not conforming) Delaunay triangulation: segments are never split, so SegmentSplitting has
// nothing to limit; ConformingDelaunay = true is refused. QualityOptions only carries MaximumArea for
// IMesh.Refine, which no caller uses; minimum angles are not honoured.
using System;
using System.Collections.Generic;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;

namespace GalriVo.Geometry.Algos.TriangleNet.Meshing
{
    /// <summary>
    /// How segments are treated.
    /// </summary>
    internal class ConstraintOptions
    {
        /// <summary>
        /// True would ask for Steiner points on segments until every triangle is Delaunay; not done here.
        /// </summary>
        public bool ConformingDelaunay { get; set; }

        /// <summary>
        /// How deep segments may be split by refinement; this mesher never splits them.
        /// </summary>
        public int SegmentSplitting { get; set; }
    }

    /// <summary>
    /// Refinement limits for <see cref="IMesh.Refine"/>.
    /// </summary>
    internal class QualityOptions
    {
        /// <summary>
        /// Largest triangle area allowed; 0 or less means no limit.
        /// </summary>
        public double MaximumArea { get; set; }
    }

    /// <summary>
    /// Meshes polygons; one instance per thread (it keeps no state between calls).
    /// </summary>
    internal class QualityMesher
    {
        /// <summary>
        /// Constrained Delaunay triangulation of the polygon: every contour edge is a mesh edge, the
        /// triangles inside a contour and outside every hole are kept, free points inside become vertices.
        /// Throws on input that can't be meshed.
        /// </summary>
        internal IMesh Triangulate(Polygon inPolygon, ConstraintOptions inOptions)
        {
            if (inOptions != null && inOptions.ConformingDelaunay)
            {
                throw new NotSupportedException("Conforming Delaunay meshing is not available.");
            }
            // Equal coordinates make one mesh point.
            var tIndices = new Dictionary<(double, double), int>();
            var tXs = new List<double>();
            var tYs = new List<double>();
            var tLabels = new List<int>();
            int IndexOf(Vertex inVertex)
            {
                if (!tIndices.TryGetValue((inVertex.x, inVertex.y), out int tIndex))
                {
                    tIndex = tXs.Count;
                    tIndices.Add((inVertex.x, inVertex.y), tIndex);
                    tXs.Add(inVertex.x);
                    tYs.Add(inVertex.y);
                    tLabels.Add(inVertex.label);
                }
                return tIndex;
            }
            foreach (Vertex tVertex in inPolygon.Points)
            {
                IndexOf(tVertex);
            }
            var tEngine = new ConstrainedDelaunay(tXs, tYs);
            List<int[]> Rings(IReadOnlyList<Contour> inContours)
            {
                var tRings = new List<int[]>(inContours.Count);
                foreach (Contour tContour in inContours)
                {
                    int[] tRing = tContour.Points.ConvertAll(IndexOf).ToArray();
                    tEngine.InsertRing(tRing, tContour.Label);
                    tRings.Add(tRing);
                }
                return tRings;
            }
            List<int[]> tOuters = Rings(inPolygon.Contours);
            List<int[]> tHoles = Rings(inPolygon.Holes);
            var tHolePoints = new List<Point>();
            foreach (double[] tPoint in tEngine.KeepInside(tOuters, tHoles))
            {
                if (tPoint != null) tHolePoints.Add(new Point(tPoint[0], tPoint[1]));
            }
            return new Mesh(tEngine, tLabels, tHolePoints);
        }
    }
}
