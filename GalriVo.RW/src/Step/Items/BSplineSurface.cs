/*
 * B-spline surface with separate U and V degrees, a nested grid of control points, a surface form,
 * and optional closedness and self-intersection flags.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Unlike BSplineCurve, the point type has no class constraint here.
    /// </summary>
    public class BSplineSurface<TCartesianPoint> : BoundedSurface
    {
        public int Udegree { get; set; }
        public int Vdegree { get; set; }
        public List<List<TCartesianPoint>> ControlPointsList { get; set; }
        public BSplineSurfaceForm SurfaceForm { get; set; }
        public bool? Uclosed { get; set; }
        public bool? Vclosed { get; set; }
        public bool? SelfIntersect { get; set; }

        public BSplineSurface() : base()
        {
            Udegree = 0;
            Vdegree = 0;
            // Only the outer list is created; each inner list must be supplied by the caller
            // before points are added.
            ControlPointsList = new List<List<TCartesianPoint>>();
            SurfaceForm = BSplineSurfaceForm.Unspecified;
            Uclosed = null;
            Vclosed = null;
            SelfIntersect = null;
        }
    }
}
