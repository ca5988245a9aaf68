// Stand-in for Poly2Tri's DelaunayTriangle and FixedArray3 (third-party, not served by NuGet): only the
// members GalriVo.Geometry calls.
namespace Poly2Tri
{
    /// <summary>
    /// Three values read as _0, _1, _2.
    /// </summary>
    public struct FixedArray3<T>
    {
        public T _0;
        public T _1;
        public T _2;
    }

    /// <summary>
    /// A result triangle; its points are the input point objects, counterclockwise.
    /// </summary>
    public class DelaunayTriangle
    {
        public FixedArray3<TriangulationPoint> Points;

        public DelaunayTriangle(TriangulationPoint inP0, TriangulationPoint inP1, TriangulationPoint inP2)
        {
            Points._0 = inP0;
            Points._1 = inP1;
            Points._2 = inP2;
        }
    }
}
