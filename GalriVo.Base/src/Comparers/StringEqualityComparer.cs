using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a string comparer making use of a given
    /// <see cref="StringComparison"/> value.
    /// </summary>
    public sealed class StringEqualityComparer : IEqualityComparer<String>
    {
        /// <summary>
        /// Gets the custom string comparison.
        /// </summary>
        private readonly StringComparison comparison;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringEqualityComparer"/> class.
        /// </summary>
        /// <param name="inComparison">
        /// A value indicating how to do the string comparison.
        /// </param>
        public StringEqualityComparer(StringComparison inComparison)
        {
            // The chosen comparison is fixed for the life of this comparer.
            this.comparison = inComparison;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public bool Equals(string x, string y)
        {
            // The static string.Equals accepts null arguments, so null only equals null.
            return string.Equals(x, y, this.comparison);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int GetHashCode(string obj)
        {
            // The hash follows the chosen comparison so that equal strings hash alike.
            return obj.GetHashCode(this.comparison);
        }
    }
}
