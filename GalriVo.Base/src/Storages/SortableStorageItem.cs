namespace GalriVo.Base.Storages {
    /// <summary>
    /// Utility object to sort items
    /// </summary>
    public sealed class SortableStorageItem {
        /// <summary>
        /// The storage item
        /// </summary>
        public readonly global::GalriVo.Base.Storages.IStorageItem Item;

        /// <summary>
        /// The item size
        /// </summary>
        public readonly long Size;

        /// <summary>
        /// The item modification date
        /// </summary>
        public readonly System.DateTime ModificationDate;

        /// <summary>
        /// Files carry a real size and modification date so they can be sorted by either.
        /// </summary>
        public SortableStorageItem(global::GalriVo.Base.Storages.IStorageFile inItem, long inSize, System.DateTime inModificationDate) {
            Item = inItem;
            Size = inSize;
            ModificationDate = inModificationDate;
        }

        /// <summary>
        /// Folders get size 0 and the minimum date, so they sort before files in ascending order by
        /// size or date.
        /// </summary>
        public SortableStorageItem(global::GalriVo.Base.Storages.IStorageFolder inItem) {
            Item = inItem;
            Size = 0L;
            ModificationDate = System.DateTime.MinValue;
        }
    }
}
