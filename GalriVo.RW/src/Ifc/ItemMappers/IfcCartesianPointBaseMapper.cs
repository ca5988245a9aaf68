using System;
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

/// <summary>
/// Maps a cartesian point: one attribute holding a list of real coordinates, handled here as X, Y
/// and Z.
/// </summary>
public abstract class IfcCartesianPointBaseMapper<TItem> : ItemMapper<TItem>
    where TItem : class, new()
{
    protected abstract void SetValues(TItem inItem, double inX, double inY, double inZ);

    protected abstract double GetX(TItem inItem);

    protected abstract double GetY(TItem inItem);

    protected abstract double GetZ(TItem inItem);

    /// <summary>
    /// Number of coordinates the item holds: 2 for a planar point, 3 for a spatial one.
    /// </summary>
    protected virtual int GetDim(TItem inItem)
    {
        return 3;
    }

    /// <summary>
    /// Called after SetValues with the number of coordinates read.
    /// </summary>
    protected virtual void SetDim(TItem inItem, int inDim)
    {
    }

    private static readonly string[] syntaxes = new string[] { "IFCCARTESIANPOINT" };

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

        var coordinatesList = inSyntaxList.Values[ioPos].GetValueList();
        ioPos++;
        // Missing entries fall back to a default, so a two-value list such as (1.0, 2.0) still
        // yields three coordinates.
        var x = coordinatesList.GetRealValueOrDefault(0);

        var y = coordinatesList.GetRealValueOrDefault(1);

        var z = coordinatesList.GetRealValueOrDefault(2);
        SetValues(inItem, x, y, z);
        SetDim(inItem, coordinatesList.Values.Count);
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
        foreach (var result in base.Write(writer, inItem))
        {
            yield return result;
        }

        // Writes as many coordinates as the item holds, so a point read from two values comes
        // back with two.
        var coordinates = new List<Syntax> { writer.GetRealSyntax(GetX(inItem)), writer.GetRealSyntax(GetY(inItem)) };
        if (GetDim(inItem) > 2)
        {
            coordinates.Add(writer.GetRealSyntax(GetZ(inItem)));
        }
        yield return new SyntaxList(coordinates);
    }
}
