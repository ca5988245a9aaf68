/*
 * Builds a triangle half-edge structure from an indexed triangle list so that the vertices
 * adjacent to any vertex can be listed. The constructor creates one Edge per index, then
 * AddTriangle wires up each triangle's three edges. It pairs each edge with an existing opposite
 * edge, links it into the list of edges leaving its start vertex, and closes the triangle's Next
 * cycle. For each vertex index, the vertices list holds the head of that outgoing list, or null
 * when no triangle uses the vertex. GetNeighborVerts, GetVertex and IsCoallesced only read this
 * structure once it is built.
 */
namespace GalriVo.Geometry.Algos.PlaneFinder
{
  using GalriVo.Base.Geometry;
  using GalriVo.Geometry.Meshes.Readers;
  using System.Collections.Generic;

  /// <summary>
  /// Edge data structure.
  /// </summary>
  sealed class Edge
  {
    /// <summary>
    /// Index of the vertex this half-edge starts from; the edge ends at Next.Vertex.
    /// </summary>
    private int vertex;

    /// <summary>
    /// Next half-edge of the same triangle; a triangle's three edges form a cycle.
    /// </summary>
    private Edge next;

    /// <summary>
    /// Next half-edge leaving the same start vertex. These form a singly linked list whose head is
    /// held in HalfEdgeMesh.vertices, and null ends the list.
    /// </summary>
    private Edge nextVertexEdge;

    /// <summary>
    /// Opposite half-edge, running the other way in a neighbouring triangle. It is null on an open
    /// boundary, or when that opposite edge was already paired with another edge.
    /// </summary>
    private Edge pair;

    /// <summary>
    /// Constructor.
    /// </summary>
    public Edge()
    {
      vertex = 0;
      next = null;
      nextVertexEdge = null;
      pair = null;
    }

    public int Vertex
    {
      get
      {
        return vertex;
      }

      set
      {
        vertex = value;
      }
    }

    public Edge Next
    {
      get
      {
        return next;
      }

      set
      {
        next = value;
      }
    }

    public Edge NextVertexEdge
    {
      get
      {
        return nextVertexEdge;
      }

      set
      {
        nextVertexEdge = value;
      }
    }

    public Edge Pair
    {
      get
      {
        return pair;
      }

      set
      {
        pair = value;
      }
    }

    /// <summary>
    /// Walks the outgoing list from this edge and yields each entry's Next, whose Vertex is the far
    /// end of that outgoing edge. The recursion nests one iterator for each remaining list entry.
    /// </summary>
    public IEnumerable<Edge> VertexNeighbors()
    {
      yield return this.Next;
      if (this.NextVertexEdge == null)
        yield break;

      foreach (Edge variable in this.NextVertexEdge.VertexNeighbors())
      {
        yield return variable;
      }
    }
  }

  /// <summary>
  /// Half-edge mesh data structure.
  /// </summary>
  sealed class HalfEdgeMesh
  {
    private static int VERTICES_PER_TRIANGLE = 3;
    
    private List<Edge> edges;

    private List<Edge> vertices;

    /// <summary>
    /// Constructor.
    /// </summary>
    public HalfEdgeMesh(int inMeshId, int inVerticesCount, int inIndicesCount, IMeshFReader inReader)
    {
      // One edge per index: edges i, i + 1 and i + 2 belong to the triangle read at index i.
      edges = new List<Edge>(inIndicesCount);

      for (int i = 0; i < inIndicesCount; i++)
      {
        edges.Add(new Edge());
      }

      vertices = new List<Edge>(inVerticesCount);

      for (int i = 0; i < inVerticesCount; i++)
      {
        // Every vertex starts with no outgoing edge; AddTriangle fills in the heads.
        vertices.Add(null);
      }

      // Steps by three. inIndicesCount must be a multiple of three, or edges[i + 1] or edges[i +
      // 2] is out of range and throws.
      for (int i = 0; i < inIndicesCount; i += VERTICES_PER_TRIANGLE)
      {
        int x, y, z;

        inReader.GetTriangleIndices(inMeshId, i, out x, out y, out z);

        Edge edge1 = edges[i];

        Edge edge2 = edges[i + 1];

        Edge edge3 = edges[i + 2];

        this.AddTriangle(x, y, z, edge1, edge2, edge3);
      }
    }

    /// <summary>
    /// Returns the start vertex of the vertex's head edge, or the index itself when no triangle
    /// uses the vertex. Construction sets each head's Vertex to its own index, so a different value
    /// appears only after Edge.Vertex is reassigned.
    /// </summary>
    public int GetVertex(int inVertex)
    {
      Edge edge = vertices[inVertex];
      if (edge == null)
        return inVertex;

      return edge.Vertex;
    }

    /// <summary>
    /// Yields edges whose Vertex is a neighbour of the given vertex, so callers read Vertex. Only
    /// neighbours reached by an edge leaving this vertex appear; on an open boundary, a neighbour
    /// joined only by an incoming edge is not yielded.
    /// </summary>
    public IEnumerable<Edge> GetNeighborVerts(int inVertexIndex)
    {
      Edge edge = vertices[inVertexIndex];
      if (edge == null)
        yield break;

      foreach (Edge variable in edge.VertexNeighbors())
      {
        yield return variable;
      }
    }

    /// <summary>
    /// True when GetVertex would map this index to a different vertex. An unused vertex gives
    /// false.
    /// </summary>
    public bool IsCoallesced(int inVertexIndex)
    {
      if (vertices[inVertexIndex] == null)
      {
        return false;
      }

      return !(vertices[inVertexIndex].Vertex == inVertexIndex);
    }

    /// <summary>
    /// Edge 1 runs from vertex1 to vertex2, edge 2 from vertex2 to vertex3, and edge 3 from vertex3
    /// to vertex1. Returns false when an opposite edge was found already paired, meaning more than
    /// two triangles share that edge.
    /// </summary>
    private bool AddTriangle(int vertex1, int vertex2, int vertex3, Edge ioEdge1, Edge ioEdge2, Edge ioEdge3)
    {
      bool nonManifold = false;

      ioEdge1.Vertex = vertex1;

      // Looks among the edges leaving vertex2 for one ending at vertex1, which is the opposite of
      // edge 1. All three lookups run before the new edges join the vertex lists, because their
      // Next is still null and FindExistingEdge dereferences Next.
      Edge edge = FindExistingEdge(vertices[vertex2], vertex1);
      if (edge != null && edge.Pair == null)
      {
        ioEdge1.Pair = edge;
        edge.Pair = ioEdge1;
      }
      else if (edge != null)
      {
        nonManifold = true;
      }

      ioEdge2.Vertex = vertex2;

      edge = FindExistingEdge(vertices[vertex3], vertex2);
      if (edge != null && edge.Pair == null)
      {
        ioEdge2.Pair = edge;
        edge.Pair = ioEdge2;
      }
      else if (edge != null)
      {
        nonManifold = true;
      }

      ioEdge3.Vertex = vertex3;

      edge = FindExistingEdge(vertices[vertex1], vertex3);
      if (edge != null && edge.Pair == null)
      {
        ioEdge3.Pair = edge;
        edge.Pair = ioEdge3;
      }
      else if (edge != null)
      {
        nonManifold = true;
      }

      // Inserts the new edge just after the existing head, so the first edge added for a vertex
      // stays its head. With no head yet, the new edge becomes the head.
      Edge edge2 = vertices[vertex1];
      if (edge2 != null)
      {
        ioEdge1.NextVertexEdge = edge2.NextVertexEdge;
        edge2.NextVertexEdge = ioEdge1;
      }
      else
      {
        vertices[vertex1] = ioEdge1;
      }

      edge2 = vertices[vertex2];
      if (edge2 != null)
      {
        ioEdge2.NextVertexEdge = edge2.NextVertexEdge;
        edge2.NextVertexEdge = ioEdge2;
      }
      else
      {
        vertices[vertex2] = ioEdge2;
      }

      edge2 = vertices[vertex3];
      if (edge2 != null)
      {
        ioEdge3.NextVertexEdge = edge2.NextVertexEdge;
        edge2.NextVertexEdge = ioEdge3;
      }
      else
      {
        vertices[vertex3] = ioEdge3;
      }

      // Next is set only after every lookup above. From here on, each linked edge has a non-null
      // Next, which FindExistingEdge relies on.
      ioEdge1.Next = ioEdge2;
      ioEdge2.Next = ioEdge3;
      ioEdge3.Next = ioEdge1;

      return !nonManifold;
    }

    /// <summary>
    /// Follows the outgoing list from inEdge and returns the first edge whose end vertex is
    /// inEndIndex, or null for an empty list or no match.
    /// </summary>
    private Edge FindExistingEdge(Edge inEdge, int inEndIndex)
    {
      while (inEdge != null)
      {
        if (inEdge.Next.Vertex == inEndIndex)
          return inEdge;

        inEdge = inEdge.NextVertexEdge;
      }

      return null;
    }
  }
}
