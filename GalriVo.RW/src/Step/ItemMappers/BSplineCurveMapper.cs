using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Non-generic internal form of the mapper, fixed to Items.CartesianPoint as the control point
    /// type.
    /// </summary>
    internal class BSplineCurveMapper : BSplineCurveMapper<Items.CartesianPoint>
    {
    }

    /// <summary>
    /// Represents the class that manages the transformation of the BSplineCurve item into Express data.
    /// </summary>
    public class BSplineCurveMapper<TCartesianPoint> : BSplineCurveBaseMapper<Items.BSplineCurve<TCartesianPoint>, TCartesianPoint, BSplineCurveForm>
        where TCartesianPoint : class
    {
        #region Methods

        /// <summary>
        /// Saves as an instance the name in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inName">Saved name.</param>
        protected override void SetName(Items.BSplineCurve<TCartesianPoint> inItem, string inName)
        {
            inItem.Name = inName;
        }

        /// <summary>
        /// Saves the degree of the curve.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inDegree">Saved degree.</param>
        protected override void SetDegree(Items.BSplineCurve<TCartesianPoint> inItem, int inDegree)
        {
            inItem.Degree = inDegree;
        }

        /// <summary>
        /// Saves the list of the control points in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inControlPointsList">Saved control points list.</param>
        protected override void SetControlPointsList(Items.BSplineCurve<TCartesianPoint> inItem, List<TCartesianPoint> inControlPointsList)
        {
            // The list is stored by reference. SetControlPoint later writes into this same
            // instance, so replacing it afterwards would drop points bound later.
            inItem.ControlPointsList = inControlPointsList;
        }

        protected override void SetControlPoint(Items.BSplineCurve<TCartesianPoint> inItem, int inIndix, TCartesianPoint inControlPoint)
        {
            // Called from binder callbacks rather than during the sequential read. It relies on
            // the list already holding a slot at inIndix.
            inItem.ControlPointsList[inIndix] = inControlPoint;
        }

        /// <summary>
        /// Saves as an instance the BSplineCurveForm in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inCurveForm">Saved curveForm.</param>
        protected override void SetCurveForm(Items.BSplineCurve<TCartesianPoint> inItem, BSplineCurveForm inCurveForm)
        {
            inItem.CurveForm = inCurveForm;
        }

        /// <summary>
        /// Saves whether the curve is closed in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inClosedCurve">Saved closed curve.</param>
        protected override void SetClosedCurve(Items.BSplineCurve<TCartesianPoint> inItem, bool? inClosedCurve)
        {
            // The value is nullable because the file field is a LOGICAL. null carries the third
            // state beside true and false.
            inItem.ClosedCurve = inClosedCurve;
        }

        /// <summary>
        /// Saves whether the curve is self intersect.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inSelfIntersect">Saved self-intersect.</param>
        protected override void SetSelfIntersect(Items.BSplineCurve<TCartesianPoint> inItem, bool? inSelfIntersect)
        {
            // Same three-state LOGICAL as ClosedCurve, written back through GeLogicalSyntax.
            inItem.SelfIntersect = inSelfIntersect;
        }

        /// <summary>
        /// Gets the The name (identification information) that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.String.</returns>
        protected override string GetName(Items.BSplineCurve<TCartesianPoint> inItem)
        {
            return inItem.Name;
        }

        /// <summary>
        /// Gets the degree of the curve.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.Int32.</returns>
        protected override int GetDegree(Items.BSplineCurve<TCartesianPoint> inItem)
        {
            return inItem.Degree;
        }

        /// <summary>
        /// Gets the control points saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type List&lt;TCartesianPoint&gt;.</returns>
        protected override List<TCartesianPoint> GetControlPointsList(Items.BSplineCurve<TCartesianPoint> inItem)
        {
            // This list feeds both the referenced items and the written reference list, so its
            // order decides the output order.
            return inItem.ControlPointsList;
        }

        /// <summary>
        /// Gets the B_SPLINE_CURVE_FORM indication saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type BSplineCurveForm.</returns>
        protected override BSplineCurveForm GetCurveForm(Items.BSplineCurve<TCartesianPoint> inItem)
        {
            // Written back with GetEnumerationValueSyntax, so the enum member must have a
            // counterpart in the file's enumeration.
            return inItem.CurveForm;
        }

        /// <summary>
        /// Gets the The whether the curve is closed saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.Boolean?.</returns>
        protected override bool? GetClosedCurve(Items.BSplineCurve<TCartesianPoint> inItem)
        {
            return inItem.ClosedCurve;
        }

        /// <summary>
        /// Gets the The whether the curve is self intersect saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.Boolean?.</returns>
        protected override bool? GetSelfIntersect(Items.BSplineCurve<TCartesianPoint> inItem)
        {
            return inItem.SelfIntersect;
        }
        #endregion
    }
}
