using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for LengthMeasure or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">LengthMeasure type.</typeparam>
  public abstract class LengthMeasureBaseMapper<TItem> : ItemMapper<TItem>
    where TItem : class, new()
  {
    /// <summary>
    /// One keyword only, so it doubles as the name this mapper registers and the name it writes for
    /// every item.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "LENGTH_MEASURE"
    };

    /// <summary>
    /// Set item value.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inValue">Value to set.</param>
    protected abstract void SetValue(TItem inItem, double inValue);

    /// <summary>
    /// Get item value.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Item value.</returns>
    protected abstract double GetValue(TItem inItem);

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

      // Reads one real value at the current position after the base class has taken its
      // attributes, then moves past it. Attribute order on read must match the order Write emits.
      SetValue(inItem, inSyntaxList.Values[ioPos].GetRealValue());
      ioPos++;
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (var rs in base.Write(writer, inItem)) yield return rs;

      // Written after the base attributes, mirroring Read, so a written record reads back in the
      // same position order.
      yield return writer.GetRealSyntax(GetValue(inItem));
    }
  }
}
