using System.Collections.Generic;

namespace GalriVo.Geometry.Algos.TriangleNet.Geometry
{
  /// <summary>
  /// Planar straight line graph, used as input for the 
  /// <see cref="T:TriangleNet.Meshing.IMesher" />.
  /// </summary>
  internal interface IPolygon
  {
    /// <summary>
    /// Gets the input points.
    /// </summary>
    List<Vertex> Points { get; }

    /// <summary>
    /// Gets the input segments.
    /// </summary>
    List<ISegment> Segments { get; }

    /// <summary>
    /// Gets the input holes.
    /// </summary>
    List<Point> Holes { get; }

    /// <summary>
    /// Gets the input regions.
    /// </summary>
    List<RegionPointer> Regions { get; }

    /// <summary>
    /// Whether the vertices carry boundary markers that should be read and written.
    /// </summary>
    bool HasPointMarkers { get; set; }

    /// <summary>
    /// Whether the segments carry boundary markers that should be read and written.
    /// </summary>
    bool HasSegmentMarkers { get; set; }

    /// <summary>
    /// Get polygons bounding box.
    /// </summary>
    Rectangle Bounds();

    /// <summary>
    /// Add a vertex to the polygon.
    /// </summary>
    /// <returns>
    /// Vertex is added even if it exists in vertex list. To avoid this, 
    /// use <see cref="M:TriangleNet.Tools.Polygon.alreadyHave"/> first.
    /// </returns>
    void Add(Vertex vertex);

    /// <summary>
    /// Add a segment to the polygon.
    /// </summary>
    /// <returns>
    /// Segment is added even if it exist as segment list. To avoid this, 
    /// use <see cref="M:TriangleNet.Tools.Polygon.alreadyHave"/> first.
    /// </returns>
    /// <exception cref="BadSegmentException">Segment is invalid.</exception>
    void Add(ISegment segment, bool insert = false);

    /// <summary>
    /// Places a segment at a given position in the segment list instead of at the end.
    /// </summary>
    void Add(ISegment segment, int index);

    /// <summary>
    /// Add a contour to the polygon. 
    /// </summary>
    void Add(Contour contour);

    /// <summary>
    /// Add a contour to the polygon which defines a hole. 
    /// </summary>
    /// <param name="contour">The contour defining the hole.</param>
    /// <returns>False, if hole point is not unique.</returns>
    bool AddHole(Contour contour);

    /// <summary>
    /// Add a contour to the polygon as a new region.
    /// </summary>
    /// <param name="contour">The region contour.</param>
    /// <param name="hole">A point inside the region.</param>
    void Add(Contour contour, Point hole);
  }
}
