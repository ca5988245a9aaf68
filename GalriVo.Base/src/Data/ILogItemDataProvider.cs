using GalriVo.Core.Data;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// Defines a basic log item provider. It is typically used to collect the classes that references a log item to delay the creation of the log item.
  /// </summary>
  public interface ILogItemDataProvider
  {
    /// <summary>
    /// Provides a new <see cref="ILogItemData"/>.
    /// </summary>
    ILogItemData Data { get; }
  }
}
