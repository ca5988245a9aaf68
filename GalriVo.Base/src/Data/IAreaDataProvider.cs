namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IAreaDataProvider"/> interface define basic behavior for an <see cref="IAreaData"/> provider implementation.
  /// </summary>
  public interface IAreaDataProvider
  {
    /// <summary>
    /// The <see cref="IAreaData"/> object.
    /// </summary>
    IAreaData Data { get; }
  }
}
