/*
 * Maps poly loop records tagged IFCPOLYLOOP, whose only own attribute is a list of point
 * references. Read installs a list sized to the reference count, then asks the binder to resolve
 * each reference into its own slot via SetPolygonCartesianPoint; GetReferencedItems and Write walk
 * the list from GetPolygon.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

public abstract class IfcPolyLoopBaseMapper<TItem, TIfcCartesianPoint> : ItemMapper<TItem>
    where TItem : class, new()
    where TIfcCartesianPoint : class
{
    protected abstract void SetPolygon(TItem inItem, List<TIfcCartesianPoint> inPolygon);

    protected abstract void SetPolygonCartesianPoint(TItem inItem, int inIndix, TIfcCartesianPoint inCartesianPoint);

    protected abstract List<TIfcCartesianPoint> GetPolygon(TItem inItem);

    private static readonly string[] syntaxes = new string[] { "IFCPOLYLOOP" };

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

        var polygonList = inSyntaxList.Values[ioPos].GetValueList();
        ioPos++;

        // Installed before binding because callbacks write by index; four references give slots 0
        // to 3.
        var polygon = polygonList.Values.Count.NewList<TIfcCartesianPoint>();
        SetPolygon(inItem, polygon);

        for (var i = 0; i < polygonList.Values.Count; i++)
        {
            // Each callback needs its own copy of the index, since the lambda would otherwise
            // capture the one loop variable shared by all passes.
            var ii = i;

            inBinder.BindValue(polygonList.Values[ii], (b,v,s) => SetPolygonCartesianPoint(inItem, ii, b.Cast<TIfcCartesianPoint>(v, s)));
        }
    }

    protected override IEnumerable<object> GetReferencedItems(TItem inItem)
    {
        foreach (var result in base.GetReferencedItems(inItem))
        {
            yield return result;
        }

        // Each point is reported in polygon order after the base mapper's items.
        foreach (var item in GetPolygon(inItem))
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

        yield return writer.GetReferenceListSyntax(GetPolygon(inItem));
    }
}
