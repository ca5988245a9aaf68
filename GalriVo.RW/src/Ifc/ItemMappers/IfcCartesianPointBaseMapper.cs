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
    }

    protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
    {
        foreach (var result in base.Write(writer, inItem))
        {
            yield return result;
        }

        // Always writes all three coordinates, so a point read from two values comes back with
        // three.
        yield return new SyntaxList(new Syntax[] { writer.GetRealSyntax(GetX(inItem)), writer.GetRealSyntax(GetY(inItem)), writer.GetRealSyntax(GetZ(inItem)) });
    }
}
