/*
 * Decides equality of assembly references in steps. Two nulls match and a single null does not.
 * Equal Assembly.Identifier values match at once, and otherwise Editable.AreSimilar decides.
 * Hashing uses the same Assembly.Identifier, and Instance is a shared comparer.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Assemblies;

namespace GalriVo.Geometry.Comparers
{
    /// <summary>
    /// Compare two <see cref="GalriVo.Geometry.Assemblies.IAssemblyReference"/>with their Similarity to be sure they are the same.
    /// </summary>
    public sealed class SimilarAssemblyReferenceEqualityComparer : EqualityComparer<IAssemblyReference>
    {
        public static readonly SimilarAssemblyReferenceEqualityComparer Instance = new SimilarAssemblyReferenceEqualityComparer();

        public override bool Equals(IAssemblyReference x, IAssemblyReference y)
        {
            if (x == null && y == null)
                return true;

            if (x == null || y == null)
                return false;

            // Because this check runs first, references to the same assembly match without calling
            // AreSimilar.
            if (x.Assembly.Identifier == y.Assembly.Identifier)
                return true;

            return GalriVo.Base.Editables.Editable.AreSimilar(x, y);
        }

        public override int GetHashCode(IAssemblyReference obj)
        {
            return obj.Assembly.Identifier.GetHashCode();
        }
    }
}
