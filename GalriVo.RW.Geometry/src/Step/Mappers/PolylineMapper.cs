/*
 * Maps a polyline onto PointRefPolylineCurve, whose vertices are PointRef references. Points are
 * stored either as a whole list or one by index through raw setters. GetPoints returns the curve's
 * PointList, so the vertices come back in the order held in that list.
 */
using GalriVo.Geometry;
using GalriVo.Geometry.Curves;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class PolylineMapper : GalriVo.RW.Step.ItemMappers.PolylineBaseMapper<PointRefPolylineCurve, PointRef>
    {
        protected override void SetName(PointRefPolylineCurve inItem, System.String inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetPoints(PointRefPolylineCurve inItem, System.Collections.Generic.List<PointRef> inPoints)
        {
            inItem.SetPointListRaw(inPoints);
        }

        protected override void SetPoint(PointRefPolylineCurve inItem, int inIndix, PointRef inPoint)
        {
            inItem.SetPointRaw(inIndix, inPoint);
        }

        protected override System.String GetName(PointRefPolylineCurve inItem)
        {
            return inItem.UserName;
        }

        protected override System.Collections.Generic.List<PointRef> GetPoints(PointRefPolylineCurve inItem)
        {
            return inItem.PointList;
        }
    }
}
