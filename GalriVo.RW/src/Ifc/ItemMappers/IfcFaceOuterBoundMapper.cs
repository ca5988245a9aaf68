/*
 * Binds the outer bound mapping to IfcFaceOuterBound items, copying Bound and Orientation to and
 * from their properties just as the plain face bound mapper does.
 */
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

/// <summary>
/// Non-generic form with the loop type fixed to IfcLoop.
/// </summary>
internal class IfcFaceOuterBoundMapper : IfcFaceOuterBoundMapper<IfcLoop>
{
}

public class IfcFaceOuterBoundMapper<TIfcLoop> : IfcFaceOuterBoundBaseMapper<IfcFaceOuterBound<TIfcLoop>, TIfcLoop>
    where TIfcLoop : class
{
    protected override void SetBound(IfcFaceOuterBound<TIfcLoop> inItem, TIfcLoop inBound)
    {
        inItem.Bound = inBound;
    }

    protected override void SetOrientation(IfcFaceOuterBound<TIfcLoop> inItem, bool inOrientation)
    {
        inItem.Orientation = inOrientation;
    }

    protected override TIfcLoop GetBound(IfcFaceOuterBound<TIfcLoop> inItem)
    {
        return inItem.Bound;
    }

    protected override bool GetOrientation(IfcFaceOuterBound<TIfcLoop> inItem)
    {
        return inItem.Orientation;
    }
}
