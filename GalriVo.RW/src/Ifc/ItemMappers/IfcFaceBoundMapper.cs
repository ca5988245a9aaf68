/*
 * Binds the face bound mapping to the IfcFaceBound item, copying Bound and Orientation to and from
 * its properties; the generic form leaves the loop type open.
 */
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

/// <summary>
/// Non-generic form with the loop type fixed to IfcLoop.
/// </summary>
internal class IfcFaceBoundMapper : IfcFaceBoundMapper<IfcLoop>
{
}

public class IfcFaceBoundMapper<TIfcLoop> : IfcFaceBoundBaseMapper<IfcFaceBound<TIfcLoop>, TIfcLoop>
    where TIfcLoop : class
{
    protected override void SetBound(IfcFaceBound<TIfcLoop> inItem, TIfcLoop inBound)
    {
        inItem.Bound = inBound;
    }

    protected override void SetOrientation(IfcFaceBound<TIfcLoop> inItem, bool inOrientation)
    {
        inItem.Orientation = inOrientation;
    }

    protected override TIfcLoop GetBound(IfcFaceBound<TIfcLoop> inItem)
    {
        return inItem.Bound;
    }

    protected override bool GetOrientation(IfcFaceBound<TIfcLoop> inItem)
    {
        return inItem.Orientation;
    }
}
