using GalriVo.Base.Editables;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares <see cref="BackReference"/> instances
    /// </summary>
    public sealed class BackReferenceEqualityComparer : System.Collections.Generic.EqualityComparer<BackReference>
    {
        #region Singleton
        /// <summary>
        /// A statically initialized instance of the <see cref="BackReferenceEqualityComparer"/> class.
        /// </summary>
        public static readonly BackReferenceEqualityComparer BackReference = new BackReferenceEqualityComparer();

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(BackReference x, BackReference y) => x.Equals(y);

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(BackReference obj) => obj.GetHashCode();
        #endregion
    }
}
