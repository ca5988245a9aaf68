// Stand-in for Poly2Tri's Polygon (third-party, not served by NuGet): only the members GalriVo.Geometry
// calls, plus what the present Triangulatable interface (src/Poly2Tri/TriangulationContext.cs) asks.
using System.Collections.Generic;

namespace Poly2Tri
{
    /// <summary>
    /// An outline with optional holes and Steiner points; <see cref="P2T.Triangulate"/> fills Triangles.
    /// </summary>
    public class Polygon : Triangulatable
    {
        private readonly List<TriangulationPoint> points;
        private readonly List<TriangulationPoint> steinerPoints = new List<TriangulationPoint>();
        private readonly List<DelaunayTriangle> triangles = new List<DelaunayTriangle>();
        private List<Polygon> holes;

        /// <summary>
        /// The outline, in order; the last point joins back to the first.
        /// </summary>
        public Polygon(IEnumerable<TriangulationPoint> inPoints)
        {
            points = new List<TriangulationPoint>(inPoints);
        }

        public IList<TriangulationPoint> Points => points;

        /// <summary>
        /// Null until a hole is added.
        /// </summary>
        public IList<Polygon> Holes => holes;

        public IList<DelaunayTriangle> Triangles => triangles;

        public TriangulationMode TriangulationMode => TriangulationMode.Polygon;

        public void AddHole(Polygon inPolygon)
        {
            (holes = holes ?? new List<Polygon>()).Add(inPolygon);
        }

        /// <summary>
        /// Adds inner points the triangles must use (those outside the polygon or in a hole are dropped).
        /// </summary>
        public void AddSteinerPoints(List<TriangulationPoint> inPoints)
        {
            steinerPoints.AddRange(inPoints);
        }

        public void Prepare(TriangulationContext inTriangulationContext)
        {
            inTriangulationContext.AddRing(points, false);
            if (holes != null)
            {
                foreach (Polygon tHole in holes)
                {
                    inTriangulationContext.AddRing(tHole.points, true);
                }
            }
            inTriangulationContext.AddPoints(steinerPoints);
        }

        public void AddTriangle(DelaunayTriangle inTriangle)
        {
            triangles.Add(inTriangle);
        }

        public void AddTriangles(IList<DelaunayTriangle> inTriangleList)
        {
            triangles.AddRange(inTriangleList);
        }

        public void ClearTriangles()
        {
            triangles.Clear();
        }
    }
}
