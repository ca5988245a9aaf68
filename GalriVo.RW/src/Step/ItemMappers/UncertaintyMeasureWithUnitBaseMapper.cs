using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for UncertaintyMeasureWithUnit or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">UncertaintyMeasureWithUnit type.</typeparam>
  /// <typeparam name="TMeasureValue">Measure value type.</typeparam>
  /// <typeparam name="TUnit">Unit type.</typeparam>
  public abstract class UncertaintyMeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit> : MeasureWithUnitBaseMapper<TItem, TMeasureValue, TUnit>
    where TItem : class, new()
    where TMeasureValue : class
    where TUnit : class
  {
    /// <summary>
    /// The keyword used when writing; it sets this record apart from a plain measure with unit.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "UNCERTAINTY_MEASURE_WITH_UNIT"
    };

    /// <summary>
    /// Set name.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inName">Name to set.</param>
    protected abstract void SetName(TItem inItem, string inName);

    /// <summary>
    /// Set description.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inDescrition">Description to set.</param>
    protected abstract void SetDescription(TItem inItem, string inDescrition);

    /// <summary>
    /// Get name.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Name.</returns>
    protected abstract string GetName(TItem inItem);

    /// <summary>
    /// Get description.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Description.</returns>
    protected abstract string GetDescrition(TItem inItem);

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

      // Name and description follow the value and unit read by the base, in that order.
      SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
      ioPos++;

      // Second string attribute; it must stay after the name to match Write.
      SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
      ioPos++;
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (var rs in base.Write(writer, inItem)) yield return rs;

      // Emitted in the same order Read expects: name, then description.
      yield return writer.GetStringSyntax(GetName(inItem));
      yield return writer.GetStringSyntax(GetDescrition(inItem));
    }
  }
}
