/*
 * Fixes the segment mapping to the TransitionCode enumeration and the Curve parent type.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class CompositeCurveSegmentMapper : CompositeCurveSegmentMapper<TransitionCode, Curve>
    {
    }
}
