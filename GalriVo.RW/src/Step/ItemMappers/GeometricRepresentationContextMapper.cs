/*
 * Maps GEOMETRIC_REPRESENTATION_CONTEXT entries to and from items. On read, the inherited mapper
 * consumes its own attributes first and then one integer becomes the coordinate space dimension.
 * On write, the inherited syntaxes are emitted before that integer, so both directions keep the
 * same attribute order. The abstract base reaches the item only through the get/set pair, which
 * the concrete mapper binds to the CoordinateSpaceDimension property of
 * GeometricRepresentationContext.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Base mapper for GeometricRepresentationContext or its inherited types.
  /// </summary>
  /// <typeparam name="TItem">GeometricRepresentationContext type.</typeparam>
  /// <typeparam name="TMainItem">Main item type.</typeparam>
  public abstract class GeometricRepresentationContextBaseMapper<TItem, TMainItem> : SubItemMapper<TItem, TMainItem>
    where TItem : class, new()
    where TMainItem : class
  {
    /// <summary>
    /// Holds the single keyword this mapper handles; GetSyntaxes returns this same array and
    /// GetSyntax its only entry, whatever the item.
    /// </summary>
    private static readonly string[] syntaxes = new[]
    {
      "GEOMETRIC_REPRESENTATION_CONTEXT"
    };

    /// <summary>
    /// Set CoordinateSpaceDimension.
    /// </summary>
    /// <param name="inItem">Item to set data to.</param>
    /// <param name="inCoordinateSpaceDimension">CoordinateSpaceDimension to set.</param>
    protected abstract void SetCoordinateSpaceDimension(TItem inItem, int inCoordinateSpaceDimension);

    /// <summary>
    /// Get CoordinateSpaceDimension.
    /// </summary>
    /// <param name="inItem">Item.</param>
    /// <returns>CoordinateSpaceDimension.</returns>
    protected abstract int GetCoordinateSpaceDimension(TItem inItem);

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      return syntaxes[0];
    }

    /// <summary>
    /// Ignores inItem and always names the representation context as the main syntax, matching the
    /// RepresentationContext main item type of the concrete mapper.
    /// </summary>
    public override string GetMainSyntax(object inItem)
    {
      return "REPRESENTATION_CONTEXT";
    }

    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
    {
      base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

      // Reads the value at the position the base read left behind as an integer; for example, if
      // base.Read leaves ioPos at 2, the dimension comes from Values[2] and ioPos becomes 3.
      SetCoordinateSpaceDimension(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
      ioPos++;
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (var rs in base.Write(writer, inItem)) yield return rs;

      // Emitted after every base syntax so the written order matches the order Read consumes.
      yield return writer.GetIntegerSyntax(GetCoordinateSpaceDimension(inItem));
    }
  }

  /// <summary>
  /// Mapper for GeometricRepresentationContext.
  /// </summary>
  internal class GeometricRepresentationContextMapper : GeometricRepresentationContextBaseMapper<GeometricRepresentationContext, RepresentationContext>
  {
    protected override void SetCoordinateSpaceDimension(GeometricRepresentationContext inItem, int inCoordinateSpaceDimension)
    {
      inItem.CoordinateSpaceDimension = inCoordinateSpaceDimension;
    }

    protected override int GetCoordinateSpaceDimension(GeometricRepresentationContext inItem)
    {
      return inItem.CoordinateSpaceDimension;
    }
  }
}
