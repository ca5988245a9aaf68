using GalriVo.Base.Extensions;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares file path
    /// </summary>
    public sealed class PathEqualityComparer : EqualityComparer<string>
    {
        #region Singleton implementation
        /// <summary>
        /// A statically initialized instance of the <see cref="PathEqualityComparer"/> class.
        /// </summary>
        public static readonly PathEqualityComparer Instance = new PathEqualityComparer();
        #endregion

        #region Methods
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(string x, string y) => x.PathEquals(y);

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(string obj) => obj.GetHashCode();
        #endregion
    }
}
