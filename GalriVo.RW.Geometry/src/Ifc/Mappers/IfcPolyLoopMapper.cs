/*
 * Maps IFC poly loops onto PolyLoop. Its polygon is a list of point references that is set whole,
 * filled per index, and returned for writing.
 */
using GalriVo.Geometry;
using GalriVo.Geometry.Loops;
using GalriVo.Geometry.Points;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.ItemMappers;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcPolyLoopMapper : IfcPolyLoopBaseMapper<PolyLoop, PointRef>
    {
        protected override void SetPolygon(PolyLoop inItem, List<PointRef> inPolygon)
        {
            inItem.Polygon = inPolygon;
        }

        protected override void SetPolygonCartesianPoint(PolyLoop inItem, int inIndix, PointRef inCartesianPoint)
        {
            // Writes into the existing list by index, so Polygon must already hold an entry at
            // that position or the list indexer throws.
            inItem.Polygon[inIndix] = inCartesianPoint;
        }

        protected override List<PointRef> GetPolygon(PolyLoop inItem)
        {
            return inItem.Polygon;
        }
    }
}
