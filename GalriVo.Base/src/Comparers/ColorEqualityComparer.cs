using GalriVo.Base.Geometry;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Compares <see cref="Color"/> instances
    /// </summary>
    public sealed class ColorEqualityComparer : EqualityComparer<Color>
    {
        #region Singleton implementation
        /// <summary>
        /// A statically initialized instance of the <see cref="ColorEqualityComparer"/> class.
        /// </summary>
        public static readonly ColorEqualityComparer Instance = new ColorEqualityComparer();
        #endregion

        #region EqualityComparer Members
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(Color x, Color y)
        {
            // Two null colors are equal.
            if (x is null && y is null)
            {
                return true;
            }

            // When exactly one color is null the result is false; otherwise Color.Equals decides.
            return x is null || y is null ? false : x.Equals(y);
        }

        /// <summary>
        /// <inheritdoc/> 
        /// </summary>
        public override int GetHashCode(Color obj)
        {
            // The hash comes from the color itself, so it must agree with Color.Equals.
            return obj.GetHashCode();
        }
        #endregion
    }
}
