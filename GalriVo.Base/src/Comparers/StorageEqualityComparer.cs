using GalriVo.Base.Storages;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// <inheritdoc/>
    /// </summary>
    /// <seealso cref="IStorage"/>
    /// <seealso cref="EqualityComparer{T}"/>
    public sealed class StorageEqualityComparer : EqualityComparer<IStorage>
    {
        /// <summary>
        /// Gets a statically initialized instance of the <see cref="StorageEqualityComparer"/> class.
        /// </summary>
        public static readonly StorageEqualityComparer Instance = new StorageEqualityComparer();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(IStorage x, IStorage y)
        {
            // Equality is delegated to the storage's own Equals, so x must not be null.
            return x.Equals(y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(IStorage obj)
        {
            // The hash comes from the storage instance, so it must agree with that storage's
            // Equals.
            return obj.GetHashCode();
        }
    }
}
