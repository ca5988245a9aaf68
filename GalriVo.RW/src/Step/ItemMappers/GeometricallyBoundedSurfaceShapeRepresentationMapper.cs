/*
 * Provides three levels of the geometrically bounded surface shape representation mapper: a
 * non-generic one fixed to RepresentationItem and RepresentationContext, one that fixes only the
 * context, and a fully generic one that holds all the code. The generic level keeps the name and
 * items on the item's Rep member but keeps the context on the item itself, so moving where a value
 * lives means changing both its setter and its matching getter.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	class GeometricallyBoundedSurfaceShapeRepresentationMapper : GeometricallyBoundedSurfaceShapeRepresentationMapper<RepresentationItem, RepresentationContext>
	{
	}

	/// <summary>
	/// Leaves the item type open while fixing the context to RepresentationContext.
	/// </summary>
	public class GeometricallyBoundedSurfaceShapeRepresentationMapper<TRepresentationItem> : GeometricallyBoundedSurfaceShapeRepresentationMapper<TRepresentationItem, RepresentationContext> where TRepresentationItem : class
	{
	}

	public class GeometricallyBoundedSurfaceShapeRepresentationMapper<TRepresentationItem, TRepresentationContext> : GeometricallyBoundedSurfaceShapeRepresentationBaseMapper<GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext>, TRepresentationItem, TRepresentationContext>
		where TRepresentationItem : class
		where TRepresentationContext : class
	{
		protected override void SetName(GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, string inName)
		{
			inItem.Rep.Name = inName;
		}

		protected override void SetItems(GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, System.Collections.Generic.List<TRepresentationItem> inItems)
		{
			inItem.Rep.Items = inItems;
		}

		protected override void SetItem(GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, int inIndix, TRepresentationItem inRepresentationItem)
		{
			// Stores into the list that SetItems attached to Rep, so that list must already be
			// present and long enough for the index.
			inItem.Rep.Items[inIndix] = inRepresentationItem;
		}

		protected override void SetContextOfItems(GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, TRepresentationContext inContextOfItems)
		{
			// Unlike the name and items, the context lives on the item itself, not on Rep.
			inItem.ContextOfItems = inContextOfItems;
		}

		protected override string GetName(GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
		{
			return inItem.Rep.Name;
		}

		protected override System.Collections.Generic.List<TRepresentationItem> GetItems(GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
		{
			return inItem.Rep.Items;
		}

		protected override TRepresentationContext GetContextOfItems(GeometricallyBoundedSurfaceShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
		{
			return inItem.ContextOfItems;
		}
	}
}
