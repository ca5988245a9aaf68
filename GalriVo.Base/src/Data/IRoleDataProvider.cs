namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IRoleDataProvider"/> interface define basic behavior for an <see cref="IRoleData"/> provider implementation.
  /// </summary>
  public interface IRoleDataProvider
  {
    /// <summary>
    /// The <see cref="IRoleData"/> object.
    /// </summary>
    IRoleData Data { get; }
  }
}
