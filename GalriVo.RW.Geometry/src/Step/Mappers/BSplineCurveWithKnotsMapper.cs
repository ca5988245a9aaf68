using GalriVo.Base.Editables;
using GalriVo.Geometry;
using GalriVo.Geometry.Curves;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;
using System;
using System.Collections.Generic;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    /// <summary>
    /// Mapper for <see cref="BSplineCurve"/>.
    /// </summary>
    internal class BSplineCurveWithKnotsMapper : BSplineCurveWithKnotsBaseMapper<BSplineCurve, BSplineCurve, PointRef, BSplineCurveForm, KnotType>
    {
        /// <summary>
        /// Returns the valid supported Step syntax.
        /// </summary>
        /// <returns></returns>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Both names map to this class, so a plain B_SPLINE_CURVE record is read by the same
        /// setters.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "B_SPLINE_CURVE_WITH_KNOTS",
            "B_SPLINE_CURVE"
        };

        /// <summary>
        /// Returns the best syntax for the specified item.
        /// Used by the <see cref="FileWriter"/> when writing.
        /// </summary>
        /// <param name="inItem">Item to check.</param>
        protected override string GetSyntax(BSplineCurve inItem)
        {
            // A curve with a null or empty knot list is written as B_SPLINE_CURVE.
            return (inItem.Bs.Knots != null && inItem.Bs.Knots.Count > 0)
                ? "B_SPLINE_CURVE_WITH_KNOTS"
                : "B_SPLINE_CURVE";
        }

        /// <summary>
        /// Sets the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inName">Name value.</param>
        protected override void SetName(BSplineCurve inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }
        /// <summary>
        /// Sets the Degree of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inDegree">curve degree.</param>
        protected override void SetDegree(BSplineCurve inItem, int inDegree)
        {
            inItem.Bs.Degree = inDegree;
        }

        /// <summary>
        /// Sets the ControlPointsList of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inControlPointsList">A list of <see cref="PointRef"/>'s containing the control points.</param>
        protected override void SetControlPointsList(BSplineCurve inItem, List<PointRef> inControlPointsList)
        {
            inItem.SetCtrlPointListRaw(inControlPointsList);
        }

        /// <summary>
        /// Sets a single control point of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inIndix">Index for the control point.</param>
        /// <param name="inControlPoint">The <see cref="PointRef"/> that contains the control point.</param>
        protected override void SetControlPoint(BSplineCurve inItem, int inIndix, PointRef inControlPoint)
        {
            inItem.SetCtrlPointRaw(inIndix, inControlPoint);
        }

        /// <summary>
        /// Sets the CurvFrom of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inCurveForm">The curve form of the bsplinecurve.</param>
        protected override void SetCurveForm(BSplineCurve inItem, BSplineCurveForm inCurveForm)
        {

            // Not used anymore.
        }
        /// <summary>
        /// Checks if the specified FlStepItem is closed.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inClosedCurve">Is the curve periodic? TRUE if is has to be closed.</param>
        protected override void SetClosedCurve(BSplineCurve inItem, bool? inClosedCurve)
        {
            // A missing (null) flag counts as open.
            inItem.Bs.SetIsPeriodicRaw(inClosedCurve.HasValue && inClosedCurve.Value);
        }

        /// <summary>
        /// Sets the SelfIntersect of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        /// <param name="inSelfIntersect">If the domain is infinite, does it self-intersect ?
        /// TRUE = yes it does, FALSE = no it doesn't.</param>
        protected override void SetSelfIntersect(BSplineCurve inItem, bool? inSelfIntersect)
        {
            // Not used anymore.
        }

        /// <summary>
        /// Expands distinct knots by their multiplicities and reads Bs.Degree, so the degree must
        /// be set first; e.g. {0, 1} with {3, 3} gives {0,0,0,1,1,1}.
        /// </summary>
        protected override void SetKnots(BSplineCurve inItem, List<double> inKnots, List<int> inKnotMultiplicities, KnotType inKnotSpec)
        {
            // Each knot needs exactly one multiplicity; a length mismatch throws.
            if (inKnotMultiplicities.Count != inKnots.Count)
                throw new ArgumentException("The knot and knot multiplicity lists differ in length.");
            List<double> mergedKnots = new List<double>(inKnots.Count);
            for (int i = 0; i < inKnots.Count; i++)
            {
                double knot = inKnots[i];
                int mult = inKnotMultiplicities[i];
                // The long cast keeps degree plus one from overflowing.
                if (mult > (long)inItem.Bs.Degree + 1)
                    throw new ArgumentException("A knot multiplicity exceeds the degree plus one.");
                for (int j = 0; j < mult; j++)
                    mergedKnots.Add(knot);
            }
            inItem.Bs.Knots = mergedKnots;
        }

        protected override void AfterReadingFileTyped(int inId, BSplineCurve inItem, IBinder inBinder, ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            if (inItem.Bs.IsPeriodic)
            {
                // Unlike the surface mappers, a failing MakePeriodicRaw is not caught, so an error
                // here stops the read.
                inItem.Bs.SetIsPeriodicRaw(false);
                inItem.MakePeriodicRaw();
            }
            // The range is set after the periodic conversion so that it matches the final knots.
            inItem.SetRangeRaw(inItem.Bs.GetRange());

            // The line test has priority over the circle test.
            if (inBinder.GeometrySimplifier.SimplifyCurves)
            {
                LineCurve lineCurve; CircleCurve circleCurve;
                if (inItem.IsLinear(inBinder.GeometrySimplifier.LinearTolerance, out lineCurve))
                {
                    ReplacingInfos replacingInfos = new ReplacingInfos(false);
                    // Each editable parent is redirected to the simpler curve.
                    foreach (IEditable ed in inBinder.GetParentItems<IEditable>(inId))
                    {
                        ed.ReplaceReference(inItem, lineCurve, replacingInfos);
                    }
                }
                else if (inItem.IsCircular(inBinder.GeometrySimplifier.LinearTolerance, out circleCurve))
                {
                    ReplacingInfos replacingInfos = new ReplacingInfos(false);
                    foreach (IEditable ed in inBinder.GetParentItems<IEditable>(inId))
                    {
                        ed.ReplaceReference(inItem, circleCurve, replacingInfos);
                    }
                }

            }
        }

        /// --- SAVING ---

        /// <summary>
        /// Returns the value of the Name of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override string GetName(BSplineCurve inItem)
        {
            return inItem.UserName;
        }

        /// <summary>
        /// Returns the Degree of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override int GetDegree(BSplineCurve inItem)
        {
            return inItem.Bs.Degree;
        }

        /// <summary>
        /// Returns the ControlPointsList of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override List<PointRef> GetControlPointsList(BSplineCurve inItem)
        {
            return inItem.CtrlPointList;
        }

        /// <summary>
        /// Returns the CurveForm of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override BSplineCurveForm GetCurveForm(BSplineCurve inItem)
        {
            // The curve form is not stored, so it is always written as unspecified.
            return BSplineCurveForm.Unspecified;
        }

        /// <summary>
        /// Checks if the Curve is closed.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override bool? GetClosedCurve(BSplineCurve inItem)
        {
            // Periodic in the model is written as closed in the file.
            return inItem.Bs.IsPeriodic;
        }
        /// <summary>
        /// Checks the SelfIntersect of the specified FlStepItem.
        /// </summary>
        /// <param name="inItem">Item.</param>
        protected override bool? GetSelfIntersect(BSplineCurve inItem)
        {
            return null;
        }

        protected override List<int> GetKnotMultiplicities(BSplineCurve inItem)
        {
            // The list is sized to the expanded knot count, then trimmed to the distinct knots;
            // GetMulti must return at least 1 or the loop never ends.
            int originalKnotsCount = inItem.Bs.Knots.Count;
            List<int> knotMultiplicities = new List<int>(originalKnotsCount);

            int i;
            for (i = 0; i < originalKnotsCount; i++)
            {
                knotMultiplicities.Add(0);
            }

            i = 0;
            int j = 0;
            while (i < originalKnotsCount)
            {
                int knot = inItem.Bs.GetMulti(i);
                knotMultiplicities[j] = knot;
                i += knot; j++;
            }

            knotMultiplicities.RemoveRange(j, knotMultiplicities.Count - j);
            return knotMultiplicities;
        }

        protected override List<double> GetKnots(BSplineCurve inItem)
        {
            // Keeps one value per run of equal knots, in step with GetKnotMultiplicities.
            int originalKnotsCount = inItem.Bs.Knots.Count;
            List<double> knots = new List<double>(originalKnotsCount);

            int i;
            for (i = 0; i < originalKnotsCount; i++)
            {
                knots.Add(0);
            }

            i = 0;
            int j = 0;
            while (i < originalKnotsCount)
            {
                int knot = inItem.Bs.GetMulti(i);
                knots[j] = inItem.Bs.Knots[i];
                i += knot; j++;
            }

            knots.RemoveRange(j, knots.Count - j);
            return knots;
        }

        protected override KnotType GetKnotSpec(BSplineCurve inItem)
        {
            // The checks run from most to least specific; the first one that holds is written.
            if (inItem.Bs.IsUniform)
            {
                return KnotType.Uniform_Knots;
            }
            else if (inItem.Bs.IsQuasiUniform)
            {
                return KnotType.Quasi_Uniform_Knots;
            }
            else if (inItem.Bs.IsCubicBezierLike)
            {
                return KnotType.Piecewise_Bezier_Knots;
            }

            return KnotType.Unspecified;
        }
    }
}
