// Stand-in for Triangle.NET's Edge, SubSegment and Rectangle (third-party, not served by NuGet): what the
// IMesh interface (src/Algos/TriangleNet/Meshing/IMesh.cs) names; no GalriVo code reads them yet.
namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
    /// <summary>
    /// A mesh edge between two vertex IDs; Label is the segment label, 0 for an inner edge.
    /// </summary>
    internal class Edge : IEdge
    {
        public Edge(int inP0, int inP1, int inLabel)
        {
            P0 = inP0;
            P1 = inP1;
            Label = inLabel;
        }

        public int P0 { get; }

        public int P1 { get; }

        public int Label { get; }
    }

    /// <summary>
    /// A mesh edge lying on an input contour.
    /// </summary>
    internal class SubSegment : Edge
    {
        public SubSegment(int inP0, int inP1, int inLabel)
            : base(inP0, inP1, inLabel)
        {
        }
    }

    /// <summary>
    /// Axis-aligned bounds.
    /// </summary>
    internal class Rectangle
    {
        public Rectangle(double inLeft, double inBottom, double inRight, double inTop)
        {
            Left = inLeft;
            Bottom = inBottom;
            Right = inRight;
            Top = inTop;
        }

        public double Left { get; }

        public double Bottom { get; }

        public double Right { get; }

        public double Top { get; }
    }
}
