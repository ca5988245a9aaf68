namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
  /// <summary>
  /// A triangle.
  /// </summary>
  /// <remarks>
  /// Triangles are oriented counterClockwise.
  /// </remarks>
  internal interface ITriangle
  {
    /// <summary>
    /// Gets or sets the triangle ID (for output).
    /// </summary>
    /// <value>The triangle ID.</value>
    int ID { get; set; }

    /// <summary>
    /// Gets or sets the region label (for output).
    /// </summary>
    /// <value>The region label.</value>
    int Label { get; set; }

    /// <summary>
    /// Gets or sets the area constraint (for meshing).
    /// </summary>
    /// <value>The area constraint.</value>
    double Area { get; set; }

    /// <summary>
    /// Gets a vertex of the triangle.
    /// </summary>
    /// <param name="index">The index of the vertex (0, 1, or 2).</param>
    /// <remarks>
    /// The output vertices of a triangle are in counterclockwise order. 
    /// Vertex indices: 0, 1 and 2.
    /// </remarks>
    Vertex GetVertex(int index);

    /// <summary>
    /// Gets the ID of the given triangle node.
    /// </summary>
    /// <param name="index">Local triangle node index (0, 1 or 2).</param>
    /// <returns>ID of the triangle node at given local (0, 1 or 2) triangle index.</returns>
    int GetVertexID(int index);

    /// <summary>
    /// Gets the neighbor opposite the given vertex.
    /// </summary>
    /// <param name="index">Local index of the vertex (0, 1 or 2).</param>
    /// <returns>The id of the neighbor opposite the vertex.</returns>
    /// <remarks>
    /// Passing a zero index will return the neighbor truly opposite 
    /// the first vertex, etc.
    /// </remarks>
    ITriangle GetNeighbor(int index);

    /// <summary>
    /// Gets the ID of the neighbor opposite the given vertex.
    /// </summary>
    /// <param name="index">Local index of the vertex (0, 1 or 2).</param>
    /// <returns>The id of the neighbor opposite the vertex.</returns>
    /// <remarks>
    /// Passing a zero index will return the neighbor truly opposite 
    /// the first vertex, etc.
    /// </remarks>
    int GetNeighborID(int index);

    /// <summary>
    /// Gets an adjoining subsegment of a triangle.
    /// </summary>
    /// <param name="index">Local index of the subseg (0, 1, or 2)</param>
    /// <returns>The subsgement described</returns>
    ISegment GetSegment(int index);
  }
}
