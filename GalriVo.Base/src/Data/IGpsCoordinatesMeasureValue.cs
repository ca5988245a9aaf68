using GalriVo.Base.Geometry;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IGpsCoordinatesMeasureValue"/> interface define basic behavior for the GPS coordinates measurement implementation.
  /// </summary>
  public interface IGpsCoordinatesMeasureValue : IMeasureValue, ICloneable
  {
    /// <summary>
    /// The GPS coordinates that is read.
    /// </summary>
    GpsCoordinates Coordinates { get; set; }
  }
}
