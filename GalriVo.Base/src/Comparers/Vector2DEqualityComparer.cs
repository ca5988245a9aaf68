using GalriVo.Base.Geometry;
using System.Collections.Generic;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares <see cref="Vector2D"/> instances
    /// </summary>
    public sealed class Vector2DEqualityComparer : EqualityComparer<Vector2D>
    {

        #region Singleton implementation
        /// <summary>
        /// A statically initialized instance of the <see cref="Vector2DEqualityComparer"/> class.
        /// </summary>
        public static readonly Vector2DEqualityComparer Instance = new Vector2DEqualityComparer();
        #endregion

        #region EqualityComparer Members
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(Vector2D x, Vector2D y)
        {
            return x.X.EqualsWithTol(y.X) && x.Y.EqualsWithTol(y.Y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(Vector2D obj)
        {
            // Equality uses a tolerance, so only a constant hash stays consistent with Equals.
            return 0;
        }
        #endregion

    }
}
