/*
 * Holds a shape's rendering totals: face, triangle and vertex counts plus area and volume. The +
 * operator adds each field pairwise, so stats of several shapes can be summed into one.
 */
namespace GalriVo.Geometry.Shapes
{
  public struct ShapeRenderingStats
  {
    public int FacesCount { get; set; }
    public int TrianglesCount { get; set; }
    public int VertexesCount { get; set; }
    public double Area { get; set; }
    public double Volume { get; set; }

    public static ShapeRenderingStats operator +(ShapeRenderingStats inStats1, ShapeRenderingStats inStats2)
    {
      return new ShapeRenderingStats()
      {
        FacesCount = inStats1.FacesCount +  inStats2.FacesCount,
        TrianglesCount = inStats1.TrianglesCount +  inStats2.TrianglesCount,
        VertexesCount = inStats1.VertexesCount +  inStats2.VertexesCount,
        Area = inStats1.Area +  inStats2.Area,
        Volume = inStats1.Volume +  inStats2.Volume,
      };
    }

    /// <summary>
    /// Counts of -1 mark missing stats, as ShapeOccurrence returns when it has no source.
    /// </summary>
    public static readonly ShapeRenderingStats Empty = new ShapeRenderingStats()
    {
      FacesCount = -1,
      TrianglesCount = -1,
      VertexesCount = -1,
      Area = 0.0,
      Volume = 0.0,
    };
  }
}
