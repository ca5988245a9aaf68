/*
 * Extends SurfaceMapper for SWEPT_SURFACE entities by one field, a reference to the swept curve.
 * Read lets the surface base consume its fields first, then binds the curve at ioPos and advances
 * one place. Write appends the curve reference after the base's syntaxes in the same order, and
 * GetReferencedItems lists the curve after the base's references.
 */
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
  public abstract class SweptSurfaceBaseMapper<TItem, TCurve> : SurfaceMapper<TItem>
  where TItem : class, new()
  where TCurve : class
  {
    private static readonly string[] syntaxes = new string[] { 
      "SWEPT_SURFACE"
    };

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      return GetSyntaxes()[0];
    }



    protected abstract void SetSweptCurve(TItem inItem, TCurve inSweptCurve);
    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
    {
      base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

      // The callback casts the bound value to TCurve before storing it through the abstract setter
      // that a subclass supplies.
      inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s)
      {
        SetSweptCurve(inItem, b.Cast<TCurve>(v, s));
      });
      ioPos = ioPos + 1;
    }

    protected abstract TCurve GetSweptCurve(TItem inItem);
    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
      foreach (object referencedItem in base.GetReferencedItems(inItem))
        yield return referencedItem;
      yield return GetSweptCurve(inItem);
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (Syntax syntax in base.Write(writer, inItem))
        yield return syntax;
      yield return writer.GetReferenceSyntax<TCurve>(GetSweptCurve(inItem));
    }
  }
}
