/*
 * Binds the poly loop mapping to IfcPolyLoop items and their Polygon list; the non-generic form
 * fixes points to IfcCartesianPoint.
 */
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers;

internal class IfcPolyLoopMapper : IfcPolyLoopMapper<IfcCartesianPoint>
{
}

public class IfcPolyLoopMapper<TIfcCartesianPoint> : IfcPolyLoopBaseMapper<IfcPolyLoop<TIfcCartesianPoint>, TIfcCartesianPoint>
    where TIfcCartesianPoint : class
{
    protected override void SetPolygon(IfcPolyLoop<TIfcCartesianPoint> inItem, System.Collections.Generic.List<TIfcCartesianPoint> inPolygon)
    {
        inItem.Polygon = inPolygon;
    }

    protected override void SetPolygonCartesianPoint(IfcPolyLoop<TIfcCartesianPoint> inItem, int inIndix, TIfcCartesianPoint inCartesianPoint)
    {
        // Index assignment relies on SetPolygon having put a list with one entry per reference on
        // the item first.
        inItem.Polygon[inIndix] = inCartesianPoint;
    }

    protected override System.Collections.Generic.List<TIfcCartesianPoint> GetPolygon(IfcPolyLoop<TIfcCartesianPoint> inItem)
    {
        return inItem.Polygon;
    }
}
