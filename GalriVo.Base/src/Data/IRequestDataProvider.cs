namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IRequestDataProvider"/> interface define basic behavior for an <see cref="IRequestData"/> provider implementation.
  /// </summary>
  public interface IRequestDataProvider
  {
    /// <summary>
    /// The <see cref="IRequestData"/> object.
    /// </summary>
    IRequestData Data { get; }
  }
}
