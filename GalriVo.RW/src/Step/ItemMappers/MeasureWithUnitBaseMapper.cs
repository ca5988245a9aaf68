using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for MeasureWithUnit or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">MeasureWithUnit type.</typeparam>
  /// <typeparam name="TMeasureValue">Measure value type.</typeparam>
  /// <typeparam name="TUnit">Unit type.</typeparam>
  public abstract class MeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit> : ItemMapper<TItem>
    where TItem : class, new()
    where TMeasureValue : class
    where TUnit : class
  {
    /// <summary>
    /// One keyword, shared for matching and writing.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "MEASURE_WITH_UNIT"
    };

    /// <summary>
    /// Set value component.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inValueComponent">Value component to set.</param>
    protected abstract void SetValueComponent(TItem inItem, TMeasureValue inValueComponent);

    /// <summary>
    /// Set unit component.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inUnitComponent">Unit component to set.</param>
    protected abstract void SetUnitComponent(TItem inItem, TUnit inUnitComponent);

    /// <summary>
    /// Get value component.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Value component.</returns>
    protected abstract TMeasureValue GetValueComponent(TItem inItem);

    /// <summary>
    /// Get unit component.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Unit component.</returns>
    protected abstract TUnit GetUnitComponent(TItem inItem);

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      return syntaxes[0];
    }

    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
    {
      base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

      // The value component is bound through the binder, so it may be an inline value or a
      // reference resolved later.
      inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetValueComponent(inItem, b.Cast<TMeasureValue>(v, s)));
      ioPos++;

      // Second attribute: the unit, which must follow the value to keep positions aligned with
      // Write.
      inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetUnitComponent(inItem, b.Cast<TUnit>(v, s)));
      ioPos++;
    }

    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
      foreach (var item in base.GetReferencedItems(inItem)) yield return item;

      // Only the unit is listed as referenced. The value component is written inline, so it needs
      // no separate entity.
      yield return GetUnitComponent(inItem);
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (var rs in base.Write(writer, inItem)) yield return rs;

      // The true argument writes the value inline in the record, not as a reference; this is why
      // GetReferencedItems leaves it out.
      yield return writer.GetReferenceSyntax<TMeasureValue>(GetValueComponent(inItem), true);
      yield return writer.GetReferenceSyntax<TUnit>(GetUnitComponent(inItem));
    }
  }
}
