using GalriVo.Base.Extensions;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Perform comparison between a <see cref="List{List{T}}"/> instances using reference equality.
    /// </summary>
    public class ReferenceListListEqualityComparer<T> : System.Collections.Generic.EqualityComparer<IList<List<T>>> where T : class
    {
        /// <summary>
        /// A statically initialized instance of the <see cref="ReferenceListListEqualityComparer{T}"/> class.
        /// </summary>
        public static readonly ReferenceListListEqualityComparer<T> References = new ReferenceListListEqualityComparer<T>();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(IList<List<T>>? x, IList<List<T>>? y)
        {
            // Equality is decided by EqualsExtension.ListListReferenceEquals.
            return EqualsExtension.ListListReferenceEquals<T>(x, y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(IList<List<T>>? obj)
        {
            // The hash is by the identity of the outer list, not by its contents.
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
