/*
 * Maps IFC shape representations onto Representation, storing the context, identifier, type and
 * item list. Each setter copies one attribute onto the item, and each getter hands it back for
 * writing, with items kept as Referenceable references.
 */
using GalriVo.RW.Geometry.Ifc.Items;
using GalriVo.RW.Ifc.Items;
using GalriVo.RW.Ifc.ItemMappers;
using System.Collections.Generic;
using Reference = GalriVo.Base.Editables.Referenceable;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcShapeRepresentationMapper : IfcShapeRepresentationBaseMapper<Items.Representation, IfcRepresentationContext, Reference>
    {
        protected override void SetContextOfItems(Items.Representation inItem, IfcRepresentationContext inContextOfItems)
        {
            inItem.ContextOfItems = inContextOfItems;
        }
        protected override void SetRepresentationIdentifier(Items.Representation inItem, string inRepresentationIdentifier)
        {
            inItem.RepresentationIdentifier = inRepresentationIdentifier;
        }
        protected override void SetRepresentationType(Items.Representation inItem, string inRepresentationType)
        {
            inItem.RepresentationType = inRepresentationType;
        }
        protected override void SetItems(Items.Representation inItem, List<Reference> inRepresentationItems)
        {
            // Replaces the whole list; later calls to SetItem write into this same list.
            inItem.Items = inRepresentationItems;
        }
        protected override void SetItem(Items.Representation inItem, int inIndix, Reference inRepresentationItem)
        {
            // Writes by index into the existing Items list. Items must already hold an entry at
            // that position, or the indexer throws.
            inItem.Items[inIndix] = inRepresentationItem;
        }

        protected override IfcRepresentationContext GetContextOfItems(Items.Representation inItem)
        {
            // Returns the context exactly as it was stored by SetContextOfItems.
            return inItem.ContextOfItems;
        }

        protected override string GetRepresentationIdentifier(Items.Representation inItem)
        {
            return inItem.RepresentationIdentifier;
        }

        protected override string GetRepresentationType(Items.Representation inItem)
        {
            return inItem.RepresentationType;
        }

        protected override List<Reference> GetItems(Items.Representation inItem)
        {
            // Returns the stored list object itself, so any change made to it later is seen
            // through this getter.
            return inItem.Items;
        }
    }
}
