/*
 * Maps the B-spline-curve-with-knots entity onto the BSplineCurveWithKnots item by overriding the
 * base mapper's accessors, one per attribute. The internal non-generic class fixes the point type
 * to CartesianPoint. The generic class passes BSplineCurveWithKnots<TCartesianPoint> as both of
 * the base's first two type arguments, with BSplineCurveForm as the curve form type and KnotType
 * as the knot spec type. Each accessor reads or writes one property directly with no checks, so
 * values pass through unchanged in both directions.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.ItemMappers
{
    class BSplineCurveWithKnotsMapper : BSplineCurveWithKnotsMapper<CartesianPoint>
    {
    }

    public class BSplineCurveWithKnotsMapper<TCartesianPoint> : BSplineCurveWithKnotsBaseMapper<BSplineCurveWithKnots<TCartesianPoint>, BSplineCurveWithKnots<TCartesianPoint>, TCartesianPoint, BSplineCurveForm, KnotType> where TCartesianPoint : class
    {
        protected override void SetName(BSplineCurveWithKnots<TCartesianPoint> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetDegree(BSplineCurveWithKnots<TCartesianPoint> inItem, int inDegree)
        {
            inItem.Degree = inDegree;
        }

        protected override void SetControlPointsList(BSplineCurveWithKnots<TCartesianPoint> inItem, List<TCartesianPoint> inControlPointsList)
        {
            inItem.ControlPointsList = inControlPointsList;
        }

        /// <summary>
        /// Writes into an existing slot of ControlPointsList. The list must already be assigned and
        /// hold an entry at inIndix, because the List indexer throws rather than growing the list.
        /// </summary>
        protected override void SetControlPoint(BSplineCurveWithKnots<TCartesianPoint> inItem, int inIndix, TCartesianPoint inControlPoint)
        {
            inItem.ControlPointsList[inIndix] = inControlPoint;
        }

        protected override void SetCurveForm(BSplineCurveWithKnots<TCartesianPoint> inItem, BSplineCurveForm inCurveForm)
        {
            inItem.CurveForm = inCurveForm;
        }

        /// <summary>
        /// ClosedCurve and SelfIntersect are nullable, so a null is stored as given rather than
        /// turned into false. GetClosedCurve and GetSelfIntersect hand it back the same way.
        /// </summary>
        protected override void SetClosedCurve(BSplineCurveWithKnots<TCartesianPoint> inItem, bool? inClosedCurve)
        {
            inItem.ClosedCurve = inClosedCurve;
        }

        protected override void SetSelfIntersect(BSplineCurveWithKnots<TCartesianPoint> inItem, bool? inSelfIntersect)
        {
            inItem.SelfIntersect = inSelfIntersect;
        }

        /// <summary>
        /// Knots, their multiplicities and the knot spec are assigned together in one call. Nothing
        /// here ties the lengths of Knots and KnotMultiplicities to each other, so both lists are
        /// stored exactly as passed.
        /// </summary>
        protected override void SetKnots(BSplineCurveWithKnots<TCartesianPoint> inItem, List<double> inKnots, List<int> inKnotMultiplicities, KnotType inKnotSpec)
        {
            inItem.Knots = inKnots;
            inItem.KnotMultiplicities = inKnotMultiplicities;
            inItem.KnotSpec = inKnotSpec;
        }

        protected override string GetName(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Name;
        }

        protected override int GetDegree(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Degree;
        }

        protected override List<TCartesianPoint> GetControlPointsList(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.ControlPointsList;
        }

        protected override BSplineCurveForm GetCurveForm(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.CurveForm;
        }

        protected override bool? GetClosedCurve(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.ClosedCurve;
        }

        protected override bool? GetSelfIntersect(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.SelfIntersect;
        }

        /// <summary>
        /// Unlike SetKnots, the three knot attributes are read back through separate getters:
        /// multiplicities, knots and knot spec each on their own.
        /// </summary>
        protected override List<int> GetKnotMultiplicities(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.KnotMultiplicities;
        }

        protected override List<double> GetKnots(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.Knots;
        }

        protected override KnotType GetKnotSpec(BSplineCurveWithKnots<TCartesianPoint> inItem)
        {
            return inItem.KnotSpec;
        }
    }
}
