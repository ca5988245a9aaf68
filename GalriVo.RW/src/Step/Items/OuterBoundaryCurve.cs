/*
 * BoundaryCurve subtype with no members, kept as its own type.
 */
namespace GalriVo.RW.Step.Items
{
    public class OuterBoundaryCurve<TCompositeCurveSegment> : BoundaryCurve<TCompositeCurveSegment> where TCompositeCurveSegment : class
    {

    }
}
