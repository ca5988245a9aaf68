namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IAlbumDataProvider"/> interface define basic behavior for an <see cref="IAlbumData"/> provider implementation.
  /// </summary>
  public interface IAlbumDataProvider
  {
    /// <summary>
    /// The <see cref="IAlbumData"/> object.
    /// </summary>
    IAlbumData Data { get; }
  }
}
