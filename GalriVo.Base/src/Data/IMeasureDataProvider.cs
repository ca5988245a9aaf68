namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IMeasureDataProvider"/> interface define basic behavior for an <see cref="IMeasureData"/> provider implementation.
  /// </summary>
  public interface IMeasureDataProvider
  {
    /// <summary>
    /// The <see cref="IMeasureData"/> object.
    /// </summary>
    IMeasureData Data { get; }
  }
}
