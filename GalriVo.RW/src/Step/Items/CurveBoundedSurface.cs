/*
 * Surface bounded by curves on a basis surface; Boundaries starts as an empty list so curves can
 * be added at once, while BasisSurface starts null and ImplicitOuter false.
 */
using System.Collections.Generic;

namespace GalriVo.RW.Step.Items
{
    public class CurveBoundedSurface<TCompositeCurveSegment> : BoundedSurface where TCompositeCurveSegment : class
    {
        public Surface BasisSurface { get; set; }
        public List<BoundaryCurve<TCompositeCurveSegment>> Boundaries { get; set; }
        public bool ImplicitOuter { get; set; }

        public CurveBoundedSurface()
        {
            BasisSurface = null;
            Boundaries = new List<BoundaryCurve<TCompositeCurveSegment>>();
            ImplicitOuter = false;
        }
    }
}
