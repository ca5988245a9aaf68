using GalriVo.Base.Editables;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares instances of <see cref="IIdentifiable"/>
    /// </summary>
    public sealed class IdentifiableReferenceEqualityComparer<T> : System.Collections.Generic.EqualityComparer<T> where T : class, IIdentifiable
    {
        #region Singleton
        /// <summary>
        /// A statically initialized instance of the <see cref="IdentifiableReferenceEqualityComparer{T}"/> class.
        /// </summary>
        public static readonly IdentifiableReferenceEqualityComparer<T> Current = new IdentifiableReferenceEqualityComparer<T>();
        #endregion

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(T x, T y) => x == y;

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(T obj) => obj.Identifier.GetHashCode();
    }
}
