using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Maths;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Properties;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Unity.IL2CPP.CompilerServices;

namespace GalriVo.Geometry.Curves
{
    /// <summary>
    /// Represents a B-spline <see cref="Curve"/> in a two-dimensional space, with any specified curvature in a range, specified by a double.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class BSpline : Editable, IEquatable<BSpline>
    {
        /// <summary>
        /// Gets the type identifier associated to this object's runtime type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("{33481A06-9BE6-427A-A803-3C745D8EDB4E}");

        /// <summary>
        /// Curve knot type.
        /// </summary>
        [DataContract]
        public enum KnotType : byte
        {
            /// <summary>
            /// Uniform.
            /// </summary>
            [EnumMember]
            Uniform = 1,

            /// <summary>
            /// Quasi-uniform curve, i.e. contains a clamped knot.
            /// </summary>
            [EnumMember]
            QuasiUniform = 2,

            /// <summary>
            /// Bezier curve, i.e. contains a clamped knot.
            /// </summary>
            [EnumMember]
            Bezier = 3,
        }

        /// <summary>
        /// Maximum value of the order.
        /// </summary>
        public const int DegreeMax = 30;

        private const int DegreeMaxPlusOne = DegreeMax + 1;

        /// <summary>
        /// knots
        /// </summary>
        [DataMember]
        public List<double> Knots;
        /// <summary>
        /// degree (order + 1)
        /// </summary>
        [DataMember]
        public int Degree;
        private bool isPeriodic;

        /// <summary>
        /// Gets or sets a value indicating whether the curve is periodic.
        /// </summary>
        /// <returns>
        /// True if the curve is periodic, else false.
        /// </returns>
        [BooleanParameterType(Name = "BSplineCurve_IsPeriodic", ResourceType = typeof(Resources))]
        [DataMember]
        public bool IsPeriodic
        {
            get { return isPeriodic; }
            set { SetIsPeriodic(value, true); }
        }

        /// <summary>
        /// Sets the IsPeriodic property.
        /// </summary>
        /// <param name="inValue">Value to set.</param>
        /// <param name="inManageUndoRedo">Indicates if the modification is done trough undo/redo system.</param>
        public void SetIsPeriodic(bool inValue, bool inManageUndoRedo)
        {
            // Goes through the base undo/redo path; SetIsPeriodicRaw sets the field without undo
            // or an event.
            SetValue(isPeriodic, inValue, value =>
            {
                isPeriodic = value;
                OnPropertyChanged(nameof(IsPeriodic), PropertyModifications.Hard);
            }, nameof(IsPeriodic), inManageUndoRedo);
        }

        /// <summary>
        /// Sets the IsPeriodic property without event raising or undo/redo management.
        /// </summary>
        /// <param name="inValue">Value to set.</param>
        public void SetIsPeriodicRaw(bool inValue)
        {
            isPeriodic = inValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BSpline"/> class.
        /// </summary>
        public BSpline()
        {
            Knots = new List<double>(10);
            Degree = 0;
            isPeriodic = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BSpline"/> class.
        /// From scratch, with knots known.
        /// </summary>
        /// <param name="inPeriodic">Indicates if the curve is periodic.</param>
        /// <param name="inDegree">Degree of the curve.</param>
        /// <param name="inKnots">Knots of the curve.</param>
        public BSpline(bool inPeriodic, int inDegree, List<double> inKnots)
        {
            if ((inDegree <= 0) || (inDegree > DegreeMax))
            {
                throw new Exception("TK.G.BSpline.constructor: Invalid degree.");
            }


            isPeriodic = inPeriodic;
            Degree = inDegree;
            // The caller's list is kept and sorted in place, not copied.
            Knots = inKnots;
            Knots.Sort();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BSpline"/> class.
        /// From scratch, with knots not known and uniform spaced.
        /// </summary>
        /// <param name="inPeriodic">Indicates if the curve is periodic.</param>
        /// <param name="inDegree">Degree of the curve.</param>
        /// <param name="inNFuncs">Number of functions used.</param>
        public BSpline(bool inPeriodic, int inDegree, int inNFuncs)
        {
            int i, dim1;

            if ((inDegree <= 0) || (inDegree > DegreeMax))
            {
                throw new Exception("TK.G.BSpline.constructor: Invalid degree.");
            }

            if (inNFuncs < inDegree + 1)
            {
                throw new Exception("TK.G.BSpline.constructor: Invalid number of functions.");
            }


            isPeriodic = inPeriodic;
            Degree = inDegree;
            Knots = new List<double>();
            Knots.Sort();

            // compute knots
            if (inPeriodic)
            {
                dim1 = inNFuncs + 1;

                Knots.Capacity = Knots.Count + dim1;

                i = 0;
                while (i < dim1)
                {
                    Knots.Add(i); i++;
                }
            }
            else
            {
                dim1 = inNFuncs + inDegree + 1;

                Knots.Capacity = Knots.Count + dim1;

                i = 0;
                while (i <= inDegree)
                {
                    Knots.Add(0.0); i++;
                }

                i = 1;
                // Interior integers run from 1 to inNFuncs-Degree-1, between the clamped Degree+1
                // zeros and ends. Example: Degree 2, 5 functions: 0,0,0,1,2,3,3,3.
                while (i < inNFuncs - inDegree)
                {
                    Knots.Add(i); i++;
                }

                i = 0;
                while (i <= inDegree)
                {
                    Knots.Add(inNFuncs - inDegree); i++;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BSpline"/> class.
        /// From scratch, with knots not known, but uniformity or quasi-uniformity or Bezier.
        /// </summary>
        /// <param name="inPeriodic">Indicates of the curve is periodic.</param>
        /// <param name="inDegree">Degree of the curve.</param>
        /// <param name="inKType">Type of knot sequence.</param>
        /// <param name="inNFuncs">Number of functions used.</param>
        public BSpline(bool inPeriodic, int inDegree, KnotType inKType, int inNFuncs)
        {
            int i, dim1, j;
            double t;

            if ((inDegree <= 0) || (inDegree > DegreeMax))
            {
                throw new Exception("TK.G.BSpline.constructor: Invalid degree.");
            }

            if (inNFuncs < inDegree + 1)
            {
                throw new Exception("TK.G.BSpline.constructor: Invalid number of functions.");
            }


            isPeriodic = inPeriodic;
            Degree = inDegree;
            Knots = new List<double>();
            Knots.Sort();

            // compute knots
            if (inPeriodic)
            {
                dim1 = inNFuncs + 1;

                Knots.Capacity = Knots.Count + dim1;

                switch (inKType)
                {
                    case KnotType.Uniform:
                        {
                            i = 0;
                            while (i < dim1)
                            {
                                Knots.Add(i); i++;
                            }

                            break;
                        }
                    case KnotType.QuasiUniform:
                        {
                            i = 0;
                            // Periodic quasi-uniform: the last knot value repeats Degree more
                            // times.
                            while (i < dim1 - inDegree)
                            {
                                Knots.Add(i); i++;
                            }

                            i = 0;
                            while (i < inDegree)
                            {
                                Knots.Add(dim1 - inDegree); i++;
                            }

                            break;
                        }
                    case KnotType.Bezier:
                        {
                            Knots.Add(0);

                            t = 0.0;
                            for (i = 1; i < dim1; i++)
                            {
                                // Each integer value repeats Degree times; the periodic start 0
                                // appears once, because it is the same point as the period end.
                                if (((i - 1) % inDegree) == 0)
                                {
                                    t++;
                                }
                                Knots.Add(t);
                            }

                            break;
                        }
                }
            }
            else
            {
                dim1 = inNFuncs + inDegree + 1;

                Knots.Capacity = Knots.Count + dim1;

                switch (inKType)
                {
                    case KnotType.Uniform:
                        {
                            i = 0;
                            while (i < dim1)
                            {
                                Knots.Add(i); i++;
                            }

                            break;
                        }
                    case KnotType.QuasiUniform:
                        {
                            i = 0;
                            while (i <= inDegree)
                            {
                                Knots.Add(0.0); i++;
                            }

                            i = 1;
                            while (i < inNFuncs - inDegree)
                            {
                                Knots.Add(i); i++;
                            }

                            i = 0;
                            while (i <= inDegree)
                            {
                                Knots.Add(inNFuncs - inDegree); i++;
                            }

                            break;
                        }
                    case KnotType.Bezier:
                        {
                            Knots.Add(0.0);

                            i = 1;
                            t = 0.0;
                            // Adds a leading 0 and Degree copies of each integer, plus one copy of
                            // the last value. For Degree 3 and 4 functions this gives
                            // 0,0,0,0,1,1,1,1.
                            while (i < dim1 - inDegree)
                            {
                                for (j = 1; j <= Degree; j++)
                                {
                                    Knots.Add(t);
                                }
                                i += inDegree;
                                t++;
                            }
                            Knots.Add(Knots.GetLast());

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BSpline"/> class.
        /// </summary>
        /// <param name="inReader">Reader.</param>
        protected BSpline(IReader inReader)
            : base(inReader)
        {
            Knots = inReader.ReadDoubles("Knots");
            Degree = inReader.ReadInt("Degree");
            // The lower bound here is 0, while the constructors require at least 1, so a degree-0
            // curve can be read but CheckIsValid reports it invalid.
            if ((Degree < 0) || (Degree > DegreeMax))
            {
                throw new Exception("TK.G.BSpline.constructor: Invalid degree.");
            }
            isPeriodic = inReader.ReadBool("IsPeriodic");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BSpline" /> class.
        /// </summary>
        /// <param name="inBSpline">The in b spline.</param>
        public BSpline(BSpline inBSpline) :
            base(inBSpline, (CopyingInfos)null)
        {
            Knots = new List<double>(inBSpline.Knots);
            Degree = inBSpline.Degree;
            isPeriodic = inBSpline.isPeriodic;
        }

        /// <summary>
        /// Gets the knot separation, aka the tolerance, that should be used to test values comparisons.
        /// </summary>
        public static double KnotSeparation = 1.0e-8;

        /// <summary>
        /// Checks the object validity. 检查是否有效
        /// </summary>
        /// <returns>
        /// True if the object is valid, else false.
        /// </returns>
        public bool CheckIsValid()
        {
            return ((Degree >= 1) && (Degree <= DegreeMax)
                    && Knots.IsSorted());
        }

        /// <summary>
        /// Gets a value indicating whether this instance has valid multiplicities.
        /// </summary>
        /// <returns>
        /// True if multiplicities are valid, else false.
        /// </returns>
        public bool HasValidMultiplicities
        {
            get
            {
                int mult;

                int imin, imax;

                if (isPeriodic)
                {
                    imin = 0;
                    imax = Knots.Count - 1;
                }
                else
                {
                    // testing first and last knots
                    mult = GetMulti(0);
                    if (mult > Degree + 1)
                    {
                        return false;
                    }

                    mult = GetMulti(Knots.Count - 1);
                    if (mult > Degree + 1)
                    {
                        return false;
                    }


                    imin = Degree + 1;
                    imax = Knots.Count - Degree - 2;
                }

                var i = imin;
                while (i <= imax)
                {
                    mult = GetMulti(i);
                    if (mult > Degree)
                    {
                        return false;
                    }

                    // Steps over the whole run so each distinct knot is tested once.
                    i += mult;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the number of functions in the curve, in order to evaluate the point at parameter u in the range [Knots[0], Knots[Knots.count - 1]].
        /// </summary>
        public int NumberOfFunctions => isPeriodic ? Knots.Count - 1 : Knots.Count - Degree - 1;

        /// <summary>
        /// Gets the curve accuracy, i.e. the smallest importance of a difference.
        /// </summary>
        public double Accuracy => KnotSeparation * Math.Max(Math.Abs(Knots[0]), Math.Abs(Knots.GetLast()));

        /// <summary>
        /// Gets the square of the curve accuracy, i.e. the smallest importance of a difference.
        /// </summary>
        public double SqrAccuracy
        {
            get
            {
                var acc = Accuracy;
                return acc * acc;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is uniform.
        /// </summary>
        /// <returns>
        /// True if this object is uniform, else false.
        /// </returns>
        public bool IsUniform
        {
            get
            {
                var del = Knots[1] - Knots[0];
                var acc = Accuracy;
                var minD = del - acc;
                var maxD = del + acc;

                // Every spacing must match the first one within Accuracy, including spacings
                // across the clamped end knots.
                for (var i = 1; i < Knots.Count - 1; i++)
                {
                    del = Knots[i + 1] - Knots[i];
                    if ((del < minD) || (del > maxD))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is quasi uniform.
        /// </summary>
        /// <returns>
        /// True if this object is quasi uniform, else false.
        /// </returns>
        public bool IsQuasiUniform
        {
            get
            {
                if (isPeriodic)
                {
                    return false;
                }


                // Only spacings inside the domain are checked, between indices Degree and
                // Count-Degree-1; the clamped ends are checked by IsClamped.
                double del = Knots[Degree + 1] - Knots[Degree];
                var acc = Accuracy;
                var minD = del - acc;
                var maxD = del + acc;

                int imax;
                int i;
                var imin = Degree;
                for (imax = Knots.Count - Degree - 1,
                     i = imin; i < imax; i++)
                {
                    del = Knots[i + 1] - Knots[i];
                    if ((del < minD) || (del > maxD))
                        return false;
                }

                return IsClamped;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is Bezier-line.
        /// </summary>
        /// <returns>
        /// True if this object is Bezier-line, else false.
        /// </returns>
        public bool IsBezier
        {
            get
            {
                if (isPeriodic)
                {
                    return false;
                }

                if (Knots.Count != (2 * (1 + Degree)))
                {
                    return false;
                }

                return IsClamped;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is cubic-Bezier-line.
        /// </summary>
        /// <returns>
        /// True if this object is cubic-Bezier-line, else false.
        /// </returns>
        public bool IsCubicBezierLike
        {
            get
            {
                if (Degree != 3)
                {
                    return false;
                }

                int i;

                if (isPeriodic)
                {
                    // knots 0, 3, end-4, end-1 are already ok from knots structure
                    i = 1;
                    // Cubic Bezier-like means interior knots come in triples. The test compares
                    // the first and third knot of each triple, which works because the knots are
                    // sorted.
                    while (i < Knots.Count - 3)
                    {
                        if (Knots[i] != Knots[i + 2])
                        {
                            return false;
                        }

                        i += 3;
                    }
                }
                else
                {
                    if (!IsClamped)
                    {
                        return false;
                    }

                    // knots 0, 1, 2, end-3, end-2, end-1 are already ok (degree is 3 + from IsClamped)

                    i = 4;
                    while (i < Knots.Count - 4)
                    {
                        if (Knots[i] != Knots[i + 2])
                        {
                            return false;
                        }

                        i += 3;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is clamped. 是否可夹的
        /// </summary>
        /// <returns>
        /// True if the object is clamped, else false.
        /// </returns>
        public bool IsClamped
        {
            get
            {
                if (isPeriodic)
                {
                    return false;
                }

                // Exact equality, so a curve that is only nearly clamped counts as unclamped;
                // CleanEnds snaps those ends.
                if (Knots[Degree] != Knots[0])
                {
                    return false;
                }

                if (Knots.GetLast() != Knots[Knots.Count - Degree - 1])
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is clean.
        /// </summary>
        /// <returns>
        /// True if the object is clean, else false.
        /// </returns>
        public bool IsClean
        {
            get
            {
                var acc = Accuracy;

                for (var i = 0; i < Knots.Count - 1; i++)
                {
                    // Knots that are exactly equal are allowed, since they count as deliberate
                    // multiplicity. Different knots closer than Accuracy make the sequence
                    // unclean.
                    if (Knots[i] != Knots[i + 1])
                    {
                        if (Math.Abs(Knots[i + 1] - Knots[i]) < acc)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is wrappable curve, i.e. unperiodic curve where control points can be wrapped to make it periodic.
        /// </summary>
        /// <returns>
        /// True if the object is wrappable, false otherwise.
        /// </returns>
        public bool IsWrappable
        {
            get
            {
                if (isPeriodic)
                {
                    return false;
                }

                int deg = Degree;
                int l = Knots.Count - deg - 1;

                double d0 = Knots[deg];
                double d1 = Knots[l];

                var acc = Accuracy;

                // check multiplicity on beg knots
                int i = 1;
                while (i <= deg)
                {
                    // Compares knot spacing inside the start of the domain with spacing at the
                    // end. Wrapping needs both ends to repeat each other's spacing, within
                    // Accuracy.
                    double e0 = d0 - Knots[deg - i];
                    double e1 = d1 - Knots[l - i];
                    if (Math.Abs(e0 - e1) > acc)
                    {
                        return false;
                    }

                    i++;
                }

                // check multiplicity on end knots
                i = 1;
                while (i <= deg)
                {
                    double e1 = Knots[l + i] - d1;
                    double e0 = Knots[deg + i] - d0;
                    if (Math.Abs(e1 - e0) > acc)
                    {
                        return false;
                    }

                    i++;
                }

                return true;
            }
        }

        /// <summary>
        /// Gets the curve extent.
        /// </summary>
        /// <returns>
        /// The curve extent.
        /// </returns>
        public double GetSpan()
        {
            if (isPeriodic)
            {
                return Knots[Knots.Count - 1] - Knots[0];
            }
            else
            {
                return Knots[Knots.Count - Degree - 1] - Knots[Degree];
            }
        }

        /// <summary>
        /// Gets the values of the first and last U of the curve.
        /// </summary>
        public Range1D GetRange()
        {
            return isPeriodic ? new Range1D(Knots[0], Knots[Knots.Count - 1]) : new Range1D(Knots[Degree], Knots[Knots.Count - 1 - Degree]);
        }

        /// <summary>
        /// Fits u parameter on the total curve, aka periodize u parameter. 调整u参数总曲线
        /// </summary>
        /// <param name="inValue">u parameter.</param>
        /// <returns>
        /// Fitteds parameter.
        /// </returns>
        public double FitPeriodic(double inValue)
        {
            double umin, umax;

            if (isPeriodic)
            {
                umin = Knots[0];
                umax = Knots[Knots.Count - 1];
            }
            else
            {
                umin = Knots[Degree];
                umax = Knots[Knots.Count - 1 - Degree];
            }
            return Number.FitPeriodic(umin, umax, inValue);
        }

        /// <summary>
        /// Fits u parameter into the range of the curve.
        /// </summary>
        /// <param name="ioValue">u parameter.</param>
        /// <returns>Fitted parameter.</returns>
        public double Fit(double ioValue)
        {
            double umin, umax;

            if (isPeriodic)
            {
                umin = Knots[0];
                umax = Knots[Knots.Count - 1];
            }
            else
            {
                umin = Knots[Degree];
                umax = Knots[Knots.Count - 1 - Degree];
            }
            return Number.Fit(umin, umax, ioValue);
        }

        /// <summary>
        /// Determines whether the specified u parameter is in the range of the curve.
        /// </summary>
        /// <param name="inValue">u parameter.</param>
        /// <returns>True it the parameter is in the range of the curve, else otherwise.</returns>
        public bool RangeContains(double inValue)
        {
            return RangeContains(inValue, 1.0e-9);
        }

        /// <summary>
        /// Determines whether the specified u parameter is in the range of the curve, given a tolerance.
        /// </summary>
        /// <param name="inValue">u parameter.</param>
        /// <param name="inTolerance">Tolerance to use.</param>
        /// <returns>True it the parameter is in the range of the curve, else otherwise.</returns>
        public bool RangeContains(double inValue, double inTolerance)
        {
            double umin, umax;

            if (isPeriodic)
            {
                umin = Knots[0];
                umax = Knots[Knots.Count - 1];
            }
            else
            {
                umin = Knots[Degree];
                umax = Knots[Knots.Count - 1 - Degree];
            }
            return (umin - inTolerance <= inValue) && (inValue <= umax + inTolerance);
        }

        /// <summary>
        /// Sets the new range to the curve.
        /// </summary>
        /// <param name="inRange">The in range.</param>
        public void SetRange(Range1D inRange)
        {
            var curRange = GetRange();
            // A current span of zero gives an infinite or NaN scale. The exact end knots are set
            // directly, so clamped end runs land on the new bounds without rounding error.
            var scale = inRange.Span / curRange.Span;
            for (var i = 0; i < Knots.Count; i++)
            {
                var knot = Knots[i];
                if (knot == curRange.Min)
                {
                    knot = inRange.Min;
                }
                else if (knot == curRange.Max)
                {
                    knot = inRange.Max;
                }
                else
                {
                    knot = inRange.Min + scale * (knot - curRange.Min);
                }
                Knots[i] = knot;
            }
            // The sort only matters for a negative scale, which reverses the order.
            Knots.Sort();
        }

        /// <summary>
        /// Gets a value of the curve, aka the nonzero function value of the BSpline.
        /// </summary>
        /// <param name="inIb">Index of the BSpline to use.</param>
        /// <param name="inT">u parameter.</param>
        /// <returns>A value.</returns>
        public double GetValue(int inIb, double inT)
        {
            /* expanded data */
            /* position 0 : B(k-p,p)(t) value */
            /* position 1 : B(k+1-p,p)(t) value */
            /* position p-1 : B(k-1,p)(t) value */
            /* position p : B(k,p)(t) value */

            int ideg;
            int numb;
            int ival;
            double value;
            // A fresh array per call; sized for the largest degree, so any Degree up to DegreeMax
            // fits.
            var bss = new double[DegreeMaxPlusOne];

            ideg = Degree;
            numb = NumberOfFunctions;
            if ((inIb < 0) || (inIb >= numb))
            {
                return 0.0;
            }

            var t = inT;
            if (isPeriodic)
            {
                t = FitPeriodic(t);

                // A periodic function inIb covers knot intervals inIb-Degree..inIb. When that
                // start index is negative the support wraps past the period end, so the zero test
                // flips from an outside-range test to a between-the-pieces test.
                if ((inIb - ideg) < 0)
                {
                    if ((t <= Knots[inIb - ideg + numb]) && (t >= Knots[inIb + 1]))
                    {
                        return 0.0;
                    }
                }
                else
                {
                    if ((t <= Knots[inIb - ideg]) || (t >= Knots[inIb + 1]))
                    {
                        return 0.0;
                    }
                }

                ival = GetValuesNZ(t, ref bss);

                // GetValuesNZ returns the first index without wrapping in the periodic case. When
                // it lies above inIb, the function was reached through the wrap and its slot is
                // shifted by numb.
                if (ival > inIb)
                {
                    value = bss[inIb - ival + numb];
                }
                else
                {
                    value = bss[inIb - ival];
                }
            }
            else
            {
                // Support of open function inIb is the open interval (Knots[inIb],
                // Knots[inIb+Degree+1]). At the boundaries the value is returned as 0 even where
                // the clamped end function is 1.
                if ((t <= Knots[inIb]) || (t >= Knots[inIb + ideg + 1]))
                {
                    return 0.0;
                }

                ival = GetValuesNZ(t, ref bss);
                value = bss[inIb - ival];
            }

            return value;
        }

        /// <summary>
        /// Gets the first BSpline that has non-null value at the parameter u.
        /// </summary>
        /// <param name="inT">u parameter.</param>
        /// <returns>Index of the first BSpline.</returns>
        public int GetFirstNZ(double inT)
        {
            int ival = FindInterval(inT);
            if (!isPeriodic)
            {
                ival -= Degree;
            }

            return ival;
        }

        /// <summary>
        /// Gets the first BSpline that has non-null value between [Tk - 1 , Tk + 1].
        /// </summary>
        /// <param name="inIk">Index of the parameter in the knot sequence.</param>
        /// <returns>Index of the first BSpline.</returns>
        public int GetFirstNZ(int inIk)
        {
            // Periodic function indices wrap modulo Count-1, the number of periodic functions.
            return isPeriodic ? inIk % (Knots.Count - 1) : inIk - Degree;
        }

        [ThreadStatic]
        private static ValuesNZData dataValuesNZData = null;

        /// <summary>
        /// Gets the data values NZ data.
        /// </summary>
        /// <value>
        /// The data values NZ data.
        /// </value>
        private static ValuesNZData DataValuesNZData
        {
            get
            {
                if (dataValuesNZData == null)
                {
                    dataValuesNZData = new ValuesNZData();
                }
                return dataValuesNZData;
            }
        }

        private sealed class ValuesNZData
        {
            /* sequence of knots */
            public readonly double[] kpers;
            /* sequence of left/right distances for all BSpline functions with non-null value for a u parameter */
            public readonly double[] left;
            public readonly double[] right;

            public ValuesNZData()
            {
                // 60 entries cover the 2*Degree knots that are copied, up to 2*DegreeMax.
                kpers = new double[60];
                left = new double[(DegreeMax + 1)];
                right = new double[(DegreeMax + 1)];
            }

            public void Init()
            {
                for (int i = 0; i < kpers.Length; i++)
                {
                    kpers[i] = 0.0;
                }
                for (int i = 0; i < left.Length; i++)
                {
                    left[i] = 0.0;
                }
                for (int i = 0; i < right.Length; i++)
                {
                    right[i] = 0.0;
                }
            }
        }

        /// <summary>
        /// Gets the BSpline values of all BSpline that have non-null values at the parameter u.
        /// </summary>
        /// <param name="inT">u parameter.</param>
        /// <param name="outBss">Array which will receive the BSpline values.</param>
        /// <returns>Index of the first BSpline.</returns>
        [Il2CppSetOption(Option.NullChecks, false), Il2CppSetOption(Option.ArrayBoundsChecks, false), Il2CppSetOption(Option.DivisionByZeroChecks, false)]
        public int GetValuesNZ(double inT, ref double[] outBss)
        {
            int jdx;                      /* Running index      */
            int kres;                     /* Reference index    */
            int ifirst;                   /* First BSpline index */
            int ideb;
            bool extNeed = false;
            var t = inT;
            // The scratch buffers are [ThreadStatic], so concurrent evaluations on different
            // threads never share left/right/kpers. A re-entrant call on the same thread would
            // overwrite them.
            var data = DataValuesNZData;

            if ((Degree < 0) || (Degree > DegreeMax))
            {
                throw new Exception("TK.G.BSpline.GetValuesNZ: Invalid degree.");
            }

            if (isPeriodic)
            {
                /* Here, we are determining the intervals */
                t = FitPeriodic(t);

                ideb = FindInterval(t);
                ifirst = ideb;

                // A periodic interval whose degree knots on either side exist in Knots can read
                // them directly. Otherwise the knots are copied into kpers with the span added or
                // removed, so index kres = Degree-1 points at the interval start inside kpers.
                if ((((ideb + 1 - Degree) >= 0) && ((ideb + Degree) < Knots.Count)))
                {
                    kres = ideb;
                }
                else
                {
                    int e = Knots.Count - 1;
                    double delta = GetSpan();
                    extNeed = true;

                    // kpers[jdx+Degree-1] holds the knot at ideb+jdx for jdx in 1-Degree..Degree.
                    // Example: Degree 2 on knots 0,1,2,3 (span 3), ideb 0: jdx=-1 gives
                    // Knots[2]-3=-1, then 0,1,2.
                    for (jdx = 1 - Degree; jdx <= Degree; jdx++)
                    {
                        if ((ideb + jdx) < 0)
                        {
                            // e is Knots.Count-1 because the first and last knots of a periodic
                            // sequence are the same point of the period, so moving by one period
                            // shifts the index by e, not Count.
                            data.kpers[jdx + Degree - 1] = Knots[ideb + jdx + e] - delta;
                        }
                        else
                        {
                            if ((ideb + jdx) > e)
                            {
                                data.kpers[jdx + Degree - 1] = Knots[ideb + jdx - e] + delta;
                            }
                            else
                            {
                                data.kpers[jdx + Degree - 1] = Knots[ideb + jdx];
                            }
                        }
                    }

                    kres = Degree - 1;
                }
            }
            else
            {
                t = Fit(t);

                // Here, we are determining the intervals
                ideb = FindInterval(t);

                // In the open case the first non-zero function is Degree below the interval index.
                // The periodic case keeps ifirst = ideb, and callers wrap indices modulo the
                // function count.
                ifirst = ideb - Degree;
                kres = ideb;
            }

            // A degree-0 start: the one function on the interval is 1. Arrays passed in must hold
            // at least Degree+1 entries, because bounds checks are disabled here.
            outBss[0] = 1.0;

            /* evaluation of all values b(ioind)(iv) different from 0 */
            for (int j = 1; j <= Degree; j++)
            {
                double xsav = 0.0;
                double xleft;
                double xright;
                if (!extNeed)
                {
                    xleft = Knots[kres - j + 1];
                    xright = Knots[kres + j];
                }
                else
                {
                    xleft = data.kpers[kres - j + 1];
                    xright = data.kpers[kres + j];
                }
                data.left[j] = t - xleft;
                data.right[j] = xright - t;

                for (int i = 0; i < j; i++)
                {
                    double rp = data.right[i + 1];
                    double lp = data.left[j - i];
                    // The divisor is the knot span Knots[kres+i+1]-Knots[kres+i+1-j]. It can only
                    // be zero when the knot multiplicity exceeds the degree, and division-by-zero
                    // checks are off for this method, so the result would become NaN or infinity.
                    double delta = outBss[i] / (rp + lp);

                    outBss[i] = xsav + rp * delta;
                    xsav = lp * delta;
                }
                outBss[j] = xsav;
            }

            return ifirst;
        }

        [ThreadStatic]
        private static DerivsNZData dataDerivsNZData = null;

        /// <summary>
        /// Gets the data derivs NZ data.
        /// </summary>
        /// <value>
        /// The data derivs NZ data.
        /// </value>
        private static DerivsNZData DataDerivsNZData
        {
            get
            {
                if (dataDerivsNZData == null)
                {
                    dataDerivsNZData = new DerivsNZData();
                }
                return dataDerivsNZData;
            }
        }

        private sealed class DerivsNZData
        {
            // sequence of knots
            public readonly double[] kpers;
            // sequence of left/right distances for all BSpline functions with non-null value for a u parameter
            public readonly double[] left;
            public readonly double[] right;
            public readonly double[] bs;
            public readonly double[] a;

            public DerivsNZData()
            {
                kpers = new double[60];
                left = new double[(DegreeMax + 1)];
                right = new double[(DegreeMax + 1)];
                bs = new double[(DegreeMaxPlusOne) * (DegreeMaxPlusOne)];
                a = new double[(DegreeMaxPlusOne) * (DegreeMaxPlusOne)];
            }

            public void Init()
            {
                for (int i = 0; i < kpers.Length; i++)
                {
                    kpers[i] = 0.0;
                }
                for (int i = 0; i < left.Length; i++)
                {
                    left[i] = 0.0;
                }
                for (int i = 0; i < right.Length; i++)
                {
                    right[i] = 0.0;
                }
                for (int i = 0; i < bs.Length; i++)
                {
                    bs[i] = 0.0;
                }
                for (int i = 0; i < a.Length; i++)
                {
                    a[i] = 0.0;
                }
            }
        }

        /// <summary>
        /// Gets the BSpline derivs of all BSpline that have non-null values at the parameter u.
        /// </summary>
        /// <param name="inDegree">Used depth to calculate derivs.</param>
        /// <param name="inT">u parameter.</param>
        /// <param name="outBss">Array to fill.</param>
        /// <returns>Index of the first BSpline.</returns>
        [Il2CppSetOption(Option.NullChecks, false), Il2CppSetOption(Option.ArrayBoundsChecks, false), Il2CppSetOption(Option.DivisionByZeroChecks, false)]
        public int GetDerivsNZ(int inDegree, double inT, ref double[,] outBss)
        {
            int pas;                      /* Running index step */
            int jf12;
            int jdx;                      /* Running index      */
            int idx;                      /* Running index      */
            int jd;
            int j1;
            int j2;
            int kres;                     /* Reference index    */
            int ifirst;                   /* First BSpline index */
            int ideb;
            double der;
            bool extNeed = false;
            double t = inT;
            var data = DataDerivsNZData;
            int psp1 = DegreeMaxPlusOne;
            int ideg = Degree;

            if ((ideg < 0) || (ideg > DegreeMax))
            {
                throw new Exception("TK.G.BSpline.GetDerivsNZ: Invalid degree.");
            }

            if (isPeriodic)
            {
                // evaluation of fitted parameter 
                t = FitPeriodic(t);

                // determining the intervals 
                ideb = FindInterval(t);
                ifirst = ideb;

                if ((((ideb + 1 - ideg) >= 0) && ((ideb + ideg) < Knots.Count)))
                {
                    kres = ideb;
                }
                else
                {
                    int e1 = Knots.Count - 1;
                    double delta = GetSpan();
                    extNeed = true;

                    for (jdx = 1 - ideg; jdx <= ideg; jdx++)
                    {
                        if ((ideb + jdx) < 0)
                        {
                            data.kpers[ideg + jdx - 1] = Knots[ideb + jdx + e1] - delta;
                        }
                        else
                        {
                            if ((ideb + jdx) > e1)
                            {
                                data.kpers[ideg + jdx - 1] = Knots[ideb + jdx - e1] + delta;
                            }
                            else
                            {
                                data.kpers[ideg + jdx - 1] = Knots[ideb + jdx];
                            }
                        }
                    }

                    kres = ideg - 1;
                }
            }
            else
            {
                /* evaluation of fitted parameter */
                t = Fit(t);

                /* determining the intervals */
                ideb = FindInterval(t);

                ifirst = ideb - ideg;
                kres = ideb;
            }

            /* evaluation of all values b(ioind)(iv) different from 0 */
            data.bs[0] = 1.0;
            for (int j = 1; j <= ideg; j++)
            {
                double xsav = 0.0;
                double xleft;
                double xright;
                if (!extNeed)
                {
                    xleft = Knots[kres - j + 1];
                    xright = Knots[kres + j];
                }
                else
                {
                    xleft = data.kpers[kres - j + 1];
                    xright = data.kpers[kres + j];
                }
                data.left[j] = t - xleft;
                data.right[j] = xright - t;
                for (int i = 0; i < j; i++)
                {
                    // bs is a (DegreeMax+1)-square matrix stored by rows with stride psp1. The
                    // lower triangle (row j, column i<j) keeps the knot differences right+left.
                    // The upper triangle and the diagonal (row i, column j>=i) keep the basis
                    // values of every degree, which the derivative recurrence needs later.
                    int _isp = ((j * psp1) + i);
                    var rp = data.right[i + 1];
                    var lp = data.left[j - i];
                    var delta = rp + lp;
                    data.bs[_isp] = delta;
                    var temp = data.bs[((i * psp1) + j - 1)] / (data.bs[_isp]);

                    data.bs[((i * psp1) + j)] = xsav + rp * temp;
                    xsav = lp * temp;
                }
                data.bs[((j * psp1) + j)] = xsav;
            }

            /* the 0 order derivate equals B-Splines */
            for (int j = 0; j <= ideg; j++)
            {
                // Column ideg of bs holds the final degree-ideg values, so this copies the 0th
                // derivative row.
                outBss[0, j] = data.bs[((j * psp1) + ideg)];
            }

            /* loop on the requested derivations */
            for (idx = 0; idx <= ideg; idx++)
            {
                j1 = 0;
                j2 = 1;                   // k Mod(2)
                data.a[0] = 1.0;

                // inDegree is the highest derivative order, and outBss needs at least inDegree+1
                // rows and Degree+1 columns.
                for (jd = 1; jd <= inDegree; jd++)
                {
                    der = 0.0;
                    pas = idx - jd;
                    jf12 = ideg - jd;
                    int _isal1 = (j1 * psp1);
                    int _isal2 = (j2 * psp1);
                    if (idx >= jd)
                    {
                        double da = data.a[_isal1] / (data.bs[((jf12 + 1) * psp1) + pas]);
                        data.a[_isal2] = da;
                        der = da * data.bs[((pas * psp1) + jf12)];
                    }

                    int j3;
                    // j3 and j4 keep jdx inside the existing basis functions of degree ideg-jd.
                    // The terms left out are the ones the two edge branches above and below
                    // handle.
                    if ((pas) >= -1)
                    {
                        j3 = 1;
                    }
                    else
                    {
                        j3 = -pas;
                    }
                    int j4;
                    if ((idx - 1) <= jf12)
                    {
                        j4 = jd - 1;
                    }
                    else
                    {
                        j4 = ideg - idx;
                    }

                    for (jdx = j3; jdx <= j4; jdx++)
                    {
                        int _ial = _isal2 + jdx;
                        double da = ((data.a[_isal1 + jdx]) - (data.a[_isal1 + jdx - 1])) / (data.bs[((jf12 + 1) * psp1) + pas + jdx]);
                        data.a[_ial] = da;
                        der += da * (data.bs[((pas + jdx) * psp1) + jf12]);
                    }

                    if ((idx) <= jf12)
                    {
                        int _ial = _isal2 + jd;
                        double da = -(data.a[_isal1 + jd - 1]) / (data.bs[((jf12 + 1) * psp1) + idx]);
                        data.a[_ial] = da;
                        der += da * (data.bs[(idx * psp1) + jf12]);
                    }

                    outBss[jd, idx] = der;

                    jdx = j1;
                    j1 = j2;
                    j2 = jdx;
                }
            }

            /* multiply by k!/(k-n)! */
            jd = 1;
            der = ideg;
            while (jd <= inDegree)
            {
                jdx = 0;
                while (jdx <= ideg)
                {
                    outBss[jd, jdx] *= der;
                    jdx++;
                }
                der *= ideg - jd;
                jd++;
            }

            return ifirst;
        }

        /// <summary>
        /// Gets the influence range.
        /// </summary>
        /// <param name="inK">The in k.</param>
        /// <param name="outTMin1">The out T min1.</param>
        /// <param name="outTMax1">The out T max1.</param>
        /// <param name="outUsed">if set to <c>true</c> [out used].</param>
        /// <param name="outTMin2">The out T min2.</param>
        /// <param name="outTMax2">The out T max2.</param>
        public void GetInfluenceRange(int inK, out double outTMin1, out double outTMax1, out bool outUsed, out double outTMin2, out double outTMax2)
        {
            GetInfluenceRange(inK, out int kmin1, out int kmax1, out outUsed, out int kmin2, out int kmax2);

            outTMin1 = Knots[kmin1];
            outTMax1 = Knots[kmax1];

            if (outUsed)
            {
                outTMin2 = Knots[kmin2];
                outTMax2 = Knots[kmax2];
            }
            else
            {
                outTMin2 = 0.0;
                outTMax2 = 0.0;
            }
        }

        /// <summary>
        /// Gets the control range influenced by the k-th BSpline. Influence range is [povition of k-th control point, povition of k+1-th control point].
        /// </summary>
        /// <param name="inK">Index of the control point to test against.</param>
        /// <param name="outIMin1">index of the first BSpline</param>
        /// <param name="outIMax1">index of the last BSpline</param>
        /// <param name="outUsed">Indicates if second range should be used.</param>
        /// <param name="outIMin2">Index of the first BSpline, in second range.</param>
        /// <param name="outIMax2">Index of the last BSpline, in second range.</param>
        public void GetInfluenceRange(int inK, out int outIMin1, out int outIMax1, out bool outUsed, out int outIMin2, out int outIMax2)
        {
            outUsed = false;
            outIMin2 = 0;
            outIMax2 = 0;

            if (isPeriodic)
            {
                outIMin1 = inK - Degree;
                outIMax1 = inK + 1;

                // A negative start means the support wraps. The part before the period end is
                // returned as the second range, shifted by Count-1.
                if (outIMin1 < 0)
                {
                    outUsed = true;
                    outIMin2 = Knots.Count + outIMin1 - 1;
                    outIMax2 = Knots.Count - 1;
                    outIMin1 = 0;
                }
            }
            else
            {
                outIMin1 = inK;
                outIMax1 = inK + Degree + 1;
            }
        }

        /// <summary>
        /// Returns the indices of control points influenced by the curve u parameter.
        /// </summary>
        /// <param name="inT">u parameter.</param>
        /// <param name="outIndices">Array which will receive the indices of control points.</param>
        public void GetInfluencedControlPoints(double inT, List<int> outIndices)
        {
            int ival = FindInterval(inT);

            int imin;
            int imax;

            if (!isPeriodic)
            {
                // At the right end of an open curve only the last control point is influenced, and
                // ival is returned as that index.
                if (Math.Abs(inT - Knots[Knots.Count - GetMulti(ival)]) < 1e-9)
                {
                    outIndices.Add(ival);
                    return;
                }

                imin = ival - Degree;
                if (Math.Abs(inT - Knots[GetMulti(ival) - 1]) < 1e-9)
                {
                    imax = ival - GetMulti(ival) + 1;
                }
                else
                {
                    imax = ival;
                }
            }
            else
            {
                imin = ival - Degree;
                imax = ival;

                // The periodic window is shifted by one period, Count-1, so the indices stay
                // non-negative.
                if (imin < 0)
                {
                    imin += Knots.Count - 1;
                    imax += Knots.Count - 1;
                }

                if (Math.Abs(inT - Knots[Knots.Count - GetMulti(ival)]) < 1e-9)
                {
                    imax = (ival - GetMulti(ival)) + 1;
                    imin = imax - Degree;
                }
            }

            for (int i = imin; i <= imax; i++)
            {
                outIndices.Add(i);
            }
        }

        /// <summary>
        /// Sets the knot sequence by copying it from the input other knot sequence.
        /// </summary>
        /// <param name="inKnots">Sequence to be copied.</param>
        public void SetKnots(IList<double> inKnots)
        {
            Knots = new List<double>(inKnots);
        }

        /// <summary>
        /// Gets the multiplicity of the inIk-th knot.
        /// </summary>
        /// <param name="inIk">Index.</param>
        /// <returns>Multiplicity value.</returns>
        public int GetMulti(int inIk)
        {
            int mult;

            int i;

            double knot = Knots[inIk];

            /* find the first index i0 < inIk such that Knots[i0] != knot,
            ** then i1 = i0 + 1
            */
            int i0;
            // Scans down and up for the run of equal knots containing inIk, so i1..i3 is the run;
            // exact equality, no tolerance.
            for (i0 = inIk - 1; (i0 >= 0) && (Knots[i0] == knot); i0--)
            {
                // empty loop
            }
            int i1 = i0 + 1;

            /* find the first index i2 > inIk such that Knots[i2] != knot,
            ** then i3 = i2 - 1
            */
            int i2;
            for (i2 = inIk + 1; (i2 < Knots.Count) && (Knots[i2] == knot); i2++)
            {
                // empty loop
            }
            int i3 = i2 - 1;

            /* periodicity by continuation, often used */
            mult = (i3 - i1) + 1;
            // In a periodic sequence Knots[0] and the last knot are one point. A run touching
            // either end also counts the matching run at the other end, leaving out the other
            // end's copy of that shared point. Example: 0,0,1,2,2 with period 2 gives a
            // multiplicity of 3 at index 0.
            if (isPeriodic)
            {
                if (i1 == 0)
                {
                    for (i = Knots.Count - 2; (i > i3) && (Knots[i] == Knots[Knots.Count - 1]); i--)
                    {
                        mult++;
                    }
                }
                else if (i3 == (Knots.Count - 1))
                {
                    for (i = 1; (i < i1) && (Knots[i] == Knots[0]); i++)
                    {
                        mult++;
                    }
                }
            }

            return mult;
        }

        /// <summary>
        /// Find indexes of the knot with given multiplicity.
        /// </summary>
        /// <param name="inM">The in minimal multiplicity.</param>
        /// <param name="outImks">Array which will receive the indexes of the knots.</param>
        public void FindMultiKnots(int inM, List<int> outImks)
        {
            outImks.Clear();
            outImks.Sort();
            outImks.Capacity = Knots.Count;

            //index: index of the case
            //kidx: running index

            if (isPeriodic)
            {
                // periodic case, breaks periodicity since they are not counted twice

                int kidx = 1;
                // The leading and trailing runs equal to the wrap knot are measured separately.
                // Their lengths are then joined into one entry at index 0, so the shared point is
                // not reported twice. Knots that are all equal would run these scans past the list
                // ends.
                while ((Knots[kidx] == Knots.GetFirst()))
                {
                    /* step the first equal knots */
                    kidx++;
                }

                int i0 = kidx;
                kidx = Knots.Count - 2;
                while ((Knots[kidx] == Knots.GetLast()))
                {
                    /* step the last equal knots */
                    kidx--;
                }
                int i3 = Knots.Count - 1 - kidx;

                /* first case kidx = 0 preset, manually add it */
                if (((i0 + i3) - 1) >= inM)
                {
                    outImks.Add(0);
                }

                for (kidx = i0; kidx < (Knots.Count - i3); kidx++)
                {
                    var index = 1;
                    while (Knots[kidx] == Knots[kidx + 1])
                    {
                        index++;
                        kidx++;
                    }
                    if (index >= inM)
                    {
                        outImks.Add(kidx - index + 1);
                    }
                }
            }
            else
            {
                for (int kidx = 0; kidx < Knots.Count; kidx++)
                {
                    var index = 1;
                    // The bound on kidx+1 keeps the run scan inside the list at the last knot; the
                    // added index is the start of each run.
                    while (kidx + 1 < Knots.Count && Knots[kidx] == Knots[kidx + 1])
                    {
                        index++;
                        kidx++;
                    }
                    if (index >= inM)
                    {
                        outImks.Add(kidx - index + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Order a knot sequence in increasing order.
        /// </summary>
        public void Sort()
        {
            Knots.Sort();
        }

        /// <summary>
        /// Remove the C0 discontinuities in a knot sequence.
        /// </summary>
        public void RemoveMultiples()
        {
            if (Knots.Count <= 1)
            {
                return;
            }

            int je = 0;
            for (var j = 1; j < Knots.Count; j++)
            {
                // Knots within 1e-9 of the last kept knot are folded into it. The comparison is
                // with the kept knot, so a long chain of close knots collapses onto its first
                // value.
                if (Math.Abs(Knots[j] - Knots[je]) < 1.0e-9)
                {
                    continue;
                }

                je += 1;
                Knots[je] = Knots[j];
            }
            // Drops the tail left over after compaction. je+1 is the number of distinct knots
            // kept.
            while (Knots.Count > je + 1)
            {
                Knots.RemoveAt(Knots.Count - 1);
            }
        }

        /// <summary>
        /// Find the interval where t is.
        /// </summary>
        /// <param name="inT">The in t.</param>
        /// <returns>Index of the interval.</returns>
        public int FindInterval(double inT)
        {
            double newT = inT;
            if (isPeriodic)
            {
                newT = FitPeriodic(newT);
            }
            else
            {
                // Open curves reject parameters outside [Knots[Degree], Knots[Count-1-Degree]],
                // with a tolerance of 1e-9. Fit in the callers clamps first, so they do not reach
                // this throw.
                if (!RangeContains(newT))
                {
                    throw new Exception("TK.G.BSpline.FindInterval: Out of range.");
                }

                // At or past the right end of the domain, the search steps back over repeated
                // knots to the last interval of non-zero length. Without it, t at a clamped end
                // would land in an empty interval, and the recurrence would divide by a zero span.
                // Example: degree 2, knots 0,0,0,1,2,2,2 with t=2 gives 3.
                if (newT >= Knots[Knots.Count - Degree - 1])
                {
                    // take the last not null part of the domain
                    var ival = Knots.Count - Degree - 2;
                    do
                    {
                        // ival <= 0 stops the search on a fully degenerate sequence instead of
                        // stepping to a negative index.
                        if ((ival <= 0) || (Knots[ival] < (newT - 1.0e-9)))
                        {
                            return ival;
                        }
                        ival--;
                    } while (true);
                }
            }

            return Knots.FindInterval(newT);
        }

        /// <summary>
        /// Gets the nearest knot inside the interval.
        /// </summary>
        /// <param name="inT">u parameter.</param>
        /// <returns>Index of the interval.</returns>
        public int GetNearest(double inT)
        {
            double t = inT;

            if (isPeriodic)
            {
                t = FitPeriodic(t);
            }
            else
            {
                if (!RangeContains(t))
                {
                    throw new Exception("TK.G.BSpline.GetNearest: Out of range.");
                }
            }

            int result = Knots.FindInterval(t);
            // Picks the closer bound, rounding up on a tie. Knots[result+1] has to exist, so t
            // must not fall in the last knot.
            if ((Knots[result + 1] - t) < (t - Knots[result]))
            {
                result++;
            }
            return result;
        }

        /// <summary>
        /// Assigns the nearest Knot value to the u parameter.
        /// </summary>
        /// <param name="inT">u parameter.</param>
        /// <returns>Fitteds paramter.</returns>
        public double Clean(double inT)
        {
            double t = inT;
            var acc = Accuracy;

            if (isPeriodic)
            {
                t = FitPeriodic(t);
                // The loop runs from high to low, so a t matching both the first and last knot
                // takes the last value. The check after the loop never applies, because that loop
                // already returned.
                for (int i = Knots.Count - 1; i >= 0; i--)
                {
                    if (Math.Abs(t - Knots[i]) < (acc))
                    {
                        t = Knots[i];
                        return t;
                    }
                }
                if (Math.Abs(t - Knots.GetLast()) < acc)
                {
                    t = Knots.GetFirst();
                }
            }
            else
            {
                // detect parameter close to the lower limit
                if (t < Knots[Degree])
                {
                    t = Knots[Degree];
                    return t;
                }

                // dectect parameter close to the higher limit
                if (t > Knots[Knots.Count - Degree - 1])
                {
                    t = Knots[Knots.Count - Degree - 1];
                    return t;
                }

                // detect knots close
                for (var i = Knots.Count - Degree - 1; i >= Degree; i--)
                {
                    if (Math.Abs(t - Knots[i]) < acc)
                    {
                        t = Knots[i];
                        return t;
                    }
                }
            }

            return t;
        }

        /// <summary>
        /// Cleans the curve ends : degree knots +- are set to first value said value is equal
        /// if TK_KMAX is the last normalized knot, set all knot to the end of knots to KMAX.
        /// </summary>
        public void CleanEnds()
        {
            if (!isPeriodic)
            {
                // suppression des noeuds trops proches
                var delta = GetSpan() * KnotSeparation;

                // at the beginning
                var k0 = Knots[0];
                var k1 = Knots[Degree];
                // Example: span 10 gives a tolerance of 1e-7. An end knot that close to the domain
                // start is snapped, together with its neighbours, to the outer value, making the
                // end exactly clamped.
                if ((k0 != k1) && k0.EqualsWithTol(k1, delta))
                {
                    for (int i = Degree; i >= 1; i--)
                    {
                        Knots[i] = k0;
                    }
                }

                // at the end
                k0 = Knots[Knots.Count - 1];
                k1 = Knots[Knots.Count - 1 - Degree];
                if ((k0 != k1) && k0.EqualsWithTol(k1, delta))
                {
                    for (int i = Degree; i >= 1; i--)
                    {
                        Knots[Knots.Count - 1 - i] = k0;
                    }
                }
            }
        }

        /// <summary>
        /// Merges with a null tolerance.
        /// </summary>
        public void Merge()
        {
            Merge(0.0);
        }

        /// <summary>
        /// Merges with the specified tolerance. Performs no operation.
        /// </summary>
        public void Merge(double inTol)
        {
        }

        /// <summary>
        /// Revert the parameter sequence, in order to change the curve orientation.
        /// </summary>
        public void Negate()
        {
            // Reversing and then negating keeps the list ascending. Example: 0,1,3 becomes
            // -3,-1,0.
            Knots.Reverse();
            for (int i = 0; i < Knots.Count; i++)
            {
                Knots[i] = -Knots[i];
            }
            Knots.CheckIsSorted();
        }

        /// <summary>
        /// Wrap control points such as closing the ends of the curve.
        /// </summary>
        public void Wrap()
        {
            if (isPeriodic)
            {
                return;
            }


            // Takes Degree knots off each end, which turns the Count-Degree-1 open functions into
            // Count-2*Degree-1 periodic functions. It does not check IsWrappable first. Setting
            // IsPeriodic goes through undo/redo and raises the change event.
            Knots.RemoveRange(Knots.Count - Degree, Degree);
            Knots.RemoveRange(0, Degree);
            IsPeriodic = true;
        }

        /// <summary>
        /// Unwrap control points such as opening the points near the high extremity of the curve.
        /// </summary>
        public void Unwrap()
        {
            if (!isPeriodic)
            {
                return;
            }


            var nbKnots = Knots.Count;
            var first = Knots.GetFirst();
            var last = Knots.GetLast();
            Knots.Capacity = Knots.Count + (nbKnots + 2 * Degree);
            /* Error in case of curve pole unclosure */
            Knots.Shift(0, Degree);
            nbKnots += Degree;
            for (int i = 0; i < Degree; i++)
            {
                // nbKnots already counts the shift, so nbKnots-2-i walks back from the knot just
                // before the repeated last knot.
                Knots[Degree - 1 - i] = first - (last - Knots[nbKnots - 2 - i]);
                Knots.Add(last + Knots[Degree + 1 + i] - first);
            }
            Knots.CheckIsSorted();
            IsPeriodic = false;
        }

        /// <summary>
        /// Gets the position of the inIk-th parameter value transposed in the first knot interval, i.e. the position in the [Knots[0], Knots[Knots.count - 1]] interval.
        /// </summary>
        /// <param name="inIk">Index of the parameter.</param>
        /// <returns>The position of the parameter.</returns>
        public double GetUnwrapped(int inIk)
        {
            // Indices outside the list are reached by adding or removing one period, with Count-1
            // as the period length in indices, so inIk must stay within one period of the range.
            if (inIk < 0)
            {
                return Knots[0] - (Knots.GetLast() - Knots[inIk + (Knots.Count - 1)]);
            }

            if (inIk >= Knots.Count)
            {
                return Knots.GetLast() + (Knots[inIk - (Knots.Count - 1)] - Knots[0]);
            }

            return Knots[inIk];
        }

        /// <summary>
        /// Gets the next limit parameter u for which two hulls are continuous, starting from inFu1.
        /// </summary>
        /// <param name="inFu1">The in fu1.</param>
        /// <param name="inFu2">The in fu2.</param>
        /// <returns>Upper limit of the interval.</returns>
        public double GetNextEndArc(double inFu1, double inFu2)
        {
            // find the interval in which inFu1 is engaged

            int ival = FindInterval(inFu1);

            int ijn = ival + 1;
            // Skips knots equal to the interval start, within 1e-10, but never past the domain
            // end. The result is the next distinct breakpoint, capped at inFu2.
            while ((Math.Abs(Knots[ijn] - Knots[ival]) < 1.0e-10) && (ijn < Knots.Count - Degree - 1))
            {
                ijn++;
            }
            var fud1 = Math.Min(Knots[ijn], inFu2);
            if (Math.Abs(fud1 - inFu2) < 1.0e-10)
            {
                fud1 = inFu2;
            }

            return fud1;
        }

        /// <summary>
        /// Gets the previous limit parameter u for which two hulls are continuous, starting from inFud.
        /// </summary>
        /// <param name="inFu1">The in fu1.</param>
        /// <param name="inFud">The in fud.</param>
        /// <returns>Lower limit of the interval.</returns>
        public double GetPrevBegArc(double inFu1, double inFud)
        {
            double fud;

            var fud1 = inFud;
            // Walks forward breakpoint by breakpoint from inFud, returning the last breakpoint
            // before inFu1.
            do
            {
                // find the Knot Interval where fud1 is engaged
                // , then the next Limit of Parameter.
                fud = fud1;
                fud1 = GetNextEndArc(fud, inFu1);

                if (Math.Abs(fud1 - inFu1) < 1.0e-10)
                {
                    return fud;
                }
            } while (fud1 <= inFu1);

            return inFu1;
        }

        /// <summary>
        /// Gets the limit of the interval (Fud, Fuf) (u parameters), for which two hulls are continuous, knowning inU = t parameter given.
        /// </summary>
        /// <param name="inFu">The in fu.</param>
        /// <param name="outFud">The out fud.</param>
        /// <param name="outFuf">The out fuf.</param>
        /// <param name="inUd">The in ud.</param>
        /// <param name="inUf">The in uf.</param>
        public void GetLimitParamArc(double inFu, ref double outFud, ref double outFuf, double inUd, double inUf)
        {
            // When inFu lies on the upper limit, the arc ending there is used instead of the empty
            // interval after it.
            if (Math.Abs(inFu - inUf) < 1.0e-10)
            {
                outFud = GetPrevBegArc(inFu, inUd);
                outFuf = inUf;
            }
            else
            {
                // Find the Knot Interval where inFu is engaged
                int ival = FindInterval(inFu);
                outFud = Knots[ival];

                // Next Limit of Parameter
                int ijn = ival + 1;
                while ((Math.Abs(Knots[ijn] - Knots[ival]) < 1.0e-10) && (ijn < Knots.Count - Degree - 1))
                {
                    ijn++;
                }
                outFuf = Knots[ijn];
            }

            // The result is always clipped to [inUd, inUf].
            outFud = Math.Max(outFud, inUd);
            outFuf = Math.Min(outFuf, inUf);
        }

        /// <summary>
        /// Makes a new BSpline curve with Bezier-cubic-like knot sequence.
        /// </summary>
        /// <param name="inPeriodic">Indicates if the curve should be periodic.</param>
        /// <param name="inNFuncs">Indicates the number of functions used by BSplines.</param>
        /// <returns>New BSpline.</returns>
        public static BSpline MakeBezierCubicLike(bool inPeriodic, int inNFuncs)
        {
            var bx = new BSpline
            {
                isPeriodic = inPeriodic,
                Degree = 3
            };

            if (inPeriodic)
            {
                bx.Knots.Capacity = bx.Knots.Count + (3 * inNFuncs + 1);

                bx.Knots.Add(0.0);

                for (var i = 1; i <= inNFuncs; i++)
                {
                    var _i = (double)i;
                    bx.Knots.Add(_i);
                    bx.Knots.Add(_i);
                    bx.Knots.Add(_i);
                }
            }
            else
            {
                bx.Knots.Capacity = bx.Knots.Count + (3 * inNFuncs + 2);

                // The leading 0 together with the three 0s from the loop clamps the start with
                // four knots, and the final added knot does the same at the end. The periodic case
                // leaves out that extra end knot, because its first and last knots are the same
                // point.
                bx.Knots.Add(0.0);

                for (var i = 0; i < inNFuncs; i++)
                {
                    var _i = (double)i;

                    bx.Knots.Add(_i);
                    bx.Knots.Add(_i);
                    bx.Knots.Add(_i);
                }

                bx.Knots.Add(inNFuncs - 1);
            }

            return bx;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as BSpline);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash code is the reference identity, while Equals compares the contents with a
            // tolerance. So equal curves can have different hashes, and a curve keeps its hash
            // after being edited.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// <see cref="Equatable.IsSimilar" />
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as BSpline;
            if (other == null)
            {
                return false;
            }

            if (!Knots.ListEqualsWithTol(other.Knots))
            {
                return false;
            }

            if (Degree != other.Degree)
            {
                return false;
            }

            if (isPeriodic != other.isPeriodic)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        public bool Equals(BSpline other)
        {
            if (other == null)
            {
                return false;
            }

            if (!Knots.ListEqualsWithTol(other.Knots))
            {
                return false;
            }

            if (Degree != other.Degree)
            {
                return false;
            }

            if (isPeriodic != other.isPeriodic)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Equalizes the specified other object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        public override bool Equalise(object inOther)
        {
            var other = inOther as BSpline;

            if (other == null)
            {
                return false;
            }

            var modified = false;

            if (!Knots.ListEqualsWithTol(other.Knots))
            {
                // A copy is stored, so later edits to other do not leak in. Degree and Knots are
                // set without undo/redo, but IsPeriodic goes through it.
                Knots = new List<double>(other.Knots);
                modified = true;
            }

            if (Degree != other.Degree)
            {
                Degree = other.Degree;
                modified = true;
            }

            if (isPeriodic != other.isPeriodic)
            {
                IsPeriodic = other.isPeriodic;
                modified = true;
            }

            modified = base.Equalise(inOther) || modified;

            return modified;
        }

        /// <summary>
        /// Get known types.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// <see cref="Editable.GetTypeIdentifier" />
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// <see cref="Editable.GetInstanciateKnownObjectDelegate" />
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate { return new BSpline(); };
        }

        /// <summary>
        /// <see cref="Editable.GetInstanciateWithReaderKnownObjectDelegate" />
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader) { return new BSpline(reader); };
        }

        /// <summary>
        /// <see cref="Editable.GetKnownTypes" />
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(BSpline), typeof(KnotType) };
        }

        /// <summary>
        /// <see cref="Editable.Clone" />
        /// </summary>
        public override object Clone()
        {
            return new BSpline(this);
        }

        /// <summary>
        /// <see cref="Editable.Copy" />
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new BSpline(this);
        }

        /// <summary>
        /// <see cref="IWritable.WriteRaw" />
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            var numBytes = base.WriteRaw(inWriter);

            numBytes += inWriter.WriteDoubles("Knots", Knots);
            numBytes += inWriter.WriteInt("Degree", Degree);
            numBytes += inWriter.WriteBool("IsPeriodic", isPeriodic);

            return numBytes;
        }

        /// <summary>
        /// <see cref="IReadable.ReadRaw" />
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            Knots = inReader.ReadDoubles("Knots");
            var degree = inReader.ReadInt("Degree");
            if ((degree < 0) || (degree > DegreeMax))
            {
                throw new Exception("TK.G.BSpline.ReadRaw: Invalid degree.");
            }
            Degree = degree;
            isPeriodic = inReader.ReadBool("IsPeriodic");
        }
    }
}
