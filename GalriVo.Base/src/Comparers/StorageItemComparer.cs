using GalriVo.Base.Storages;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a storage item comparer.
    /// </summary>
    /// <seealso cref="IStorageItem"/>
    /// <seealso cref="IComparer{T}"/>
    public sealed class StorageItemComparer : IComparer<IStorageItem>
    {
        /// <summary>
        /// Defines valid comparison criteria.
        /// </summary>
        public enum OrderBy
        {
            /// <summary>
            /// Full paths are used as comparison criterion.
            /// </summary>
            Path,

            /// <summary>
            /// Short name is used as comparison criterion.
            /// </summary>
            Name
        }

        /// <summary>
        /// Gets the sort order.
        /// </summary>
        private readonly OrderBy orderBy;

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
        /// Initializes a new instance of the <see cref="StorageItemComparer"/> class.
        /// </summary>
        public StorageItemComparer(OrderBy inOrderBy)
        {
            // With this overload, folders always sort first and the order is increasing.
            this.orderBy = inOrderBy;
            this.foldersAtFirst = true;
            this.increasingOrder = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageItemComparer"/> class 
        /// using a value indicating wheter the items must be sorted by name or by full path.
        /// </summary>
        /// <param name="inOrderBy">Sort order.</param>
        /// <param name="inFoldersAtFirst">Folders are sorted apart from files.</param>
        public StorageItemComparer(OrderBy inOrderBy, bool inFoldersAtFirst)
        {
            // With this overload the order is always increasing.
            this.orderBy = inOrderBy;
            this.foldersAtFirst = inFoldersAtFirst;
            this.increasingOrder = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageItemComparer"/> class using a 
        /// value indicating whether the items must be sorted by name or by full path, and a value
        /// indicating whether the increasing order or the decreasing order is to be used.
        /// </summary>
        /// <param name="inOrderBy">Sort order.</param>
        /// <param name="inFoldersAtFirst">Folders are sorted apart from files.</param>
        /// <param name="inIncreasingOrder">
        /// Sort in increasing order when set to <c>true</c>.
        /// Sort in decreasing order when set to <c>false</c>.
        /// </param>
        public StorageItemComparer(OrderBy inOrderBy, bool inFoldersAtFirst, bool inIncreasingOrder)
        {
            // With this overload, all three sort settings come from the caller.
            this.orderBy = inOrderBy;
            this.foldersAtFirst = inFoldersAtFirst;
            this.increasingOrder = inIncreasingOrder;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(IStorageItem x, IStorageItem y)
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
            if (this.foldersAtFirst)
            {
                // Unlike the other storage comparers, the folder rule here follows the order
                // direction, so folders come last in decreasing order.
                if (x.ItemType == StorageItemType.Folder &&
                    y.ItemType != StorageItemType.Folder)
                {
                    // We return right now...
                    return (this.increasingOrder) ? (-1) : (1);
                }
                else if (x.ItemType != StorageItemType.Folder &&
                    y.ItemType == StorageItemType.Folder)
                {
                    // We return right now...
                    return (this.increasingOrder) ? (1) : (-1);
                }
            }

            // Every branch of the switch sets the result before the optional inversion.
            int returnValue;
            switch (this.orderBy)
            {
                case OrderBy.Name:
                    // Compares the names...
                    returnValue = String.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
                    break;
                // Path is the default, and it is stricter because items with the same name in
                // different folders still differ.
                default:
                    // Compares the path (more restrict)...	
                    returnValue = String.Compare(x.Path, y.Path, StringComparison.CurrentCulture);
                    break;
            }

            // If we need to invert sort order...
            if (!this.increasingOrder)
            {
                // The result is negated to reverse the order; for example, 1 becomes -1.
                returnValue *= -1;
            }

            return returnValue;
        }
    }
}
