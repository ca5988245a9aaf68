/*
 * Follows the same steps for configuration references. A null pair matches and a single null
 * fails. References whose Configuration compares equal with == match immediately, and
 * Editable.AreSimilar settles the rest. Hash codes come from the Configuration object, and
 * Instance is a shared comparer.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Configurations;

namespace GalriVo.Geometry.Comparers
{
    /// <summary>
    /// Compare two <see cref="GalriVo.Geometry.Configurations.IConfigurationReference"/>with their Similarity to be sure they are the same.
    /// </summary>
    public sealed class SimilarConfigurationReferenceEqualityComparer : EqualityComparer<IConfigurationReference>
    {
        public static readonly SimilarConfigurationReferenceEqualityComparer Instance = new SimilarConfigurationReferenceEqualityComparer();

        public override bool Equals(IConfigurationReference x, IConfigurationReference y)
        {
            if (x == null && y == null)
                return true;

            if (x == null || y == null)
                return false;

            // AreSimilar is consulted only when this shortcut fails, for example for two
            // references to distinct Configuration objects.
            if (x.Configuration == y.Configuration)
                return true;

            return GalriVo.Base.Editables.Editable.AreSimilar(x, y);
        }

        public override int GetHashCode(IConfigurationReference obj)
        {
            return obj.Configuration.GetHashCode();
        }
    }
}
