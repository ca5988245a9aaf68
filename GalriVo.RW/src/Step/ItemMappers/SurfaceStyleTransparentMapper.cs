/*
 * Stores the transparency value directly on a SurfaceStyleTransparent item, using one setter and
 * its matching getter.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class SurfaceStyleTransparentMapper :
		SurfaceStyleTransparentBaseMapper<SurfaceStyleTransparent>
	{
		protected override void SetTransparency(SurfaceStyleTransparent inItem, double inTransparency) =>
			inItem.Transparency = inTransparency;

		protected override double GetTransparency(SurfaceStyleTransparent inItem) =>
			inItem.Transparency;
	}
}
