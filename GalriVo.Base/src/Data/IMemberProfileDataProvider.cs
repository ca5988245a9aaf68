namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IMemberProfileDataProvider"/> interface define basic behavior for an <see cref="IMemberProfileData"/> provider implementation.
  /// </summary>
  public interface IMemberProfileDataProvider
  {
    /// <summary>
    /// The <see cref="IMemberProfileData"/> object.
    /// </summary>
    IMemberProfileData Data { get; }
  }
}
