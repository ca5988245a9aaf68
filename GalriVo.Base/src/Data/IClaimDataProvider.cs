namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IClaimDataProvider"/> interface define basic behavior for an <see cref="IClaimData"/> provider implementation.
  /// </summary>
  public interface IClaimDataProvider
  {
    /// <summary>
    /// The <see cref="IClaimData"/> object.
    /// </summary>
    IClaimData Data { get; }
  }
}
