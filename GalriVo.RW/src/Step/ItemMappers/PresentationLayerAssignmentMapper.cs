/*
 * Supplies the property accessors for the generic presentation layer assignment item, plus a
 * non-generic variant that fixes the layered item type to LayeredItem. The generic class is public
 * and accepts any reference type as TLayeredItem.
 */
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    class PresentationLayerAssignmentMapper : PresentationLayerAssignmentMapper<LayeredItem>
    {
    }

    public class PresentationLayerAssignmentMapper<TLayeredItem> : PresentationLayerAssignmentBaseMapper<PresentationLayerAssignment<TLayeredItem>, TLayeredItem> where TLayeredItem : class
    {
        protected override void SetName(PresentationLayerAssignment<TLayeredItem> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDescription(PresentationLayerAssignment<TLayeredItem> inItem, string inDescription)
        {
            inItem.Description = inDescription;
        }

        protected override void SetAssignedItems(PresentationLayerAssignment<TLayeredItem> inItem, List<TLayeredItem> inAssignedItems)
        {
            inItem.AssignedItems = inAssignedItems;
        }

        /// <summary>
        /// Overwrites one slot of the list installed by SetAssignedItems, so it must run after that
        /// call and with an index below the list's count; Read keeps this order.
        /// </summary>
        protected override void SetAssignedItem(PresentationLayerAssignment<TLayeredItem> inItem, int inIndix, TLayeredItem inAssignedItem)
        {
            inItem.AssignedItems[inIndix] = inAssignedItem;
        }

        protected override string GetName(PresentationLayerAssignment<TLayeredItem> inItem)
        {
            return inItem.Name;
        }

        protected override string GetDescription(PresentationLayerAssignment<TLayeredItem> inItem)
        {
            return inItem.Description;
        }

        protected override List<TLayeredItem> GetAssignedItems(PresentationLayerAssignment<TLayeredItem> inItem)
        {
            return inItem.AssignedItems;
        }
    }
}
