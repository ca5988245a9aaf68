using GalriVo.Base.Documents;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares IPackageDescription instances.
    /// </summary>
    /// <seealso cref="EqualityComparer{T}"/>
    public sealed class PackageEntryDescriptionEqualityComparer : EqualityComparer<PackageEntryDescription>
    {
        /// <summary>
        /// A statically initialized instance of the <see cref="PackageEntryDescriptionEqualityComparer"/> class.
        /// </summary>
        public static readonly PackageEntryDescriptionEqualityComparer Instance = new PackageEntryDescriptionEqualityComparer();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(PackageEntryDescription x, PackageEntryDescription y)
        {
            // Two null descriptions are equal.
            if (x is null && y is null)
            {
                return true;
            }

            // When exactly one description is null the result is false; otherwise the
            // description's own Equals decides.
            return x is null || y is null ? false : x.Equals(y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(PackageEntryDescription obj)
        {
            // The hash comes from the description itself, so it must agree with that type's
            // Equals.
            return obj.GetHashCode();
        }
    }
}
