/*
 * Binds the face mapping to IfcFace items and their Bounds list; the non-generic form fixes bounds
 * to IfcFaceBound of IfcLoop.
 */
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

internal class IfcFaceMapper : IfcFaceMapper<IfcFaceBound<IfcLoop>>
{
}

public class IfcFaceMapper<TIfcFaceBound> : IfcFaceBaseMapper<IfcFace<TIfcFaceBound>, TIfcFaceBound>
    where TIfcFaceBound : class
{
    protected override void SetBounds(IfcFace<TIfcFaceBound> inItem, System.Collections.Generic.List<TIfcFaceBound> inBounds)
    {
        inItem.Bounds = inBounds;
    }

    protected override void SetBound(IfcFace<TIfcFaceBound> inItem, int inIndix, TIfcFaceBound inBound)
    {
        // Indexing assumes SetBounds already put a list of sufficient length on the item.
        inItem.Bounds[inIndix] = inBound;
    }

    protected override System.Collections.Generic.List<TIfcFaceBound> GetBounds(IfcFace<TIfcFaceBound> inItem)
    {
        return inItem.Bounds;
    }
}
