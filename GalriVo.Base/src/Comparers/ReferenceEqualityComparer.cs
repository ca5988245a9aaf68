using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a reference type objecr comparer.
    /// </summary>
    public class ReferenceEqualityComparer<T> : System.Collections.Generic.EqualityComparer<T> where T : class
    {
        /// <summary>
        /// A statically initialized instance of the <see cref="ReferenceEqualityComparer{T}"/> class.
        /// </summary>
        public static readonly ReferenceEqualityComparer<T> Instance = new ReferenceEqualityComparer<T>();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(T? x, T? y)
        {
            // Equality is by reference only, even when T overrides Equals.
            return ReferenceEquals(x, y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(T? obj)
        {
            // The hash is by object identity, so an override of GetHashCode on T is bypassed.
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
