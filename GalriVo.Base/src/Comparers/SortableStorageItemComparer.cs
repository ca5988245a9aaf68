using GalriVo.Base.Storages;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    /// <seealso cref="SortableStorageItem"/>
    /// <seealso cref="Comparer{T}"/>
    public sealed class SortableStorageItemComparer : IComparer<SortableStorageItem>
    {
        /// <summary>
        /// Gets the sort order.
        /// </summary>
        private readonly StorageItemOrderBy orderBy;

        /// <summary>
        /// Represents a value indicating whether the folders must be sorted 
        /// at first place always.
        /// </summary>
        private readonly bool foldersAtFirst;

        /// <summary>
        /// Represents a value indicating if the sort order is crescent or decrescent.
        /// </summary>
        private readonly bool increasingOrder;

        /// <summary>
        /// Initializes a new instance of the <see cref="SortableStorageItemComparer"/> class.
        /// </summary>
        /// <param name="inOrderBy">Order by value.</param>
        public SortableStorageItemComparer(StorageItemOrderBy inOrderBy)
        {
            // With this overload, folders always sort first and the order is increasing.
            this.orderBy = inOrderBy;
            this.foldersAtFirst = true;
            this.increasingOrder = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortableStorageItemComparer"/> class.
        /// </summary>
        /// <param name="inOrderBy">Order by value.</param>
        /// <param name="inFoldersAtFirst">Sort folders at first place.</param>
        public SortableStorageItemComparer(StorageItemOrderBy inOrderBy, bool inFoldersAtFirst)
        {
            // With this overload the order is always increasing, and only the folder placement can
            // be chosen.
            this.orderBy = inOrderBy;
            this.foldersAtFirst = inFoldersAtFirst;
            this.increasingOrder = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SortableStorageItemComparer"/> class.
        /// </summary>
        /// <param name="inOrderBy">Order by value.</param>
        /// <param name="inFoldersAtFirst">Sort folders at first place.</param>
        /// <param name="inIncreasingOrder">
        /// Sort in increasing order when set to <c>true</c>.
        /// Sort in decreasing order when set to <c>false</c>.
        /// </param>
        public SortableStorageItemComparer(StorageItemOrderBy inOrderBy, bool inFoldersAtFirst, bool inIncreasingOrder)
        {
            // With this overload, all three sort settings come from the caller.
            this.orderBy = inOrderBy;
            this.foldersAtFirst = inFoldersAtFirst;
            this.increasingOrder = inIncreasingOrder;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(SortableStorageItem x, SortableStorageItem y)
        {
            // The same reference, or two nulls, compare as equal.
            if (x == y)
            {
                return 0;
            }
            // A null item ties with anything, so nulls are not pushed to either end of the list.
            if (x == null || y == null)
            {
                return 0;
            }

            // If items are folder and we do ordering by name...
            var xItemType = x.Item.ItemType;
            // Each item type is read once and reused for both the folder rule and the size and
            // date rules.
            var yItemType = y.Item.ItemType;
            // Folders go ahead of files before any other criterion is applied.
            if (foldersAtFirst)
            {
                // This folder rule returns before the order flip at the end, so folders stay first
                // even in decreasing order.
                if (xItemType == StorageItemType.Folder &&
                    yItemType != StorageItemType.Folder)
                {
                    return -1;
                }
                if (xItemType != StorageItemType.Folder &&
                    yItemType == StorageItemType.Folder)
                {
                    return 1;
                }
            }

            // Every branch of the switch sets the result before the optional inversion.
            int returnValue;
            switch (this.orderBy)
            {
                // Sorting by name compares full paths using the current culture.
                case StorageItemOrderBy.Name:
                    // Compares the names...
                    returnValue = String.Compare(x.Item.Path, y.Item.Path, StringComparison.CurrentCulture);
                    break;
                case StorageItemOrderBy.Size:
                    // Size only separates two files; when a folder is involved, the path decides.
                    if (xItemType == StorageItemType.File &&
                        yItemType == StorageItemType.File)
                    {
                        returnValue = x.Size.CompareTo(y.Size);
                    }
                    else
                    {
                        returnValue = String.Compare(x.Item.Path, y.Item.Path, StringComparison.CurrentCulture);
                    }
                    break;
                // The date only separates two files; when a folder is involved, the path decides.
                case StorageItemOrderBy.ModificationDate:
                    if (xItemType == StorageItemType.File &&
                        yItemType == StorageItemType.File)
                    {
                        returnValue = x.ModificationDate.CompareTo(y.ModificationDate);	
                    }
                    else
                    {
                        returnValue = String.Compare(x.Item.Path, y.Item.Path, StringComparison.CurrentCulture);	
                    }
                    break;
                // Any order value without its own case falls back to comparing paths.
                default:
                    returnValue = String.Compare(x.Item.Path, y.Item.Path, StringComparison.CurrentCulture);
                    break;
            }

            // If we need to invert sort order...
            if (!this.increasingOrder)
            {
                // The result is negated to reverse the order; for example, -1 becomes 1.
                returnValue *= -1;
            }

            return returnValue;
        }
    }
}
