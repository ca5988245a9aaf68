/*
 * Fixes the segment type to CompositeCurveSegment over TransitionCode and Curve.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class CompositeCurveMapper : CompositeCurveMapper<CompositeCurveSegment<TransitionCode, Curve>>
    {
    }
}
