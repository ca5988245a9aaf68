namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines the informations relative to a sensor.
  /// </summary>
  public interface ISensor : ISensorDataProvider
  {
    /// <summary>
    /// Returns a measurement from this sensor as an IMeasureData.
    /// </summary>
    IMeasureData GetMeasure();
  }
}
