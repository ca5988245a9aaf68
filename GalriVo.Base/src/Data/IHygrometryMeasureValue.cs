using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IHygrometryMeasureValue"/> interface define basic behavior for the hygrometry measurement implementation.
  /// </summary>
  public interface IHygrometryMeasureValue : IMeasureValue, ICloneable
  {
    /// <summary>
    /// The hygrometry that is read.
    /// </summary>
    double Hygrometry { get; set; }
  }
}
