using System.Collections.Generic;

namespace Poly2Tri
{
  /// <summary>
  /// Supported triangulation algorithms
  /// </summary>
  public enum TriangulationAlgorithm
  {
    /// <summary>
    /// Sweep-line Delaunay is the only algorithm offered.
    /// </summary>
    DTSweep
  }

  /// <summary>
  /// How should the triangulation algorithm regard constrained edges?
  /// </summary>
  public enum TriangulationMode
  {
    /// <summary>
    /// Use all edges but no constraint, i.e: edges can be flip-flop
    /// </summary>
    Unconstrained,

    /// <summary>
    /// Edges can be added only once, edges can be flipped if they are not constraints
    /// </summary>
    Constrained,

    /// <summary>
    /// A 2d polygon which could contain holes
    /// </summary>
    Polygon
  }

  /// <summary>
  /// Input that a triangulation fills. Triangles are added through AddTriangle or AddTriangles and
  /// reset with ClearTriangles.
  /// </summary>
  public interface Triangulatable
  {
    void Prepare( TriangulationContext inTriangulationContext );

    IList<TriangulationPoint> Points { get; }
    IList<DelaunayTriangle> Triangles { get; }

    void AddTriangle( DelaunayTriangle inTriangle );
    void AddTriangles( IList<DelaunayTriangle> inTriangleList );
    void ClearTriangles();

    /// <summary>
    /// Tells the algorithm how to treat this input's edges.
    /// </summary>
    TriangulationMode TriangulationMode { get; }
  }
}
