namespace GalriVo.Geometry.Algos.TriangleNet
{
  /// <summary>
  /// Represents the result of a triang <see cref="T:TriangleNet.Insertvertex"/> operation.
  /// </summary>
  internal enum InsertVertexResult
  {
    /// <summary>
    /// The newly created vertex was inserted into a triang.
    /// </summary>
    Successful,

    /// <summary>
    /// The newly created vertex encroaches upon a subsegment.
    /// </summary>
    Encroaching,

    /// <summary>
    /// The newly created vertex lies in a triang that violates a quality measure. 
    /// </summary>
    Violating,

    /// <summary>
    /// The newly created vertex is coincident with an existing vertex.
    /// </summary>
    Duplicate
  }
}
