namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="ISessionDataProvider"/> interface define basic behavior for an <see cref="ISessionData"/> provider implementation.
  /// </summary>
  public interface ISessionDataProvider
  {
    /// <summary>
    /// The <see cref="ISessionData"/> object.
    /// </summary>
    ISessionData Data { get; }
  }
}
