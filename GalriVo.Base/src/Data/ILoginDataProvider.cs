namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="ILoginDataProvider"/> interface define basic behavior for an <see cref="ILoginData"/> provider implementation.
  /// </summary>
  public interface ILoginDataProvider
  {
    /// <summary>
    /// The <see cref="ILoginData"/> object.
    /// </summary>
    ILoginData Data { get; }
  }
}
