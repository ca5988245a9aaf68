/*
 * Adds the knot vector to a B-spline curve: multiplicities, knot values and a knot type.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class BSplineCurveWithKnots<TCartesianPoint> : BSplineCurve<TCartesianPoint>
        where TCartesianPoint : class
    {
        public List<int> KnotMultiplicities { get; set; }
        public List<double> Knots { get; set; }
        public KnotType KnotSpec { get; set; }
        /// <summary>
        /// The base constructor runs implicitly first, so degree, control points and curve form are
        /// already initialized.
        /// </summary>
        public BSplineCurveWithKnots()
        {
            KnotMultiplicities = new List<int>();
            Knots = new List<double>();
            KnotSpec = KnotType.Unspecified;
        }
    }
}
