using GalriVo.Base.Geometry;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares <see cref="Frame"/> instances
    /// </summary>
    public sealed class NullableFrameEqualityComparer : EqualityComparer<Frame?>
    {
        #region Singleton implementation
        /// <summary>
        /// A statically initialized instance of the <see cref="NullableFrameEqualityComparer"/> class.
        /// </summary>
        public static readonly NullableFrameEqualityComparer Instance = new NullableFrameEqualityComparer();
        #endregion

        #region EqualityComparer Members
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(Frame? x, Frame? y)
        {
            // Two empty frames count as equal, so a missing frame matches another missing frame.
            if (!x.HasValue && !y.HasValue)
            {
                return true;
            }
            // Exactly one frame is empty here, because the both-empty case already returned.
            if (!x.HasValue || !y.HasValue)
            {
                return false;
            }
            // Frames that are both present are compared with CoincidesWith rather than
            // field-by-field equality.
            return x.Value.CoincidesWith(y.Value);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(Frame? obj)
        {
            // An empty frame hashes to 0, which matches the rule above that any two empty frames
            // are equal.
            return obj.HasValue ? obj.Value.GetHashCode() : 0;
        }
        #endregion
    }
}
