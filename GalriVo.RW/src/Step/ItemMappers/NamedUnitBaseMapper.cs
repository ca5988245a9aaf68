using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for NamedUnit or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">NamedUnit type.</typeparam>
  /// <typeparam name="TDimensionalExponents">DimensionalExponents type.</typeparam>
  /// <typeparam name="TFirstEmbeddedItem">First embedded item type.</typeparam>
  /// <typeparam name="TSecondEmbeddedItem">Second embedded item type.</typeparam>
  public abstract class NamedUnitBaseMapper<TItem, TDimensionalExponents, TFirstEmbeddedItem, TSecondEmbeddedItem> : ItemMapper<TItem>
    where TItem : class, new()
    where TDimensionalExponents : class
  {
    /// <summary>
    /// One keyword, shared for matching and writing.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "NAMED_UNIT"
    };

    /// <summary>
    /// Set dimensions.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inDimensions">Dimensions to set.</param>
    protected abstract void SetDimensions(TItem inItem, TDimensionalExponents inDimensions);

    /// <summary>
    /// Set first embedded named unit.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inFirstEmbeddedItem">First embedded named unit to set.</param>
    protected abstract void SetFirstEmbeddedNamedUnit(TItem inItem, TFirstEmbeddedItem inFirstEmbeddedItem);

    /// <summary>
    /// Set second embedded named unit.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inSecondEmbeddedItem">Second embedded named unit to set.</param>
    protected abstract void SetSecondEmbeddedNamedUnit(TItem inItem, TSecondEmbeddedItem inSecondEmbeddedItem);

    /// <summary>
    /// Get first embedded named unit.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>First embedded named unit.</returns>
    protected abstract TFirstEmbeddedItem GetFirstEmbeddedNamedUnit(TItem inItem);

    /// <summary>
    /// Get second embedded named unit.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Second embedded named unit.</returns>
    protected abstract TSecondEmbeddedItem GetSecondEmbeddedNamedUnit(TItem inItem);

    /// <summary>
    /// Get dimensions.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>Dimensions.</returns>
    protected abstract TDimensionalExponents GetDimensions(TItem inItem);

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      return syntaxes[0];
    }

    /// <summary>
    /// A named unit is written and read as a complex entity that combines itself with up to two
    /// embedded named units.
    /// </summary>
    public override bool IsComplex()
    {
      return true;
    }

    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
    {
      base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

      // The dimensions attribute is optional in this layout. If the list is already used up,
      // reading stops without setting dimensions and without moving the position.
      if (ioPos >= inSyntaxList.Values.Count) return;

      inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetDimensions(inItem, b.Cast<TDimensionalExponents>(v, s)));
      ioPos++;
    }

    /// <summary>
    /// The first embedded type is tried before the second. An object that fits both types always
    /// goes to the first slot.
    /// </summary>
    protected override bool SetEmbeddedItem(TItem inItem, object inEmbeddedItem)
    {
      if (inEmbeddedItem is TFirstEmbeddedItem fe)
      {
        SetFirstEmbeddedNamedUnit(inItem, fe);
        return true;
      }
      else if (inEmbeddedItem is TSecondEmbeddedItem se)
      {
        SetSecondEmbeddedNamedUnit(inItem, se);
        return true;
      }
      else return false;
    }

    protected override IEnumerable<object> GetEmbeddedItems(TItem inItem)
    {
      foreach (var item in base.GetEmbeddedItems(inItem)) yield return item;

      // The item itself comes first among the embedded parts, followed by the two embedded units;
      // either unit may be null if it was never set.
      yield return inItem;
      yield return GetFirstEmbeddedNamedUnit(inItem);
      yield return GetSecondEmbeddedNamedUnit(inItem);
    }

    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
      foreach (var item in base.GetReferencedItems(inItem)) yield return item;

      // Dimensions are referenced, so that entity gets written separately.
      yield return GetDimensions(inItem);
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (var rs in base.Write(writer, inItem)) yield return rs;

      // Written as a reference after the base attributes, in the same place Read looks for it.
      yield return writer.GetReferenceSyntax<TDimensionalExponents>(GetDimensions(inItem));
    }
  }
}
