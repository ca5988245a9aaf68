// Stand-in for Triangle.NET's Point and Vertex (third-party, not served by NuGet): only the members
// GalriVo.Geometry calls.
namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
    /// <summary>
    /// A 2D point. The lower-case fields are read directly by the mesh makers.
    /// </summary>
    internal class Point
    {
        internal int id;
        internal int label;
        internal double x;
        internal double y;

        public Point(double inX, double inY)
        {
            x = inX;
            y = inY;
        }

        /// <summary>
        /// Index of the point in its mesh (0..Vertices.Count-1).
        /// </summary>
        public int ID => id;

        public double X => x;

        public double Y => y;
    }

    /// <summary>
    /// A mesh or input vertex.
    /// </summary>
    internal class Vertex : Point
    {
        public Vertex(double inX, double inY)
            : base(inX, inY)
        {
        }
    }
}
