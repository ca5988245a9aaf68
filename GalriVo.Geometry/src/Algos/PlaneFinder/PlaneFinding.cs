namespace GalriVo.Geometry.Algos.PlaneFinder
{
  using System;
  using System.Collections.Generic;
  using GalriVo.Base.Geometry;
  using GalriVo.Geometry.Meshes.Readers;

  /// <summary>
  /// Finds the planar regions of the first mesh of a reader: vertices linked by the mesh edges are
  /// grown into a region while their normals stay within a few degrees of the seed's normal and
  /// they stay close to the seed's plane; each region is then fitted by PCA.
  /// </summary>
  class PlaneFinding
  {
    /// <summary>
    /// Angle, in degrees, under which two vertex normals belong to the same plane.
    /// </summary>
    private const float MaxNormalAngleDegrees = 5.0f;

    /// <summary>
    /// Distance from the seed plane allowed for a vertex, as a fraction of the diagonal of the mesh box.
    /// </summary>
    private const float RelativeDistanceTolerance = 1e-3f;

    public PlaneFinding()
    {
      MinVertsPerPlane = 3;
      MinimumPlaneSize = 0.0f;
    }

    /// <summary>
    /// Regions with fewer vertices are not planes.
    /// </summary>
    public int MinVertsPerPlane { get; set; }

    /// <summary>
    /// Regions whose triangles cover a smaller area are not planes.
    /// </summary>
    public float MinimumPlaneSize { get; set; }

    /// <summary>
    /// Searches the planes of the first mesh of the reader.
    /// </summary>
    /// <returns>The planes found, with their vertex indices and fitted equations; empty when none.</returns>
    public List<PlaneData> SearchPlanes(IMeshFReader inReader)
    {
      var planes = new List<PlaneData>();
      if (inReader.GetMeshListSize() == 0)
        return planes;

      const int meshId = 0;
      int vertexCount = inReader.GetVertexListSize(meshId);
      int indexCount = inReader.GetTriangleIndicesListSize(meshId) / 3 * 3;
      if (vertexCount == 0 || indexCount == 0)
        return planes;

      var positions = new PointF[vertexCount];
      for (int i = 0; i < vertexCount; i++)
        inReader.GetPosition(meshId, i, out positions[i]);

      // Vertex normals: sum of the normals of the triangles around each vertex, weighted by area.
      var normals = new VectorF[vertexCount];
      var min = new VectorF(float.MaxValue, float.MaxValue, float.MaxValue);
      var max = new VectorF(float.MinValue, float.MinValue, float.MinValue);
      for (int i = 0; i < vertexCount; i++)
      {
        PointF p = positions[i];
        min = new VectorF(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y), Math.Min(min.Z, p.Z));
        max = new VectorF(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y), Math.Max(max.Z, p.Z));
      }
      for (int i = 0; i < indexCount; i += 3)
      {
        inReader.GetTriangleIndices(meshId, i, out int a, out int b, out int c);
        VectorF n = (positions[a] | positions[b]) ^ (positions[a] | positions[c]);
        normals[a] = normals[a] + n;
        normals[b] = normals[b] + n;
        normals[c] = normals[c] + n;
      }
      for (int i = 0; i < vertexCount; i++)
      {
        float norm = normals[i].Norm;
        normals[i] = norm > 0.0f ? normals[i] * (1.0f / norm) : VectorF.V0;
      }

      float distanceTolerance = Math.Max(1e-6f, RelativeDistanceTolerance * (max - min).Norm);
      float minCos = (float)Math.Cos(MaxNormalAngleDegrees * Math.PI / 180.0);

      var mesh = new HalfEdgeMesh(meshId, vertexCount, indexCount, inReader);
      var visited = new bool[vertexCount];
      var region = new List<int>();
      var queue = new Queue<int>();

      for (int seed = 0; seed < vertexCount; seed++)
      {
        if (visited[seed] || normals[seed].SqrNorm == 0.0f)
          continue;

        VectorF seedNormal = normals[seed];
        PointF seedPoint = positions[seed];
        region.Clear();
        queue.Clear();
        visited[seed] = true;
        queue.Enqueue(seed);
        while (queue.Count > 0)
        {
          int v = queue.Dequeue();
          region.Add(v);
          foreach (Edge edge in mesh.GetNeighborVerts(v))
          {
            int u = edge.Vertex;
            if (visited[u])
              continue;
            if (normals[u] * seedNormal < minCos)
              continue;
            if (Math.Abs((seedPoint | positions[u]) * seedNormal) > distanceTolerance)
              continue;
            visited[u] = true;
            queue.Enqueue(u);
          }
        }

        if (region.Count < MinVertsPerPlane)
          continue;

        var plane = new PlaneData(planes.Count, seed, seedNormal);
        for (int i = 0; i < region.Count; i++)
          plane.AddVertex(positions[region[i]]);

        var pca = new PCAHelper();
        pca.Mean = plane.GetMean();
        for (int i = 0; i < region.Count; i++)
          pca.AddVertex(positions[region[i]]);
        pca.Solve();
        plane.SetPlaneEquationData(pca.GetPlaneEquation(), pca.Tangent);

        plane.ResetCountAndSum();
        for (int i = 0; i < region.Count; i++)
          plane.AddVertexAndUpdateBounds(positions[region[i]], region[i]);

        if (MinimumPlaneSize > 0.0f && GetArea(plane, positions, meshId, indexCount, inReader) < MinimumPlaneSize)
          continue;

        planes.Add(plane);
      }

      return planes;
    }

    /// <summary>
    /// Gets, for each plane, the numbers of the triangles of the mesh whose three vertices belong to the plane.
    /// </summary>
    public static List<List<int>> FindTriangleIndices(int inMeshId, IMeshFReader inReader, List<PlaneData> inPlanes)
    {
      var result = new List<List<int>>(inPlanes.Count);
      int indexCount = inReader.GetTriangleIndicesListSize(inMeshId) / 3 * 3;
      for (int p = 0; p < inPlanes.Count; p++)
      {
        var triangles = new List<int>();
        HashSet<int> vertices = inPlanes[p]?.VertexIndices;
        if (vertices != null)
        {
          for (int i = 0; i < indexCount; i += 3)
          {
            inReader.GetTriangleIndices(inMeshId, i, out int a, out int b, out int c);
            if (vertices.Contains(a) && vertices.Contains(b) && vertices.Contains(c))
              triangles.Add(i / 3);
          }
        }
        result.Add(triangles);
      }
      return result;
    }

    private static float GetArea(PlaneData inPlane, PointF[] inPositions, int inMeshId, int inIndexCount, IMeshFReader inReader)
    {
      float area = 0.0f;
      for (int i = 0; i < inIndexCount; i += 3)
      {
        inReader.GetTriangleIndices(inMeshId, i, out int a, out int b, out int c);
        if (inPlane.VertexIndices.Contains(a) && inPlane.VertexIndices.Contains(b) && inPlane.VertexIndices.Contains(c))
          area += 0.5f * ((inPositions[a] | inPositions[b]) ^ (inPositions[a] | inPositions[c])).Norm;
      }
      return area;
    }
  }
}
