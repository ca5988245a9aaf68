using GalriVo.Base.Extensions;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a double comparer with values
    /// to be compared are specified using a tolerance.
    /// </summary>
    public class DoubleComparer : IComparer<double>
    {
        #region Fields
        /// <summary>
        /// Gets the default comparer with a tolerance of 1E-9
        /// </summary>
        public static readonly DoubleComparer Default = new DoubleComparer(Maths.Tolerances.MinPrecision);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleComparer"/> with a tolerance suitable for angles, having radians as unit of measure.
        /// </summary>
        public static readonly DoubleComparer AngleRadian = new DoubleComparer(Maths.Tolerances.AngleRadian);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleComparer"/> with a tolerance suitable for angles, having degrees as unit of measure.
        /// </summary>
        public static readonly DoubleComparer AngleDegree = new DoubleComparer(Maths.Tolerances.AngleDegree);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleComparer"/> with a tolerance suitable for length.
        /// </summary>
        public static readonly DoubleComparer Length = new DoubleComparer(Maths.Tolerances.Length);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleComparer"/> with a tolerance suitable for temperature.
        /// </summary>
        public static readonly DoubleComparer Temperature = new DoubleComparer(Maths.Tolerances.Temperature);

        /// <summary>
        /// Gets the allowed tolerance.
        /// </summary>
        private readonly double tolerance;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleComparer"/> using
        /// a default tolerance of 1E-9
        /// </summary>
        public DoubleComparer()
        {
            // The default tolerance is 1E-09, the same as the Default and Length instances.
            this.tolerance = 1E-09;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleComparer"/>
        /// specifying custom tolerance value.
        /// </summary>
        /// <param name="inTolerance">
        /// The tolerance for values to be compared. If the absolute difference
        /// is equals or smaller than this threshold the two values are the same.
        /// </param>
        public DoubleComparer(double inTolerance)
        {
            // The tolerance is stored as given, with no check on its range or sign.
            this.tolerance = inTolerance;
        }
        #endregion

        #region IComparer implementation
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public int Compare(double x, double y)
        {
            // Values within the tolerance tie, so ties are not transitive: with a tolerance of 1,
            // the value 0 ties 0.8 and 0.8 ties 1.6, but 0 is less than 1.6.
            if (x.EqualsWithTol(y, this.tolerance) == true)
            {
                return 0;
            }
            else
            {
                // Values are ordered normally only when they are farther apart than the tolerance.
                if (x < y)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }
        #endregion
    }
}
