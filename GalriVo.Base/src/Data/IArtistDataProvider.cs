namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IArtistDataProvider"/> interface define basic behavior for an <see cref="IArtistData"/> provider implementation.
  /// </summary>
  public interface IArtistDataProvider
  {
    /// <summary>
    /// The <see cref="IArtistData"/> object.
    /// </summary>
    IArtistData Data { get; }
  }
}
