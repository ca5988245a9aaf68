/*
 * Maps STEP cylindrical surfaces onto CylindricalSurface objects. The name, placement frame and
 * radius are copied into the surface through its raw setters when reading, and the same three
 * properties are read back when the surface is written.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Surfaces;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class CylindricalSurfaceMapper : CylindricalSurfaceBaseMapper<CylindricalSurface, FrameRef>
	{
		protected override void SetName(CylindricalSurface inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetPosition(CylindricalSurface inItem, FrameRef inPosition) => inItem.SetFrameRaw(inPosition);

		protected override void SetRadius(CylindricalSurface inItem, double inRadius) => inItem.SetRadiusRaw(inRadius);

		protected override string GetName(CylindricalSurface inItem) => inItem.UserName;

		protected override FrameRef GetPosition(CylindricalSurface inItem) => inItem.Frame;

		protected override double GetRadius(CylindricalSurface inItem) => inItem.Radius;
	}
}
