/*
 * Finds the parameter on a curve closest to a reference point, using Newton iteration on the
 * parameter from a starting guess passed in by reference. NewtonFind narrows the search range,
 * runs up to maxIter steps, and lets LimitDt shorten each step so it cannot overshoot, jump over a
 * singular parameter or leave the range. On closed curves LimitDt instead wraps the parameter
 * around. Singularities and per-parameter accuracies are fetched from the curve lazily and cached
 * on the instance, and the range set by one NewtonFind call stays in the field afterwards.
 */
using GalriVo.Base.Geometry;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Surfaces;
using System.Collections.Generic;
using System.Linq;
using GalriVo.Geometry.Curves;
using GalriVo.Base.Comparers;

namespace GalriVo.Geometry.Algos
{
    internal class Newton
    {
        readonly Curve curve;
        /// <summary>
        /// Null until first read through Singularities.
        /// </summary>
        List<double> singularities;
        /// <summary>
        /// Working range, replaced at the start of every NewtonFind that iterates and read by
        /// EvaluateIsClosed and LimitDt.
        /// </summary>
        Range1D range;
        readonly Range1D fullRange;
        /// <summary>
        /// When set, steps may run past the range's low end, and singularity handling treats that
        /// side as open.
        /// </summary>
        readonly bool fullLeft;
        readonly bool fullRight;
        readonly int maxIter;
        /// <summary>
        /// Accuracy cache keyed by parameter, filled by GetAccuracy; it only grows over the
        /// instance's life.
        /// </summary>
        Dictionary<double, double> accuracyByParameter;

        public Newton(Curve inCurve) : this(inCurve, false, false) { }

        public Newton(Curve inCurve, bool inFullLeft, bool inFullRight)
        {
            curve = inCurve;
            singularities = null;
            fullRange = inCurve.GetRange(true, true);
            range = inCurve.Range;
            fullLeft = inFullLeft;
            fullRight = inFullRight;
            maxIter = 100;
            accuracyByParameter = new Dictionary<double, double>(5, DoubleEqualityComparer.Double);
        }

        /// <summary>
        /// Filled once through curve.GetSingularities using the fullLeft and fullRight flags, then
        /// reused by every later step.
        /// </summary>
        List<double> Singularities
        {
            get
            {
                if (singularities == null)
                {
                    singularities = new List<double>();
                    curve.GetSingularities
                        (fullLeft, fullRight, singularities);
                }
                return singularities;
            }
        }

        /// <summary>
        /// Closed only when the curve reports itself full-ranged and its points at both ends of the
        /// current range field coincide. It reads the field, so it must run after range is
        /// assigned.
        /// </summary>
        bool EvaluateIsClosed()
        {
            curve.IsFullRanged(out bool isFullRanged);
            if (isFullRanged)
                return curve.GetPoint(range.Min).CoincidesWith(curve.GetPoint(range.Max));
            else
                return false;
        }

        /// <summary>
        /// ioT is both the starting guess and the answer; the returned point is the curve at the
        /// final ioT.
        /// </summary>
        public Point NewtonFind(Point inRefPoint, Range1D inRange, ref double ioT)
        {
            Point curvePoint;
            Vector[] vs = new Vector[2];
            Curve.DerivativeSideType singularity = Curve.DerivativeSideType.None;
            bool stop = false;

            //trivial case
            if (inRange.Span <= 2.0 * GetAccuracy(inRange.Center))
            {
                // A range no wider than two accuracies at its centre returns the centre without
                // iterating.
                ioT = inRange.Center;
                return curve.GetPoint(ioT);
            }

            //preparation of restricted range
            range = inRange;
            bool isClosed = EvaluateIsClosed();
            if (!isClosed)
            {
                double a, b;
                a = range.Min;
                b = range.Max;
                // Each finite end is checked first: a reference point within 1e-5 of that end
                // returns it directly. Otherwise the end moves inward by one accuracy.
                if (!double.IsInfinity(a))
                {
                    Point p = curve.GetPoint(a);
                    if (inRefPoint.CoincidesWith(p, 1e-5))
                    {
                        ioT = a;
                        return p;
                    }
                    a += GetAccuracy(a);
                }
                if (!double.IsInfinity(b))
                {
                    Point p = curve.GetPoint(b);
                    if (inRefPoint.CoincidesWith(p, 1e-5))
                    {
                        ioT = b;
                        return p;
                    }
                    b -= GetAccuracy(b);
                }
                // The narrowed range is kept only if its ends did not cross, and closedness is
                // recomputed for it.
                if (a < b)
                {
                    range = new Range1D(a, b);
                    isClosed = EvaluateIsClosed();
                }
            }
            //the newton algorithm
            for (int iIter = maxIter; iIter > 0; iIter--)
            {
                // vs receives the first and second derivatives at ioT; singularity picks which
                // side's derivative to use after a step that stopped on a singular parameter.
                curve.GetDerivatives(Curve.Degree.II, ioT, singularity, vs, out curvePoint);

                Vector va = inRefPoint | curvePoint;
                double dt;
                // dot_fs and dot_dds are the tangent times va and its derivative in t, so dt =
                // -dot_fs/dot_dds is a Newton step toward a tangent perpendicular to the offset
                // from the reference point.
                double dot_fs = vs[0] * va;
                double dot_dds = vs[1] * va + vs[0].SqrNorm;
                // A derivative tiny next to the function value gives a zero step instead of a huge
                // one.
                if (System.Math.Abs(dot_dds) <= 1e-9 * System.Math.Abs(dot_fs))
                    dt = 0.0;
                else
                    dt = -dot_fs / dot_dds;

                // Stop is tested only after the next derivatives are taken, so the step that set
                // it is applied and the loop ends on the following pass.
                if (stop)
                    break;
                stop = LimitDt(isClosed, ref ioT, dt, vs, ref singularity);
            }
            //look for nice solution
            double accuracy;
            // An answer within accuracy of either end of the caller's range snaps exactly to that
            // end, checking Min first.
            accuracy = GetSqrAccuracy(inRange.Min);
            if (curve.AreCoincidentParameters(inRange.Min, ioT, accuracy))
                ioT = inRange.Min;
            else
            {
                accuracy = GetSqrAccuracy(inRange.Max);
                if (curve.AreCoincidentParameters(inRange.Max, ioT, accuracy))
                    ioT = inRange.Max;
            }
            return curve.GetPoint(ioT);
        }

        /// <summary>
        /// Shrinks and redirects one Newton step, applies it to ioT, and returns true once the
        /// applied step is below the accuracy at ioT.
        /// </summary>
        bool LimitDt(bool isClosed, ref double ioT, double inDt, Vector[] inVs, ref Curve.DerivativeSideType ioSingularity)
        {
            double dt = inDt;

            //dt smaller by newton formula
            double aa = inVs[1].SqrNorm;
            // Caps |dt| at |C'|/(2|C''|). For example, a squared first derivative of 4 and a
            // squared second derivative of 1 give sqrDT=1, so the step is at most 1.
            if (System.Math.Abs(aa) > 1e-18)
            {
                double sqrDT = inVs[0].SqrNorm / (4.0 * aa);
                if (dt * dt > sqrDT)
                    dt = System.Math.Sign(dt) * System.Math.Sqrt(sqrDT);
            }

            // is there singularities ?
            int lastIndex;
            int index;
            // lastIndex is only used to decide whether to look up the interval; an open curve
            // without fullRight needs at least two singularities.
            if (isClosed || fullRight)
                lastIndex = Singularities.Count - 1;
            else
                lastIndex = Singularities.Count - 2;
            if (lastIndex >= 0)
            {
                // Index of the singularity interval holding ioT, clamped to 0 when the lookup
                // returns a negative value.
                index = Singularities.FindInterval(ioT);
                if (index < 0)
                    index = 0;
            }
            else
                index = 0;

            //limitations by derivative side when singularity is reached
            switch (ioSingularity)
            {
                // The last step stopped on a singularity from the left, and this one goes further
                // left: move one interval down. At the first interval of a closed curve, wrap to
                // the last interval by adding one full span to ioT.
                case Curve.DerivativeSideType.Left:
                    if (Singularities.Count > 0)
                    {
                        if (ioT + dt < Singularities[index])
                        {
                            if (index != 0)
                                index--;
                            else if (isClosed)
                            {
                                index = Singularities.Count - 1;
                                ioT = ioT + fullRange.Span;
                            }
                        }
                    }
                    break;
                // On a closed curve, a step from the right side past range.Max wraps ioT back by
                // one full span and restarts at interval 0.
                case Curve.DerivativeSideType.Right:
                    if (isClosed && ioT + dt > range.Max)
                    {
                        index = 0;
                        ioT = ioT - fullRange.Span;
                    }
                    break;
                case Curve.DerivativeSideType.None:
                    break;
            }
            // Cleared here and set again only if this step is clamped onto a singularity.
            ioSingularity = Curve.DerivativeSideType.None;

            //limitations by singularities
            bool stop;
            stop = true;

            if (Singularities.Count > 0)
            {
                // True when index is in the final interval, where the right-hand bound is the last
                // singularity or, on closed curves, the first one plus a span.
                bool lastCheck = index >= Singularities.Count - 2;

                // A step crossing the interval's left singularity is clamped to land exactly on
                // it.
                if (ioT + dt < Singularities[index])   //is the newton solution going leftward ?
                {
                    // Stop stays true only on an open curve at the first interval with a step
                    // under accuracy; crossings elsewhere keep iterating.
                    if (isClosed || index != 0 || System.Math.Abs(dt) > GetAccuracy(ioT))
                        stop = false;

                    if (index != 0)
                    {   //it's the same curve side (no change in singularity index from determination of dt !)
                        dt = Singularities[index] - ioT;
                        ioSingularity = Curve.DerivativeSideType.Left;
                    }
                    else
                    if (ioT > range.Min)
                    {
                        dt = Singularities[index] - ioT;
                        ioSingularity = isClosed || fullLeft ? Curve.DerivativeSideType.Left : Curve.DerivativeSideType.Right;
                    }
                }
                else
                {
                    double d;
                    // Right bound of the interval: on a closed curve's last interval it wraps to
                    // the first singularity plus one full span.
                    if (lastCheck && isClosed)
                        d = Singularities[0] + fullRange.Span;
                    else
                        d = Singularities[System.Math.Min(index + 1, Singularities.Count - 1)];
                    if (ioT + dt > d) //is the newton solution going rightward ?
                    {
                        if (isClosed || !lastCheck || System.Math.Abs(dt) > GetAccuracy(ioT))
                            stop = false;

                        if (!lastCheck)
                        { //it's the same curve side (no change in singularity index from determination of dt !)
                            dt = d - ioT;
                            ioSingularity = Curve.DerivativeSideType.Right;
                        }
                        else
                        if (ioT < d)
                        {
                            dt = d - ioT;
                            ioSingularity = isClosed || fullRight ? Curve.DerivativeSideType.Right : Curve.DerivativeSideType.Left;
                        }
                    }
                }
            }
            //limitation by range if it is not closed
            if (!isClosed)
            {
                // Open curves clamp the step to the working range, except on a side marked full.
                if (ioT + dt > range.Max && !fullRight)
                    dt = range.Max - ioT;
                else
                if (ioT + dt < range.Min && !fullLeft)
                    dt = range.Min - ioT;
            }

            //Test stopping
            if (stop && System.Math.Abs(dt) >= GetAccuracy(ioT))
                stop = false;

            //final applicartion of dt
            ioT = ioT + dt;
            // Closed curves fold the new parameter back into one period.
            if (isClosed)
                ioT = curve.PeriodRange.FitPeriodic(ioT);

            return stop;
        }

        double GetSqrAccuracy(double inParameter)
        {
            double accuracy = GetAccuracy(inParameter);
            return accuracy * accuracy;
        }

        /// <summary>
        /// The curve's accuracy at a parameter, fetched once and then served from the cache.
        /// </summary>
        double GetAccuracy(double inParameter)
        {
            double accuracy;
            if (accuracyByParameter.TryGetValue(inParameter, out accuracy))
                return accuracy;
            accuracy = curve.GetAccuracy(inParameter);
            accuracyByParameter.Add(inParameter, accuracy);
            return accuracy;
        }
    }
}
