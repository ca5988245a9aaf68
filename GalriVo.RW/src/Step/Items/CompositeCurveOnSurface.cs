/*
 * Composite curve subtype that only forwards construction to CompositeCurve and adds no state.
 */
namespace GalriVo.RW.Step.Items
{
    public class CompositeCurveOnSurface<TCompositeCurveSegment> : CompositeCurve<TCompositeCurveSegment> where TCompositeCurveSegment : class
    {
        public CompositeCurveOnSurface() : base()
        {

        }
    }
}
