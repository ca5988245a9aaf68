using GalriVo.Base.Extensions;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares enumerables by reference equality.
    /// </summary>
    public class ReferenceListEqualityComparer<T> : System.Collections.Generic.EqualityComparer<IList<T>> where T : class
    {
        /// <summary>
        /// A statically initialized instance of the <see cref="ReferenceListEqualityComparer{T}"/> class referencing.
        /// </summary>
        public static readonly ReferenceListEqualityComparer<T> References = new ReferenceListEqualityComparer<T>();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(IList<T>? x, IList<T>? y)
        {
            // Equality is decided by EqualsExtension.ListReferenceEquals.
            return EqualsExtension.ListReferenceEquals<T>(x, y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(IList<T>? obj)
        {
            // The hash is by the identity of the list, not by its contents.
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
