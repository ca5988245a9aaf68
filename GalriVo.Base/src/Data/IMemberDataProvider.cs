namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IMemberDataProvider"/> interface define basic behavior for an <see cref="IMemberData"/> provider implementation.
  /// </summary>
  public interface IMemberDataProvider
  {
    /// <summary>
    /// The <see cref="IMemberData"/> object.
    /// </summary>
    IMemberData Data { get; }
  }
}
