using System;

namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
  /// <summary>
  /// Planar straight line graph segment, used as input for 
  /// the <see cref="T:TriangleNet.Meshing.IMesher" /> class.
  /// </summary>
  internal interface ISegment : IEdge
  {
    /// <summary>
    /// Gets direct access to the segments vertices.
    /// </summary>
    /// <param name="index">Vertex index (0 or 1).</param>
    Vertex GetVertex(int index);

    /// <summary>
    /// Gets the adjacent triangle.
    /// </summary>
    /// <returns>The triangle with "orientation" attached, 
    /// as defined in <see cref="M:TriangleNet.Triangle.GetNeighbor(System.Int32)" />.</returns>
    ITriangle GetTriangle(int index);
  }
}
