using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IPressureMeasureValue"/> interface define basic behavior for the pressure measurement implementation.
  /// </summary>
  public interface IPressureMeasureValue : IMeasureValue, ICloneable
  {
    /// <summary>
    /// The pressure that is read.
    /// </summary>
    double Pressure { get; set; }
  }
}
