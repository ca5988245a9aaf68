// Stand-in for Triangle.NET's Contour (third-party, not served by NuGet): only the members
// GalriVo.Geometry calls.
using System.Collections.Generic;

namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
    /// <summary>
    /// A closed ring of vertices (the last one joins back to the first) with a boundary label.
    /// </summary>
    internal class Contour
    {
        public Contour(IEnumerable<Vertex> inPoints, int inMarker)
        {
            Points = new List<Vertex>(inPoints);
            Label = inMarker;
        }

        public List<Vertex> Points { get; }

        public int Label { get; }
    }
}
