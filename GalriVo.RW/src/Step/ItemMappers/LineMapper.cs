/*
 * Concrete LINE mapper over the Line item. The point is kept in Line.Point, and the direction
 * parameter is stored in and read from Line.Vector.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	class LineMapper : LineBaseMapper<Line, CartesianPoint, Vector>
	{
		protected override void SetName(Line inItem, string inName)
		{
			inItem.Name = inName;
		}

		protected override void SetPoint(Line inItem, CartesianPoint inPoint)
		{
			inItem.Point = inPoint;
		}

		protected override void SetDirection(Line inItem, Vector inDirection)
		{
			inItem.Vector = inDirection;
		}

		protected override string GetName(Line inItem)
		{
			return inItem.Name;
		}

		protected override CartesianPoint GetPoint(Line inItem)
		{
			return inItem.Point;
		}

		protected override Vector GetDirection(Line inItem)
		{
			return inItem.Vector;
		}
	}
}
