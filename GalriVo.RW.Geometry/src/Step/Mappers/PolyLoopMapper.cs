/*
 * Maps a poly loop onto PolyLoop, storing the point list in Polygon and reading it back from
 * there.
 */
using GalriVo.Geometry;
using GalriVo.Geometry.Loops;
using GalriVo.RW.Step.ItemMappers;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	class PolyLoopMapper : PolyLoopBaseMapper<PolyLoop, PointRef>
	{
		protected override void SetName(PolyLoop inItem, string inName)
		{
			inItem.SetUserNameRaw(inName);
		}

		protected override void SetPoints(PolyLoop inItem, List<PointRef> inPoints)
		{
			inItem.Polygon = inPoints;
		}

		protected override void SetPoint(PolyLoop inItem, int inIndix, PointRef inPoint)
		{
			// Replaces one entry in the list stored by SetPoints, so that list must already hold
			// more than inIndix points or the indexer throws.
			inItem.Polygon[inIndix] = inPoint;
		}

		protected override string GetName(PolyLoop inItem)
		{
			return inItem.UserName;
		}

		protected override List<PointRef> GetPoints(PolyLoop inItem)
		{
			return inItem.Polygon;
		}
	}
}
