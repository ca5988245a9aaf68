/*
 * Compares face provider references with no identifier shortcut: after the null checks, only
 * Editable.AreSimilar decides. Hash codes come from WithFacesShape.Identifier, so references whose
 * shapes share an Identifier share a hash code. Instance is a shared comparer.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Comparers
{
    /// <summary>
    /// Compare two <see cref="GalriVo.Geometry.Providers.IFaceProviderReference"/>with their Similarity to be sure they are the same.
    /// </summary>
    public sealed class SimilarFaceProviderReferenceEqualityComparer : EqualityComparer<IFaceProviderReference>
    {
        public static readonly SimilarFaceProviderReferenceEqualityComparer Instance = new SimilarFaceProviderReferenceEqualityComparer();

        public override bool Equals(IFaceProviderReference x, IFaceProviderReference y)
        {
            // Two null references count as equal; one null against a non-null is unequal.
            if (x == null && y == null)
                return true;

            if (x == null || y == null)
                return false;

            return GalriVo.Base.Editables.Editable.AreSimilar(x, y);
        }

        public override int GetHashCode(IFaceProviderReference obj)
        {
            return obj.WithFacesShape.Identifier.GetHashCode();
        }
    }
}
