/*
 * Maps solid records tagged IFCMANIFOLDSOLIDBREP, whose only own attribute is a reference to the
 * outer closed shell. Read hands that reference to the binder, GetReferencedItems reports the
 * shell, and Write emits it as a reference.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

using System;

namespace GalriVo.RW.Ifc.ItemMappers;

public abstract class IfcManifoldSolidBrepBaseMapper<TItem, TIfcClosedShell> : ItemMapper<TItem>
    where TItem : class, new()
    where TIfcClosedShell : class
{
    protected abstract void SetOuter(TItem inItem, TIfcClosedShell inOuter);

    protected abstract TIfcClosedShell GetOuter(TItem inItem);

    private static readonly string[] syntaxes = new string[] { "IFCMANIFOLDSOLIDBREP" };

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

        // SetOuter is called through the binder callback, so the shell is set only when the binder
        // resolves the reference.
        inBinder.BindValue(inSyntaxList.Values[ioPos], (b,v,s) => SetOuter(inItem, b.Cast<TIfcClosedShell>(v, s)));
        ioPos++;
    }

    protected override System.Collections.Generic.IEnumerable<object> GetReferencedItems(TItem inItem)
    {
        foreach (var result in base.GetReferencedItems(inItem))
        {
            yield return result;
        }

        // The shell follows whatever the base mapper reports.
        yield return GetOuter(inItem);
    }

    protected override System.Collections.Generic.IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
        foreach (var result in base.Write(writer, inItem))
        {
            yield return result;
        }

        // Written after the base attributes, matching the order Read consumes them.
        yield return writer.GetReferenceSyntax(GetOuter(inItem));
    }
}
