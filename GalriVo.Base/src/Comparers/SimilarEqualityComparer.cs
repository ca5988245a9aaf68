using GalriVo.Base.Editables;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a comparer of <see cref="ISimilar"/>.
    /// </summary>
    public sealed class SimilarEqualityComparer<T> : EqualityComparer<T> where T : class, ISimilar
    {
        #region EqualityComparer
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(T x, T y)
        {
            // Two null items count as equal.
            if(x == null && y == null)
            {
                return true;
            }

            // Non-null items are equal when Editable.AreSimilar says so, not when they are the
            // same reference.
            return x == null || y == null ? false : Editable.AreSimilar(x, y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(T obj)
        {
            // Similarity is not bound to any hashable state, so all items share one hash.
            return 0;
        }
        #endregion
    }
}
