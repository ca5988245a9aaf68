/*
 * Supplies the accessors through which the inherited composite curve mapping copies the name, the
 * segment list and the nullable self-intersect flag to and from a CompositeCurveOnSurface item.
 * The internal non-generic form fixes the segment type to a composite curve segment made of a
 * transition code and a curve.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using System.Collections.Generic;
    using GalriVo.RW.Step.Items;

    internal class CompositeCurveOnSurfaceMapper : CompositeCurveOnSurfaceMapper<CompositeCurveSegment<TransitionCode, Curve>>
    {
    }

    public class CompositeCurveOnSurfaceMapper<TCompositeCurveSegment> : CompositeCurveOnSurfaceBaseMapper<CompositeCurveOnSurface<TCompositeCurveSegment>, TCompositeCurveSegment>
        where TCompositeCurveSegment : class
    {
        protected override void SetName(CompositeCurveOnSurface<TCompositeCurveSegment> inItem, string inName)
        {
            inItem.Name = inName;
        }
        
        /// <summary>
        /// Stores the list reference itself, so later SetSegment calls fill the same list the item
        /// holds.
        /// </summary>
        protected override void SetSegments(CompositeCurveOnSurface<TCompositeCurveSegment> inItem, List<TCompositeCurveSegment> inSegments)
        {
            inItem.Segments = inSegments;
        }
        
        /// <summary>
        /// Writes into a slot that already exists, so the list set by SetSegments must already hold
        /// at least index + 1 entries; index 2 needs a Count of 3, or the assignment throws.
        /// </summary>
        protected override void SetSegment(CompositeCurveOnSurface<TCompositeCurveSegment> inItem, int inIndix, TCompositeCurveSegment inSegment)
        {
            inItem.Segments[inIndix] = inSegment;
        }
        
        /// <summary>
        /// A null flag is stored as null and read back as null, not turned into false.
        /// </summary>
        protected override void SetSelfIntersect(CompositeCurveOnSurface<TCompositeCurveSegment> inItem, bool? inSelfIntersect)
        {
            inItem.SelfIntersect = inSelfIntersect;
        }
        
        protected override string GetName(CompositeCurveOnSurface<TCompositeCurveSegment> inItem)
        {
            return inItem.Name;
        }
        
        protected override List<TCompositeCurveSegment> GetSegments(CompositeCurveOnSurface<TCompositeCurveSegment> inItem)
        {
            return inItem.Segments;
        }
        
        protected override bool? GetSelfIntersect(CompositeCurveOnSurface<TCompositeCurveSegment> inItem)
        {
            return inItem.SelfIntersect;
        }
    }
}
