namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for LengthMeasureWithUnit or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">LengthMeasureWithUnit type.</typeparam>
  /// <typeparam name="TMeasureValue">Measure value type.</typeparam>
  /// <typeparam name="TUnit">Unit type.</typeparam>
  public abstract class LengthMeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit> : MeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit>
    where TItem : class, new()
    where TMeasureValue : class
    where TUnit : class
  {
    /// <summary>
    /// Only the keyword differs from the measure-with-unit base mapper.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "LENGTH_MEASURE_WITH_UNIT"
    };

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    /// <summary>
    /// Every item is written with this one keyword.
    /// </summary>
    protected override string GetSyntax(TItem inItem)
    {
      return syntaxes[0];
    }
  }
}
