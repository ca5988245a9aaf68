using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a date time equality comparer.
    /// </summary>
    public sealed class DateTimeEqualityComparer : System.Collections.Generic.EqualityComparer<DateTime>
    {
        /// <summary>
        /// This is the largest gap at which two dates still count as equal.
        /// </summary>
        private readonly TimeSpan tolerance;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeEqualityComparer"/> class.
        /// </summary>
        public DateTimeEqualityComparer()
        {
            // The default tolerance is one second.
            this.tolerance = TimeSpan.FromSeconds(1);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeEqualityComparer"/> class.
        /// </summary>
        /// <param name="inTolerance">A time span defining a tolerance.</param>
        public DateTimeEqualityComparer(TimeSpan inTolerance)
        {
            // The tolerance is stored as given, with no check on its sign.
            this.tolerance = inTolerance;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(DateTime x, DateTime y)
        {
            // Equality is within the tolerance through EqualsWithTol, so chains of near values do
            // not all compare equal.
            return x.EqualsWithTol(y, this.tolerance);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(DateTime obj)
        {
            // The hash is constant, since any two dates within the tolerance must hash alike.
            return 0;
        }


        /// <summary>
        /// A statically initialized instance of the <see cref="DateTimeEqualityComparer"/> class.
        /// </summary>
        public static readonly DateTimeEqualityComparer Instance = new DateTimeEqualityComparer();
    }
}
