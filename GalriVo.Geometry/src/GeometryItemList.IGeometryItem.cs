/*
 * Holds the Items property and its setters. Whole-list assignment (SetItems) and single-slot
 * replacement (SetItem) go through address helpers, with a lambda that stores the value and raises
 * the Items change notification. The Raw variants write the field directly with no notification
 * and no undo. Items is kept out of data-contract serialisation; ItemsIds in GeometryItemList
 * carries it as reference ids instead.
 */
namespace GalriVo.Geometry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using GalriVo.Base.Attributes;
    using GalriVo.Base.Editables;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Geometry.Meshes;
    using GalriVo.Geometry.Meshes.Writers;

    partial class GeometryItemList
    {
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public List<IGeometryItem> Items
        {
            get
            {
                return this.items;
            }
            set
            {
                // The property setter always manages undo/redo. Call SetItems with false to skip
                // it.
                SetItems(value, true);
            }
        }

        public void SetItems(List<IGeometryItem> inValue, bool inManageUndoRedo)
        {
            this.SetAddresses(this.items, inValue, v => { this.items = v; this.OnPropertyChanged("Items", PropertyModifications.Items); }, "Items", inManageUndoRedo);
        }

        public void SetItemsRaw(List<IGeometryItem> inValue)
        {
            this.items = inValue;
        }

        public void SetItem(int inIndix, IGeometryItem inGeometryItem, bool inManageUndoRedo)
        {
            // The slot's current item is passed as the old value. inIndix must be a valid index
            // into the current list, or the List indexer throws.
            this.SetAddress(this.items[inIndix], inGeometryItem, v => { this.items[inIndix] = v; this.OnPropertyChanged("Items", PropertyModifications.Items); }, "Items", inManageUndoRedo);
        }

        public void SetItemRaw(int inIndix, IGeometryItem inGeometryItem)
        {
            // Replaces one slot silently, with no change notification and no undo entry.
            this.items[inIndix] = inGeometryItem;
        }
    }
}
