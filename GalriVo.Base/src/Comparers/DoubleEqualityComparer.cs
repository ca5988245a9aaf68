using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Comparers
{
    /// <summary>
    /// Class defining a double equality comparer with values
    /// to be compared specified using a tolerance.
    /// </summary>
    public class DoubleEqualityComparer : System.Collections.Generic.EqualityComparer<double>
    {
        #region Fields
        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for doubles.
        /// </summary>
        public static readonly DoubleEqualityComparer Double = new DoubleEqualityComparer(Maths.Tolerances.MinPrecision);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for angles, having radians as unit of measure.
        /// </summary>
        public static readonly DoubleEqualityComparer AngleRadian = new DoubleEqualityComparer(Maths.Tolerances.AngleRadian);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for angles, having degrees as unit of measure.
        /// </summary>
        public static readonly DoubleEqualityComparer AngleDegree = new DoubleEqualityComparer(Maths.Tolerances.AngleDegree);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for angular speed, having radians per second as unit of measure.
        /// </summary>
        public static readonly DoubleEqualityComparer AngularSpeedRadiansPerSecond = new DoubleEqualityComparer(Maths.Tolerances.AngularSpeedRadiansPerSecond);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for angular speed, having degrees per second as unit of measure.
        /// </summary>
        public static readonly DoubleEqualityComparer AngularSpeedDegressPerSecond = new DoubleEqualityComparer(Maths.Tolerances.AngularSpeedDegressPerSecond);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for length.
        /// </summary>
        public static readonly DoubleEqualityComparer Length = new DoubleEqualityComparer(Maths.Tolerances.Length);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for linear speed.
        /// </summary>
        public static readonly DoubleEqualityComparer LinearSpeed = new DoubleEqualityComparer(Maths.Tolerances.LinearSpeed);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for volumes.
        /// </summary>
        public static readonly DoubleEqualityComparer Volume = new DoubleEqualityComparer(Maths.Tolerances.Volume);

        /// <summary>
        /// Gets a statically initialized instance of the <see cref="DoubleEqualityComparer"/> with a tolerance suitable for temperature.
        /// </summary>
        public static readonly DoubleEqualityComparer Temperature = new DoubleEqualityComparer(Maths.Tolerances.Temperature);

        /// <summary>
        /// Gets the allowed tolerance.
        /// </summary>
        private readonly double tolerance;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleEqualityComparer"/> using
        /// a default tolerance of 1E-9
        /// </summary>
        public DoubleEqualityComparer()
        {
            // The default tolerance is 1E-09, the same as the Double and Length instances.
            this.tolerance = 1E-09;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoubleEqualityComparer"/>
        /// specifying custom tolerance value.
        /// </summary>
        /// <param name="inTolerance">
        /// The tolerance for values to be compared. If the absolute difference
        /// is equals or smaller than this threshold the two values are the same.
        /// </param>
        public DoubleEqualityComparer(double inTolerance)
        {
            // The tolerance is stored as given, with no check on its range or sign.
            this.tolerance = inTolerance;
        }
        #endregion

        #region Properties
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool Equals(double x, double y)
        {
            // Equality is within the tolerance, so it is not transitive for values spread across
            // several tolerance widths.
            return x.EqualsWithTol(y, this.tolerance);
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override int GetHashCode(double obj)
        {
            // Equality within the tolerance is not transitive, so only a single hash for all values
            // keeps equal values hashing alike.
            return 0;
        }
        #endregion
    }
}
