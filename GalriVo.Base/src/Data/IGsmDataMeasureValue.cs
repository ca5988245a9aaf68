using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IGsmDataMeasureValue"/> interface define basic behavior for the GSM data measurement implementation.
  /// </summary>
  public interface IGsmDataMeasureValue : IMeasureValue, ICloneable
  {
    /// <summary>
    /// The GSM data that is read.
    /// </summary>
    string GsmData { get; set; }
  }
}
