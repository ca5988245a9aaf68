/*
 * Maps face records tagged IFCFACE, whose only own attribute is a list of bound references. Read
 * puts a list sized to that count on the item, then has the binder resolve each reference into its
 * slot through SetBound; GetReferencedItems and Write both walk the list from GetBounds.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

public abstract class IfcFaceBaseMapper<TItem, TFaceBound> : ItemMapper<TItem>
    where TItem : class, new()
    where TFaceBound : class
{
    protected abstract void SetBounds(TItem inItem, List<TFaceBound> inBounds);

    protected abstract void SetBound(TItem inItem, int inIndix, TFaceBound inBound);

    protected abstract List<TFaceBound> GetBounds(TItem inItem);

    private static readonly string[] syntaxes = new string[] { "IFCFACE" };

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

        var boundsList = inSyntaxList.Values[ioPos].GetValueList();
        ioPos++;

        // SetBound writes by index, so this list must be on the item before any callback runs;
        // with three references the callbacks fill slots 0, 1 and 2.
        var bounds = boundsList.Values.Count.NewList<TFaceBound>();
        SetBounds(inItem, bounds);

        for (var i = 0; i < boundsList.Values.Count; i++)
        {
            // A copy per pass is needed because the lambda captures the variable, and a for loop
            // shares one i over all passes.
            var ii = i;

            inBinder.BindValue(boundsList.Values[ii], (b,v,s) => SetBound(inItem, ii, b.Cast<TFaceBound>(v, s)));
        }
    }

    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
        foreach (var result in base.GetReferencedItems(inItem))
        {
            yield return result;
        }

        foreach (var item in GetBounds(inItem))
        {
            yield return item;
        }
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
        foreach (var result in base.Write(writer, inItem))
        {
            yield return result;
        }

        yield return writer.GetReferenceListSyntax(GetBounds(inItem));
    }
}
