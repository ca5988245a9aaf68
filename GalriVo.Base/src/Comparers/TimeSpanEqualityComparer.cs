using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a time span equality comparer.
    /// </summary>
    public sealed class TimeSpanEqualityComparer : System.Collections.Generic.EqualityComparer<TimeSpan>
    {
        /// <summary>
        /// This is the largest difference at which two spans still count as equal.
        /// </summary>
        private readonly TimeSpan tolerance;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeSpanEqualityComparer"/> class.
        /// </summary>
        public TimeSpanEqualityComparer()
        {
            // The default tolerance is one second.
            this.tolerance = TimeSpan.FromSeconds(1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeSpanEqualityComparer"/> class.
        /// </summary>
        /// <param name="inTolerance">A time span defining a tolerance.</param>
        public TimeSpanEqualityComparer(TimeSpan inTolerance)
        {
            // The tolerance is stored as given, with no check on its sign.
            this.tolerance = inTolerance;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(TimeSpan x, TimeSpan y)
        {
            // Equality within the tolerance is not transitive: with one second, 0 s equals 0.8 s,
            // and 0.8 s equals 1.6 s, but 0 s does not equal 1.6 s.
            return x.EqualsWithTol(y, this.tolerance);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(TimeSpan obj)
        {
            // Equality within the tolerance is not transitive, so all spans share one hash.
            return 0;
        }

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="TimeSpanEqualityComparer"/> class.
        /// </summary>
        public static readonly TimeSpanEqualityComparer Instance = new TimeSpanEqualityComparer();
    }
}
