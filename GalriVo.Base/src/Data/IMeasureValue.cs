using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  /// <summary>
  /// <see cref="IMeasureValue"/> interface define basic behavior for a value of a specific type of measurement implementation.
  /// </summary>
  public interface IMeasureValue : ICloneable
  {
    /// <summary>
    /// Get the type of measure that represent this value.
    /// </summary>
    /// <returns>The type of measure.</returns>
    MeasureTypes GetMeasureType();

    /// <summary>
    /// The prefix that need to be append to the string version to this value.
    /// </summary>
    /// <returns>The prefix char that is associated to the measure value.</returns>
    char GetPrefix();

    /// <summary>
    /// Serializes the value in a type safe string.
    /// </summary>
    /// <returns>The string value in a type safe format.</returns>
    string Serialize();
  }
}
