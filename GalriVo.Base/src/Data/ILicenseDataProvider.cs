namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="ILicenseDataProvider"/> interface define basic behavior for an <see cref="ILicenseData"/> provider implementation.
  /// </summary>
  public interface ILicenseDataProvider
  {
    /// <summary>
    /// The <see cref="ILicenseData"/> object.
    /// </summary>
    ILicenseData Data { get; }
  }
}
