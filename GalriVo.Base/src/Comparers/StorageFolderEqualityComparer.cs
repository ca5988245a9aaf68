using GalriVo.Base.Storages;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    /// <seealso cref="IStorageFolder"/>
    /// <seealso cref="EqualityComparer{T}"/>
    public sealed class StorageFolderEqualityComparer : EqualityComparer<IStorageFolder>
    {
        /// <summary>
        /// Gets a statically initialized instance of the <see cref="StorageFolderEqualityComparer"/> class.
        /// </summary>
        public static readonly StorageFolderEqualityComparer Instance = new StorageFolderEqualityComparer();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(IStorageFolder x, IStorageFolder y)
        {
            // Equality is delegated to the folder's own Equals, so x must not be null.
            return x.Equals(y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(IStorageFolder obj)
        {
            // The hash is delegated to the folder itself, so it must agree with that folder type's
            // Equals.
            return obj.GetHashCode();
        }
    }
}
