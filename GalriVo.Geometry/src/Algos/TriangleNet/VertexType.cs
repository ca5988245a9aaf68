namespace GalriVo.Geometry.Algos.TriangleNet
{
  /// <summary>
  /// Role of a vertex in the mesh. Only DeadVertex marks one outside the mesh.
  /// </summary>
  internal enum VertexType
  {
    /// <summary>
    /// An input vertex.
    /// </summary>
    InputVertex,

    /// <summary>
    /// A vertex on a segment.
    /// </summary>
    SegmentVertex,

    /// <summary>
    /// A free vertex (not on a segment).
    /// </summary>
    FreeVertex,

    /// <summary>
    /// A dead vertex (not inside the mesh).
    /// </summary>
    DeadVertex,

    /// <summary>
    /// A undead vertex is a vertex assigned to a vertices slot. As of now, no
    /// method is known to produce such undead vertices.
    /// </summary>
    UndeadVertex
  }
}
