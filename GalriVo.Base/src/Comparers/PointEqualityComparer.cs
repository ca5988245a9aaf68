using GalriVo.Base.Geometry;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares <see cref="Point"/> instances
    /// </summary>
    public sealed class PointEqualityComparer : EqualityComparer<Point>
    {
        #region Singleton implementation
        /// <summary>
        /// A statically initialized instance of the <see cref="PointEqualityComparer"/> class.
        /// </summary>
        public static readonly PointEqualityComparer Instance = new PointEqualityComparer();
        #endregion

        #region EqualityComparer Members
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(Point x, Point y)
        {
            return x.CoincidesWith(y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(Point obj)
        {
            return obj.GetHashCode();
        }
        #endregion
    }
}
