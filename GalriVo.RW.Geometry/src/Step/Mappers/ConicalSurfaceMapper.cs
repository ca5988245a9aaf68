/*
 * Maps STEP conical surfaces onto ConicalSurface objects, passing the name, placement frame,
 * radius and semi-angle to the raw setters on reading and returning them on writing. The
 * semi-angle is not converted here, so it is stored in whatever unit the base mapper delivers.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class ConicalSurfaceMapper : ConicalSurfaceBaseMapper<ConicalSurface, FrameRef>
	{
		protected override void SetName(ConicalSurface inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetPosition(ConicalSurface inItem, FrameRef inPosition) => inItem.SetFrameRaw(inPosition);

		protected override void SetRadius(ConicalSurface inItem, double inRadius) => inItem.SetRadiusRaw(inRadius);

		protected override void SetSemiAngle(ConicalSurface inItem, double inSemiAngle) => inItem.SetSemiAngleRaw(inSemiAngle);

		protected override string GetName(ConicalSurface inItem) => inItem.UserName;

		protected override FrameRef GetPosition(ConicalSurface inItem) => inItem.Frame;

		protected override double GetRadius(ConicalSurface inItem) => inItem.Radius;

		protected override double GetSemiAngle(ConicalSurface inItem) => inItem.SemiAngle;
	}
}
