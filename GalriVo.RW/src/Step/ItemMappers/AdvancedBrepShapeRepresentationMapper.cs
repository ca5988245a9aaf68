/*
 * Maps the advanced B-rep shape representation entity onto the generic
 * AdvancedBrepShapeRepresentation item by overriding the base mapper's get and set accessors.
 * Three classes form a chain of defaults. The internal non-generic class fixes both type arguments
 * to RepresentationItem and RepresentationContext. The one-argument class fixes only the context,
 * and the two-argument class holds all the accessor code. Name and items live on the item's Rep
 * object while the context of items sits on the item itself, so Rep must be non-null before any
 * name or item accessor runs.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    class AdvancedBrepShapeRepresentationMapper : AdvancedBrepShapeRepresentationMapper<RepresentationItem, RepresentationContext>
    {
    }

    public class AdvancedBrepShapeRepresentationMapper<TRepresentationItem> : AdvancedBrepShapeRepresentationMapper<TRepresentationItem, RepresentationContext> where TRepresentationItem : class
    {
    }

    public class AdvancedBrepShapeRepresentationMapper<TRepresentationItem, TRepresentationContext> : AdvancedBrepShapeRepresentationBaseMapper<AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext>, TRepresentationItem, TRepresentationContext> where TRepresentationItem : class where TRepresentationContext : class
    {
        protected override void SetName(AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, string inName)
        {
            inItem.Rep.Name = inName;
        }

        protected override void SetItems(AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, List<TRepresentationItem> inItems)
        {
            inItem.Rep.Items = inItems;
        }

        /// <summary>
        /// Replaces one entry in place. The list must already be set and hold more than inIndix
        /// entries, because the List indexer throws ArgumentOutOfRangeException otherwise. It never
        /// grows the list.
        /// </summary>
        protected override void SetItem(AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, int inIndix, TRepresentationItem inRepresentationItem)
        {
            inItem.Rep.Items[inIndix] = inRepresentationItem;
        }

        protected override void SetContextOfItems(AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem, TRepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }

        protected override string GetName(AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.Rep.Name;
        }

        protected override List<TRepresentationItem> GetItems(AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.Rep.Items;
        }

        protected override TRepresentationContext GetContextOfItems(AdvancedBrepShapeRepresentation<TRepresentationItem, TRepresentationContext> inItem)
        {
            return inItem.ContextOfItems;
        }
    }
}
