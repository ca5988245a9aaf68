/*
 * Maps ManifoldSurfaceShapeRepresentation items by supplying the accessors that
 * ManifoldSurfaceShapeRepresentationBaseMapper uses. The name and the item list live on the
 * wrapped Rep object, while the context of items is stored on the item itself. The one-parameter
 * variant fixes the context type to RepresentationContext.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
	public class ManifoldSurfaceShapeRepresentationMapper<TRepresentationItem>
		: ManifoldSurfaceShapeRepresentationMapper<TRepresentationItem, RepresentationContext>
		where TRepresentationItem : class
	{
	}

	public class ManifoldSurfaceShapeRepresentationMapper<TRepresentationItem, TRepresentationContext>
		: ManifoldSurfaceShapeRepresentationBaseMapper<ManifoldSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext>, TRepresentationItem, TRepresentationContext>
		where TRepresentationItem : class
		where TRepresentationContext : class
	{
		protected override void SetName(ManifoldSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, string inName)
		{
			// Goes through Rep, so Rep must be non-null before any name or item accessor is
			// called.
			inItem.Rep.Name = inName;
		}

		protected override void SetItems(ManifoldSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, List<TRepresentationItem> inItems)
		{
			inItem.Rep.Items = inItems;
		}

		/// <summary>
		/// Writes into the list stored by SetItems, so that list must be set first and must already
		/// have an entry at inIndix.
		/// </summary>
		protected override void SetItem(ManifoldSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, int inIndix, TRepresentationItem inRepresentationItem)
		{
			inItem.Rep.Items[inIndix] = inRepresentationItem;
		}

		protected override void SetContextOfItems(ManifoldSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, TRepresentationContext inContextOfItems)
		{
			inItem.ContextOfItems = inContextOfItems;
		}

		protected override string GetName(ManifoldSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
		{
			return inItem.Rep.Name;
		}

		protected override List<TRepresentationItem> GetItems(ManifoldSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
		{
			return inItem.Rep.Items;
		}

		protected override TRepresentationContext GetContextOfItems(ManifoldSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
		{
			return inItem.ContextOfItems;
		}
	}
}
