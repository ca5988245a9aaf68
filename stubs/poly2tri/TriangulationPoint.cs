// Stand-in for Poly2Tri's TriangulationPoint and PolygonPoint (third-party, not served by NuGet): only the
// members GalriVo.Geometry calls.
namespace Poly2Tri
{
    /// <summary>
    /// A 2D point of a triangulation. Triangles hand back the very objects given as input.
    /// </summary>
    public class TriangulationPoint
    {
        /// <summary>
        /// Distance under which <see cref="CoincidesWith"/> takes two points as one (the same 1e-5 the
        /// mesh makers merge consecutive loop points with).
        /// </summary>
        private const double CoincidenceDistance = 0.00001;

        public TriangulationPoint(double inX, double inY)
        {
            X = inX;
            Y = inY;
        }

        public double X { get; }

        public double Y { get; }

        public bool CoincidesWith(TriangulationPoint inOther)
        {
            double tDx = X - inOther.X;
            double tDy = Y - inOther.Y;
            return tDx * tDx + tDy * tDy < CoincidenceDistance * CoincidenceDistance;
        }
    }

    /// <summary>
    /// A point of a polygon's outline.
    /// </summary>
    public class PolygonPoint : TriangulationPoint
    {
        public PolygonPoint(double inX, double inY)
            : base(inX, inY)
        {
        }
    }
}
