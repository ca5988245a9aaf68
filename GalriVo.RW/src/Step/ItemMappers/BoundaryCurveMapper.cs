/*
 * Supplies the accessors that the inherited boundary curve mapping calls to move the name, the
 * segment list and the self-intersect flag into and out of a BoundaryCurve item. The internal
 * non-generic form fixes the segment type to a composite curve segment made of a transition code
 * and a curve.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using System.Collections.Generic;
    using GalriVo.RW.Step.Items;

    internal class BoundaryCurveMapper : BoundaryCurveMapper<CompositeCurveSegment<TransitionCode, Curve>>
    {
    }

    public class BoundaryCurveMapper<TCompositeCurveSegment> : BoundaryCurveBaseMapper<BoundaryCurve<TCompositeCurveSegment>, TCompositeCurveSegment>
        where TCompositeCurveSegment : class
    {
        protected override void SetName(BoundaryCurve<TCompositeCurveSegment> inItem, string inName)
        {
            inItem.Name = inName;
        }
        
        protected override void SetSegments(BoundaryCurve<TCompositeCurveSegment> inItem, List<TCompositeCurveSegment> inSegments)
        {
            inItem.Segments = inSegments;
        }
        
        /// <summary>
        /// Writes into a slot that already exists, so the list set by SetSegments must already be
        /// long enough; an index at or past its Count throws.
        /// </summary>
        protected override void SetSegment(BoundaryCurve<TCompositeCurveSegment> inItem, int inIndix, TCompositeCurveSegment inSegment)
        {
            inItem.Segments[inIndix] = inSegment;
        }
        
        /// <summary>
        /// The flag is a nullable bool, so null passes through unchanged in both directions.
        /// </summary>
        protected override void SetSelfIntersect(BoundaryCurve<TCompositeCurveSegment> inItem, bool? inSelfIntersect)
        {
            inItem.SelfIntersect = inSelfIntersect;
        }
        
        protected override string GetName(BoundaryCurve<TCompositeCurveSegment> inItem)
        {
            return inItem.Name;
        }
        
        protected override List<TCompositeCurveSegment> GetSegments(BoundaryCurve<TCompositeCurveSegment> inItem)
        {
            return inItem.Segments;
        }
        
        protected override bool? GetSelfIntersect(BoundaryCurve<TCompositeCurveSegment> inItem)
        {
            return inItem.SelfIntersect;
        }
    }
}
