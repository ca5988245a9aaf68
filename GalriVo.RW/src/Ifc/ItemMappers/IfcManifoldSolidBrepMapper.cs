/*
 * Binds the solid mapping to IfcManifoldSolidBrep items through their Outer property.
 */
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

/// <summary>
/// Non-generic form fixing the shell to IfcClosedShell of IfcFace of IfcFaceBound of IfcLoop.
/// </summary>
internal class IfcManifoldSolidBrepMapper : IfcManifoldSolidBrepMapper<IfcClosedShell<IfcFace<IfcFaceBound<IfcLoop>>>>
{
}

public class IfcManifoldSolidBrepMapper<TIfcClosedShell> : IfcManifoldSolidBrepBaseMapper<IfcManifoldSolidBrep<TIfcClosedShell>, TIfcClosedShell>
    where TIfcClosedShell : class
{
    protected override void SetOuter(IfcManifoldSolidBrep<TIfcClosedShell> inItem, TIfcClosedShell inOuter)
    {
        inItem.Outer = inOuter;
    }

    protected override TIfcClosedShell GetOuter(IfcManifoldSolidBrep<TIfcClosedShell> inItem)
    {
        return inItem.Outer;
    }
}
