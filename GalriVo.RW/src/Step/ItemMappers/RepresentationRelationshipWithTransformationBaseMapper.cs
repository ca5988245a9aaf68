/*
 * Reads and writes REPRESENTATION_RELATIONSHIP_WITH_TRANSFORMATION as a sub-item whose main entity
 * is REPRESENTATION_RELATIONSHIP. Its own data is a single reference, the transformation operator.
 * That reference is read after the SubItemMapper base's fields and written after the base's
 * syntaxes, in the same order, and it is listed among the referenced items.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
  public abstract class RepresentationRelationshipWithTransformationBaseMapper<TItem, TMainItem, TRepresentation, TTransformation> : SubItemMapper<TItem, TMainItem> 
  where TItem : class, new()
  where TMainItem : class 
  where TRepresentation : class 
  where TTransformation : class 
  {
    private static readonly string[] syntaxes = new string[] { 
      "REPRESENTATION_RELATIONSHIP_WITH_TRANSFORMATION"
    };

    public override string[] GetSyntaxes()
    {
      return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
      return GetSyntaxes()[0];
    }

    /// <summary>
    /// Returns the same main syntax for every item; inItem is not examined.
    /// </summary>
    public override string GetMainSyntax(object inItem)
    {
      return "REPRESENTATION_RELATIONSHIP";
    }




    protected abstract void SetTransformationOperator(TItem inItem, TTransformation inTransformationOperator);
    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
    {
      base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
      // The operator arrives through a binder callback that casts the bound value to
      // TTransformation. ioPos then advances by one, the only field this level consumes.
      inBinder.BindValue(inSyntaxList.Values[ioPos], delegate (IBinder b, object v, Syntax s)
      {
        SetTransformationOperator(inItem, b.Cast<TTransformation>(v, s));
      });
      ioPos = ioPos + 1;
    }

    protected abstract TTransformation GetTransformationOperator(TItem inItem);
    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
      foreach (object referencedItem in base.GetReferencedItems(inItem))
        yield return referencedItem;
      yield return GetTransformationOperator(inItem);
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
      foreach (Syntax syntax in base.Write(writer, inItem))
        yield return syntax;

      yield return writer.GetReferenceSyntax<TTransformation>(GetTransformationOperator(inItem));
    }
  }
}
