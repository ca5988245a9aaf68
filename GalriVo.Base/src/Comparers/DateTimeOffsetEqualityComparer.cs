using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a date time offset equality comparer.
    /// </summary>
    public sealed class DateTimeOffsetEqualityComparer : System.Collections.Generic.EqualityComparer<DateTimeOffset>
    {
        /// <summary>
        /// This is the largest gap at which two instants still count as equal.
        /// </summary>
        private readonly TimeSpan tolerance;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeOffsetEqualityComparer"/> class.
        /// </summary>
        public DateTimeOffsetEqualityComparer()
        {
            // The default tolerance is one second.
            this.tolerance = TimeSpan.FromSeconds(1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeOffsetEqualityComparer"/> class.
        /// </summary>
        /// <param name="inTolerance">A time span defining a tolerance.</param>
        public DateTimeOffsetEqualityComparer(TimeSpan inTolerance)
        {
            // The tolerance is stored as given, with no check on its sign.
            this.tolerance = inTolerance;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(DateTimeOffset x, DateTimeOffset y)
        {
            // Equality uses the tolerance through EqualsWithTol, so it is not transitive: with a
            // one-second tolerance, times at 0 s and 0.8 s are equal, and so are 0.8 s and 1.6 s,
            // but 0 s and 1.6 s are not.
            return x.EqualsWithTol(y, this.tolerance);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(DateTimeOffset obj)
        {
            // The hash is constant, since tolerant equality allows no finer grouping of instants.
            return 0;
        }

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DateTimeOffsetEqualityComparer"/> class.
        /// </summary>
        public static readonly DateTimeOffsetEqualityComparer Instance = new DateTimeOffsetEqualityComparer();
    }
}
