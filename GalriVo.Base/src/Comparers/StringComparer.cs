using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a string comparer making use of a given
    /// <see cref="StringComparison"/> value.
    /// </summary>
    public sealed class StringComparer : IComparer<string>
    {
        /// <summary>
        /// Gets the custom string comparison.
        /// </summary>
        private readonly StringComparison comparison;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringComparer"/> class.
        /// </summary>
        /// <param name="inComparison">
        /// A value indicating how to do the string comparison.
        /// </param>
        public StringComparer(StringComparison inComparison)
        {
            // The chosen comparison is fixed for the life of this comparer.
            this.comparison = inComparison;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(string x, string y)
        {
            // String.Compare with a StringComparison sorts null before any other string.
            return String.Compare(x, y, this.comparison);
        }
    }
}
