using GalriVo.Base.Geometry;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares <see cref="Frame"/> instances
    /// </summary>
    public sealed class FrameEqualityComparer : EqualityComparer<Frame>
    {
        #region Singleton implementation
        /// <summary>
        /// A statically initialized instance of the <see cref="FrameEqualityComparer"/> class.
        /// </summary>
        public static readonly FrameEqualityComparer Instance = new FrameEqualityComparer();
        #endregion

        #region EqualityComparer Members
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(Frame x, Frame y)
        {
            return x.CoincidesWith(y);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(Frame obj)
        {
            return obj.GetHashCode();
        }
        #endregion
    }
}
