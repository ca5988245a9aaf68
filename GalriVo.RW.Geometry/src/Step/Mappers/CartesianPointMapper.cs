/*
 * Maps STEP cartesian points onto BasicPointRef objects: reading builds one Point from the three
 * coordinates, and writing returns X, Y and Z separately along with an empty name.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;
using Point = GalriVo.Base.Geometry.Point;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class CartesianPointMapper : CartesianPointBaseMapper<BasicPointRef>
	{
		protected override void SetName(BasicPointRef inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetValues(BasicPointRef inItem, double inX, double inY, double inZ) => inItem.SetPointRaw(new Point(inX, inY, inZ));

		protected override string GetName(BasicPointRef inItem) => string.Empty;

		protected override double GetX(BasicPointRef inItem) => inItem.X;

		protected override double GetY(BasicPointRef inItem) => inItem.Y;

		protected override double GetZ(BasicPointRef inItem) => inItem.Z;
	}
}
