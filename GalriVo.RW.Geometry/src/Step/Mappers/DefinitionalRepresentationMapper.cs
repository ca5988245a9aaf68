/*
 * Adapts a DefinitionalRepresentation to the generic definitional-representation mapper by routing
 * each attribute override to where it is held. The name and the items go through the wrapped Rep
 * object, using its Raw setters, and are read back from Rep. The context of items is a plain
 * property on the wrapper itself.
 */
using System.Collections.Generic;
using GalriVo.Base.Editables;
using GalriVo.Geometry.Representations;
using GalriVo.RW.Geometry.Step.Items;
using GalriVo.RW.Step.Items;
using ItemMappers = GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class DefinitionalRepresentationMapper : ItemMappers.DefinitionalRepresentationBaseMapper<DefinitionalRepresentation, IRepresentationItem, RepresentationContext>
    {
        protected override void SetName(DefinitionalRepresentation inItem, string inName)
        {
            inItem.Rep.SetUserNameRaw(inName);
        }

        protected override void SetItems(DefinitionalRepresentation inItem, List<IRepresentationItem> inItems)
        {
            inItem.Rep.SetItemsRaw(inItems);
        }

        /// <summary>
        /// Replaces the entry at position inIndix in Rep's item list through SetItemRaw, the
        /// per-index counterpart of SetItems. The index is passed on unchanged, so range rules are
        /// those of SetItemRaw.
        /// </summary>
        protected override void SetItem(DefinitionalRepresentation inItem, int inIndix, IRepresentationItem inRepresentationItem)
        {
            inItem.Rep.SetItemRaw(inIndix, inRepresentationItem);
        }

        protected override void SetContextOfItems(DefinitionalRepresentation inItem, RepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }

        protected override string GetName(DefinitionalRepresentation inItem)
        {
            return inItem.Rep.UserName;
        }

        protected override List<IRepresentationItem> GetItems(DefinitionalRepresentation inItem)
        {
            return inItem.Rep.Items;
        }

        protected override RepresentationContext GetContextOfItems(DefinitionalRepresentation inItem)
        {
            return inItem.ContextOfItems;
        }
    }
}
