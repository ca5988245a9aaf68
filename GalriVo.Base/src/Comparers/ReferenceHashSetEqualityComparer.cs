using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares enumerables by reference equality.
    /// </summary>
    public class ReferenceHashSetEqualityComparer<T> : System.Collections.Generic.EqualityComparer<HashSet<T>> where T : class
    {
        /// <summary>
        /// A statically initialized instance of the <see cref="ReferenceHashSetEqualityComparer{T}"/> class referencing.
        /// </summary>
        public static readonly ReferenceHashSetEqualityComparer<T> References = new ReferenceHashSetEqualityComparer<T>();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(HashSet<T>? x, HashSet<T>? y)
        {
            return ReferenceEquals(x, y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(HashSet<T>? obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
