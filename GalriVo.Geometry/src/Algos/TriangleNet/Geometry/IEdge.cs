namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
  /// <summary>
  /// Endpoints are vertex IDs, not vertex objects. ISegment adds direct vertex access.
  /// </summary>
  internal interface IEdge
  {
    /// <summary>
    /// Gets the edges first vertex ID.
    /// </summary>
    int P0 { get; }

    /// <summary>
    /// Gets the edges second vertex ID.
    /// </summary>
    int P1 { get; }

    /// <summary>
    /// Gets the edges boundary marker.
    /// </summary>
    int Label { get; }
  }
}
