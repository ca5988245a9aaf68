namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IProblemDataProvider"/> interface define basic behavior for an <see cref="IProblemData"/> provider implementation.
  /// </summary>
  public interface IProblemDataProvider
  {
    /// <summary>
    /// The <see cref="IProblemData"/> object.
    /// </summary>
    IProblemData Data { get; }
  }
}
