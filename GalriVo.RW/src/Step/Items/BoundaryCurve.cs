/*
 * Composite curve on a surface that adds no members of its own.
 */
namespace GalriVo.RW.Step.Items
{
    public class BoundaryCurve<TCompositeCurveSegment> : CompositeCurveOnSurface<TCompositeCurveSegment> where TCompositeCurveSegment : class
    {

    }
}
