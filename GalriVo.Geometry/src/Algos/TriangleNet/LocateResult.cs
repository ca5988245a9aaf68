namespace GalriVo.Geometry.Algos.TriangleNet
{
  /// <summary>
  /// Represents the result of a triangle <see cref="M:TriangleNet.Mesh.Locate(TriangleNet.Geometry.Point,TriangleNet.Triangle)"/> operation.
  /// </summary>
  internal enum LocateResult
  {
    /// <summary>
    /// Point is inside the triang.
    /// </summary>
    InTriangle = 0,

    /// <summary>
    /// Point is on some edge of the triangle.
    /// </summary>
    OnEdge = 1,

    /// <summary>
    /// Point is on a already existing vertex.
    /// </summary>
    OnVertex = 2,

    /// <summary>
    /// Point is not in the mesh.
    /// </summary>
    Outside = 3
  }
}
