/*
 * Maps face bound records, by default tagged IFCFACEBOUND, which hold a loop reference and an
 * orientation flag, in that order. Read consumes exactly two values after the base attributes, and
 * Write emits them in the same order so a record written out reads back the same way.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

using System;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.ItemMappers;

public abstract class IfcFaceBoundBaseMapper<TItem, TIfcLoop> : ItemMapper<TItem>
    where TItem : class, new()
    where TIfcLoop : class
{
    protected abstract void SetBound(TItem inItem, TIfcLoop inBound);

    protected abstract void SetOrientation(TItem inItem, bool inOrientation);

    protected abstract TIfcLoop GetBound(TItem inItem);

    protected abstract bool GetOrientation(TItem inItem);

    private static readonly string[] syntaxes = new string[] { "IFCFACEBOUND" };

    public override string[] GetSyntaxes()
    {
        return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
        return syntaxes[0];
    }

    protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, Boolean inOnlySyntaxData)
    {
        base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

        // The loop is resolved through the binder, so the position moves on at once even if
        // SetBound runs later.
        inBinder.BindValue(inSyntaxList.Values[ioPos], (b,v,s) => SetBound(inItem, b.Cast<TIfcLoop>(v, s)));
        ioPos++;

        // Orientation is taken straight from the syntax value, with no binder step.
        SetOrientation(inItem, inSyntaxList.Values[ioPos].GetBooleanValue());
        ioPos++;
    }

    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
        foreach (var result in base.GetReferencedItems(inItem))
        {
            yield return result;
        }

        yield return GetBound(inItem);
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
        foreach (var result in base.Write(writer, inItem))
        {
            yield return result;
        }

        yield return writer.GetReferenceSyntax(GetBound(inItem));

        yield return writer.GetBooleanSyntax(GetOrientation(inItem));
    }
}
