/*
 * Generic B-spline curve holding a degree, control points of the caller's point type, a curve
 * form, and optional closed and self-intersect flags.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class BSplineCurve<TCartesianPoint> : BoundedCurve
        where TCartesianPoint : class
    {
        public int Degree { get; set; }
        public List<TCartesianPoint> ControlPointsList { get; set; }
        public BSplineCurveForm CurveForm { get; set; }
        /// <summary>
        /// A nullable flag lets null leave the value unset, which stays distinct from false.
        /// </summary>
        public bool? ClosedCurve { get; set; }
        public bool? SelfIntersect { get; set; }

        public BSplineCurve() : base()
        {
            Degree = 0;
            ControlPointsList = new List<TCartesianPoint>();
            CurveForm = BSplineCurveForm.Unspecified;
            ClosedCurve = null;
            SelfIntersect = null;
        }
    }
}
