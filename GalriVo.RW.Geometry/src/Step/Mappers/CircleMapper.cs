/*
 * Maps STEP circles onto CircleCurve objects. The name, the placement frame and the radius are
 * copied to the curve's raw setters on reading, and the same three values are returned unchanged
 * on writing.
 */
using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
	internal class CircleMapper : CircleBaseMapper<CircleCurve, FrameRef>
	{
		protected override void SetName(CircleCurve inItem, string inName) => inItem.SetUserNameRaw(inName);

		protected override void SetPosition(CircleCurve inItem, FrameRef inPosition) => inItem.SetFrameRaw(inPosition);

		protected override void SetRadius(CircleCurve inItem, double inRadius) => inItem.SetRadiusRaw(inRadius);

		protected override string GetName(CircleCurve inItem) => inItem.UserName;

		protected override FrameRef GetPosition(CircleCurve inItem) => inItem.Frame;

		protected override double GetRadius(CircleCurve inItem) => inItem.Radius;
	}
}
