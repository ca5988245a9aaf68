/*
 * Reuses the face bound reading and writing unchanged and only replaces the record tag with
 * IFCFACEOUTERBOUND, both for matching on read and for output.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;


namespace GalriVo.RW.Ifc.ItemMappers;

public abstract class IfcFaceOuterBoundBaseMapper<TItem, TLoop> : IfcFaceBoundBaseMapper<TItem, TLoop>
    where TItem : class, new()
    where TLoop : class
{
    private static readonly string[] syntaxes = new string[] { "IFCFACEOUTERBOUND" };

    public override string[] GetSyntaxes()
    {
        return syntaxes;
    }

    protected override string GetSyntax(TItem inItem)
    {
        return syntaxes[0];
    }
}
