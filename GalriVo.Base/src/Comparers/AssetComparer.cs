using GalriVo.Base.Assets;
using GalriVo.Base.Storages;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a comparer of <see cref="IAsset"/>.
    /// </summary>
    /// <seealso cref="IAsset"/>
    /// <seealso cref="IComparer{T}"/>
    public sealed class AssetComparer : IComparer<IAsset>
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
        /// Initializes a new instance of the <see cref="AssetComparer"/> class.
        /// </summary>
        public AssetComparer()
        {
            // This constructor leaves orderBy at the enum's default value.
            this.foldersAtFirst = true;
            this.increasingOrder = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssetComparer"/> class.
        /// </summary>
        /// <param name="inOrderBy">Order by value.</param>
        /// <param name="inFoldersAtFirst">Sort folders at first place.</param>
        /// <param name="inIncreasingOrder">
        /// Sort in increasing order when set to <c>true</c>.
        /// Sort in decreasing order when set to <c>false</c>.
        /// </param>
        public AssetComparer(StorageItemOrderBy inOrderBy, bool inFoldersAtFirst, bool inIncreasingOrder)
        {
            // With this overload, all three sort settings come from the caller.
            this.orderBy = inOrderBy;
            this.foldersAtFirst = inFoldersAtFirst;
            this.increasingOrder = inIncreasingOrder;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(IAsset x, IAsset y)
        {
            // The same reference, or two nulls, compare as equal.
            if (x == y)
            {
                return 0;
            }
            // A null asset ties with anything, so nulls are not pushed to either end of the list.
            if (x == null || y == null)
            {
                return 0;
            }

            // If items are folder and we do ordering by name...
            if (this.foldersAtFirst)
            {
                // This folder rule returns before the order flip at the end, so folders stay first
                // even in decreasing order.
                if (x.AssetType == AssetType.Folder &&
                    y.AssetType != AssetType.Folder)
                {
                    return -1;
                }
                if (x.AssetType != AssetType.Folder &&
                    y.AssetType == AssetType.Folder)
                {
                    return 1;
                }
            }

            // Every branch of the switch sets the result before the optional inversion.
            int returnValue;
            switch (this.orderBy)
            {
                // Assets are compared by asset name, not by path, using the current culture.
                case StorageItemOrderBy.Name:
                    // Compares the names...
                    returnValue = String.Compare(x.AssetName, y.AssetName, StringComparison.CurrentCulture);
                    break;
                case StorageItemOrderBy.Size:
                    // Size only separates two file assets; otherwise the name decides.
                    if (x.AssetType == AssetType.File && y.AssetType == AssetType.File)
                    {
                        returnValue = this.GetSize(x).CompareTo(this.GetSize(y));
                    }
                    else
                    {
                        returnValue = String.Compare(x.AssetName, y.AssetName, StringComparison.CurrentCulture);
                    }
                    break;
                case StorageItemOrderBy.ModificationDate:
                    // The modification date only separates two file assets; otherwise the name
                    // decides.
                    if (x.AssetType == AssetType.File && y.AssetType == AssetType.File)
                    {
                        returnValue = this.GetModificationDate(x).CompareTo(this.GetModificationDate(y));
                    }
                    else
                    {
                        returnValue = String.Compare(x.AssetName, y.AssetName, StringComparison.CurrentCulture);
                    }
                    break;
                // Any order value without its own case falls back to comparing names.
                default:
                    returnValue = String.Compare(x.AssetName, y.AssetName, StringComparison.CurrentCulture);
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

        /// <summary>
        /// Gets the size in bytes of the specified asset.
        /// </summary>
        private long GetSize(IAsset inAsset)
        {
            // An asset that is not a file has size 0.
            if (inAsset.AssetType != AssetType.File)
            {
                return 0;
            }
            else
            {
                // This cast relies on every asset of type File implementing IFileAsset.
                return ((IFileAsset)inAsset).AssetSize;
            }
        }

        /// <summary>
        /// Gets the last modification date of the specified asset.
        /// </summary>
        private DateTime GetModificationDate(IAsset inAsset)
        {
            // An asset that is not a file gets DateTime.MinValue as its date.
            if (inAsset.AssetType != AssetType.File)
            {
                return DateTime.MinValue;
            }
            else
            {
                // This cast relies on every asset of type File implementing IFileAsset.
                return ((IFileAsset)inAsset).AssetLastModification;
            }
        }

        /// <summary>
        /// A statically initialized instance of the <see cref="AssetComparer"/> class.
        /// </summary>
        public static readonly AssetComparer Instance = new AssetComparer();
    }
}
