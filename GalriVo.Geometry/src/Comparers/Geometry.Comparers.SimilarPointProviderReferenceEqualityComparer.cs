/*
 * Compares point provider references by owner. A null pair matches and a single null fails. Equal
 * Owner.Identifier values match at once, and Editable.AreSimilar settles the remaining cases. Hash
 * codes also come from Owner.Identifier, and Instance is a shared comparer.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Comparers
{
    /// <summary>
    /// Compare two <see cref="GalriVo.Geometry.Providers.IPointProviderReference"/>with their Similarity to be sure they are the same.
    /// </summary>
    public sealed class SimilarPointProviderReferenceEqualityComparer : EqualityComparer<IPointProviderReference>
    {
        public static readonly SimilarPointProviderReferenceEqualityComparer Instance = new SimilarPointProviderReferenceEqualityComparer();

        public override bool Equals(IPointProviderReference x, IPointProviderReference y)
        {
            if (x == null && y == null)
                return true;

            if (x == null || y == null)
                return false;

            if (x.Owner.Identifier == y.Owner.Identifier)
                return true;

            return GalriVo.Base.Editables.Editable.AreSimilar(x, y);
        }

        public override int GetHashCode(IPointProviderReference obj)
        {
            // Hashing on Owner.Identifier matches the shortcut in Equals, so two references with
            // the same owner identifier get the same hash code.
            return obj.Owner.Identifier.GetHashCode();
        }
    }
}
