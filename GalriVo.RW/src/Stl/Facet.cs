using System.Collections.Generic;
using GalriVo.Base.Geometry;
using GalriVo.RW.Stl.Extensions;

namespace GalriVo.RW.Stl
{
  /// <summary>
  /// One STL facet: its normal, its vertices (three for a well-formed file) and the binary
  /// attribute value.
  /// </summary>
  public class Facet
  {
    public VectorF Normal { get; set; }

    public List<PointF> Vertices { get; set; } = new List<PointF>(3);

    public ushort AttributeByteCount { get; set; }

    /// <summary>
    /// Moves every vertex by inShift; the normal is unchanged.
    /// </summary>
    public void Shift(VectorF inShift)
    {
      Vertices.Shift(inShift);
    }
  }
}
