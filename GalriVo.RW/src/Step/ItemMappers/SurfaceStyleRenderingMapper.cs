/*
 * Stores the rendering method and the surface colour directly on a SurfaceStyleRendering item,
 * with each setter paired with its getter.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// Uses IColour as the colour type, so any item that implements it can be stored as the surface
	/// colour.
	/// </summary>
	internal class SurfaceStyleRenderingMapper :
		SurfaceStyleRenderingBaseMapper<SurfaceStyleRendering, ShadingSurfaceMethod, IColour>
	{
		protected override void SetRenderingMethod(SurfaceStyleRendering inItem, ShadingSurfaceMethod? inRenderingMethod) =>
			inItem.RenderingMethod = inRenderingMethod;

		protected override void SetSurfaceColour(SurfaceStyleRendering inItem, IColour inSurfaceColour) =>
			inItem.SurfaceColour = inSurfaceColour;

		protected override ShadingSurfaceMethod? GetRenderingMethod(SurfaceStyleRendering inItem) =>
			inItem.RenderingMethod;

		protected override IColour GetSurfaceColour(SurfaceStyleRendering inItem) =>
			inItem.SurfaceColour;
	}
}
