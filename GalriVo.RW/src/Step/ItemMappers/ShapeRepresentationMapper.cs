/*
 * Maps the shape representation entity onto the generic ShapeRepresentation item by overriding the
 * accessors of ShapeRepresentationBaseMapper. Three classes narrow the type arguments step by
 * step. The internal non-generic class uses RepresentationItem and RepresentationContext, and the
 * one-argument class keeps a caller-chosen item type with RepresentationContext. The two-argument
 * class holds all the accessor code. Name and Items go through the item's Rep object, and
 * ContextOfItems through the item itself.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    class ShapeRepresentationMapper : ShapeRepresentationMapper<RepresentationItem, RepresentationContext>
    {
    }

    public class ShapeRepresentationMapper<TRepresentationItem> : ShapeRepresentationMapper<TRepresentationItem, RepresentationContext> where TRepresentationItem : class
    {
    }

    public class ShapeRepresentationMapper<TRepresentationItem, TRepresentationContext> : ShapeRepresentationBaseMapper<ShapeRepresentation<TRepresentationItem, TRepresentationContext>, TRepresentationItem, TRepresentationContext> where TRepresentationItem : class where TRepresentationContext : class
    {
        protected override void SetName(ShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, string inName)
        {
            inItem.Rep.Name = inName;
        }

        protected override void SetItems(ShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, List<TRepresentationItem> inItems)
        {
            inItem.Rep.Items = inItems;
        }

        /// <summary>
        /// Sets one slot in place, so Items must already hold an entry at inIndix. The List indexer
        /// throws ArgumentOutOfRangeException for an index at or past Count and never grows the
        /// list.
        /// </summary>
        protected override void SetItem(ShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, int inIndix, TRepresentationItem inRepresentationItem)
        {
            inItem.Rep.Items[inIndix] = inRepresentationItem;
        }

        protected override void SetContextOfItems(ShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, TRepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }

        protected override string GetName(ShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.Rep.Name;
        }

        protected override List<TRepresentationItem> GetItems(ShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.Rep.Items;
        }

        protected override TRepresentationContext GetContextOfItems(ShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.ContextOfItems;
        }
    }
}
