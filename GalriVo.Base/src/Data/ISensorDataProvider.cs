namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="ISensorDataProvider"/> interface define basic behavior for an <see cref="ISensorData"/> provider implementation.
  /// </summary>
  public interface ISensorDataProvider
  {
    /// <summary>
    /// The <see cref="ISensorData"/> object.
    /// </summary>
    ISensorData Data { get; }
  }
}
