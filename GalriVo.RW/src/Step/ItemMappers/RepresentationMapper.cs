/*
 * Maps the generic representation entity onto the Representation item by overriding the accessors
 * of RepresentationBaseMapper. The internal non-generic class fixes the item and context types to
 * RepresentationItem and RepresentationContext, while the generic class does the work. Name and
 * items are read and written through the item's Rep object, while ContextOfItems is a property of
 * the item itself. Rep therefore has to exist before the name or item accessors run.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    class RepresentationMapper : RepresentationMapper<RepresentationItem, RepresentationContext>
    {
    }

    public class RepresentationMapper<TRepresentationItem, TRepresentationContext> : RepresentationBaseMapper<Representation<TRepresentationItem, TRepresentationContext>, TRepresentationItem, TRepresentationContext> where TRepresentationItem : class where TRepresentationContext : class
    {
        protected override void SetName(Representation<TRepresentationItem, TRepresentationContext> inItem, string inName)
        {
            inItem.Rep.Name = inName;
        }

        protected override void SetItems(Representation<TRepresentationItem, TRepresentationContext> inItem, List<TRepresentationItem> inItems)
        {
            inItem.Rep.Items = inItems;
        }

        /// <summary>
        /// Overwrites an existing entry only. Items must already be assigned with more than inIndix
        /// entries, or the List indexer throws.
        /// </summary>
        protected override void SetItem(Representation<TRepresentationItem, TRepresentationContext> inItem, int inIndix, TRepresentationItem inRepresentationItem)
        {
            inItem.Rep.Items[inIndix] = inRepresentationItem;
        }

        protected override void SetContextOfItems(Representation<TRepresentationItem, TRepresentationContext> inItem, TRepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }

        protected override string GetName(Representation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.Rep.Name;
        }

        protected override List<TRepresentationItem> GetItems(Representation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.Rep.Items;
        }

        protected override TRepresentationContext GetContextOfItems(Representation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.ContextOfItems;
        }
    }
}
