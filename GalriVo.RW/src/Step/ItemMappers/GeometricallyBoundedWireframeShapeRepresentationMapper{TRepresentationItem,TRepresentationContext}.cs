/*
 * Implements the wireframe representation accessors for
 * GeometricallyBoundedWireframeShapeRepresentation items. Name and items are read from and written
 * to the item's Rep member, while the context is kept directly on the item. Rep therefore has to
 * exist before any name or item setter runs.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public class GeometricallyBoundedWireframeShapeRepresentationMapper<TRepresentationItem, TRepresentationContext>
        : GeometricallyBoundedWireframeShapeRepresentationBaseMapper<GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext>, TRepresentationItem, TRepresentationContext>
        where TRepresentationItem : class
        where TRepresentationContext : class
    {
        #region Protected Methods

        protected override void SetName(GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, string inName)
        {
            inItem.Rep.Name = inName;
        }

        /// <summary>
        /// Installs the list object itself as Rep.Items; SetItem later fills slots of this same
        /// list.
        /// </summary>
        protected override void SetItems(GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, List<TRepresentationItem> inItems)
        {
            inItem.Rep.Items = inItems;
        }
        /// <summary>
        /// Writes by index into Rep.Items, so SetItems must first have placed a list with more than
        /// inIndix entries; for example, with a 3-entry list only indexes 0 to 2 are valid.
        /// </summary>
        protected override void SetItem(GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, int inIndix, TRepresentationItem inRepresentationItem)
        {
            inItem.Rep.Items[inIndix] = inRepresentationItem;
        }

        /// <summary>
        /// Unlike name and items, the context lives on the outer item, not on Rep.
        /// </summary>
        protected override void SetContextOfItems(GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, TRepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }

        protected override string GetName(GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.Rep.Name;
        }

        protected override List<TRepresentationItem> GetItems(GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.Rep.Items;
        }

        protected override TRepresentationContext GetContextOfItems(GeometricallyBoundedWireframeShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.ContextOfItems;
        }

        #endregion Protected Methods
    }
}
