/*
 * Stores the rendering method, surface colour and properties list directly on a
 * SurfaceStyleRenderingWithProperties item. Each setter has a matching getter. SetProperty writes
 * into the list that SetProperties attached, so that list must already be set.
 */
using System.Collections.Generic;

using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	/// <summary>
	/// Uses the same method and colour types as the plain rendering mapper, with
	/// RenderingPropertiesSelect as the element type of the property list.
	/// </summary>
	internal class SurfaceStyleRenderingWithPropertiesMapper :
		SurfaceStyleRenderingWithPropertiesBaseMapper<SurfaceStyleRenderingWithProperties, ShadingSurfaceMethod, IColour, RenderingPropertiesSelect>
	{
		protected override void SetRenderingMethod(SurfaceStyleRenderingWithProperties inItem, ShadingSurfaceMethod? inRenderingMethod) =>
			inItem.RenderingMethod = inRenderingMethod;

		protected override void SetSurfaceColour(SurfaceStyleRenderingWithProperties inItem, IColour inSurfaceColour) =>
			inItem.SurfaceColour = inSurfaceColour;

		protected override void SetProperties(SurfaceStyleRenderingWithProperties inItem, List<RenderingPropertiesSelect> inProperties) =>
			inItem.Properties = inProperties;

		/// <summary>
		/// Replaces an existing slot, so the list must already hold at least inIndix + 1 entries,
		/// or the List indexer throws.
		/// </summary>
		protected override void SetProperty(SurfaceStyleRenderingWithProperties inItem, int inIndix, RenderingPropertiesSelect inProperty) =>
			inItem.Properties[inIndix] = inProperty;

		protected override ShadingSurfaceMethod? GetRenderingMethod(SurfaceStyleRenderingWithProperties inItem) =>
			inItem.RenderingMethod;

		protected override IColour GetSurfaceColour(SurfaceStyleRenderingWithProperties inItem) =>
			inItem.SurfaceColour;

		protected override List<RenderingPropertiesSelect> GetProperties(SurfaceStyleRenderingWithProperties inItem) =>
			inItem.Properties;
	}
}
