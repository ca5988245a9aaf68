/*
 * Two xUnit tests triangulate the same 10 x 10 square with a 4 x 4 hole, once with Triangle.NET's
 * Polygon and QualityMesher and once with Poly2Tri. Both read the shared Outer and Hole coordinate
 * arrays. Each test sums the triangle areas with the Area helper, uses InHole to reject any
 * triangle whose centroid falls inside the hole, and then checks the total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Geometry.Algos.TriangleNet.Geometry;
using GalriVo.Geometry.Algos.TriangleNet.Meshing;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// The Triangle.NET and Poly2Tri stand-ins (stubs/) through the entry points the mesh makers call:
    /// a 10 x 10 square with a 4 x 4 square hole must give triangles covering exactly 100 - 16.
    /// </summary>
    public class TriangulationTests
    {
        private static readonly double[][] Outer = { new[] { 0d, 0d }, new[] { 10d, 0d }, new[] { 10d, 10d }, new[] { 0d, 10d } };
        /// <summary>
        /// Hole runs clockwise, (3,3) up to (3,7) then right to (7,7), which is the opposite
        /// winding to the counter-clockwise Outer.
        /// </summary>
        private static readonly double[][] Hole = { new[] { 3d, 3d }, new[] { 3d, 7d }, new[] { 7d, 7d }, new[] { 7d, 3d } };

        private static double Area(double ax, double ay, double bx, double by, double cx, double cy)
        {
            // This is half the cross product of AB and AC, so it is signed and positive for
            // counter-clockwise corners; for (0,0), (10,0), (10,10) it gives 0.5 * (10*10 - 0*10)
            // = 50.
            return 0.5 * ((bx - ax) * (cy - ay) - (by - ay) * (cx - ax));
        }

        /// <summary>
        /// The comparisons are strict, so a point lying exactly on a hole edge such as x = 3 does
        /// not count as inside.
        /// </summary>
        private static bool InHole(double x, double y) => x > 3 && x < 7 && y > 3 && y < 7;

        [Fact]
        public void TriangleNetPolygonWithHoleAndSteinerPointsIsMeshedAroundTheHole()
        {
            // As BaseBrepMeshMaker.Triangulate builds it: outer contour, hole contour, free points.
            var tPolygon = new Polygon(10);
            tPolygon.Add(new Contour(Outer.Select(p => new Vertex(p[0], p[1])), 1));
            tPolygon.AddHole(new Contour(Hole.Select(p => new Vertex(p[0], p[1])), 2));
            // The point (1.5, 1.5) lies in the meshed region, while (5, 5) lies inside the hole.
            tPolygon.Add(new Vertex(1.5, 1.5));
            tPolygon.Add(new Vertex(5, 5));
            IMesh tMesh = tPolygon.Triangulate(new ConstraintOptions { ConformingDelaunay = false, SegmentSplitting = 2 }, new QualityMesher());

            double tTotal = 0;
            foreach (var tTriangle in tMesh.Triangles)
            {
                Vertex a = tTriangle.GetVertex(0), b = tTriangle.GetVertex(1), c = tTriangle.GetVertex(2);
                double tArea = Area(a.X, a.Y, b.X, b.Y, c.X, c.Y);
                // Because Area is signed, this requires every Triangle.NET triangle to be
                // counter-clockwise.
                Assert.True(tArea > 0);
                Assert.False(InHole((a.X + b.X + c.X) / 3, (a.Y + b.Y + c.Y) / 3));
                tTotal += tArea;
            }
            // A precision of 9 rounds both values to nine decimals, so the summed areas must match
            // almost exactly.
            Assert.Equal(84, tTotal, 9);
            // The free point inside is used, the one in the hole is not; IDs index Vertices.
            Assert.Contains(tMesh.Vertices, v => v.X == 1.5 && v.Y == 1.5);
            Assert.DoesNotContain(tMesh.Vertices, v => v.X == 5 && v.Y == 5);
            // Sorting makes the order irrelevant, so any gap or duplicate ID fails the test.
            Assert.Equal(Enumerable.Range(0, tMesh.Vertices.Count), tMesh.Vertices.Select(v => v.ID).OrderBy(i => i));
        }

        [Fact]
        public void Poly2TriPolygonWithHoleIsTriangulatedAroundTheHoleWithTheInputPoints()
        {
            // As BaseBrepMeshMaker.Triangulate(Poly2Tri.Polygon, ...) does: AddHole, then P2T.Triangulate.
            var tOuter = new Poly2Tri.Polygon(Outer.Select(p => new Poly2Tri.PolygonPoint(p[0], p[1])));
            var tHole = new Poly2Tri.Polygon(Hole.Select(p => new Poly2Tri.PolygonPoint(p[0], p[1])));
            tOuter.AddHole(tHole);
            Poly2Tri.P2T.Triangulate(tOuter);

            // Collecting both contours' points lets the test require every triangle corner to be
            // an input point.
            var tInputs = new HashSet<Poly2Tri.TriangulationPoint>(tOuter.Points.Concat(tHole.Points));
            double tTotal = 0;
            foreach (var tTriangle in tOuter.Triangles)
            {
                var a = tTriangle.Points._0;
                var b = tTriangle.Points._1;
                var c = tTriangle.Points._2;
                Assert.True(tInputs.Contains(a) && tInputs.Contains(b) && tInputs.Contains(c));
                Assert.False(InHole((a.X + b.X + c.X) / 3, (a.Y + b.Y + c.Y) / 3));
                // Poly2Tri's winding is not asserted, so the absolute area is used.
                tTotal += Math.Abs(Area(a.X, a.Y, b.X, b.Y, c.X, c.Y));
            }
            // With 8 vertices and 1 hole and no added points, the count is 8 + 2*1 - 2 = 8
            // triangles.
            Assert.Equal(8, tOuter.Triangles.Count);
            Assert.Equal(84, tTotal, 9);
        }
    }
}
