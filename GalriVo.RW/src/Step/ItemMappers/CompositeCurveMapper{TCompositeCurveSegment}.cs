/*
 * Supplies the storage hooks of the composite-curve mapping by reading and writing the Name,
 * Segments and SelfIntersect properties of CompositeCurve directly. Parsing order and syntax are
 * left to the base.
 */
using System.Collections.Generic;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    public class CompositeCurveMapper<TCompositeCurveSegment>
                  : CompositeCurveBaseMapper<CompositeCurve<TCompositeCurveSegment>, TCompositeCurveSegment>
                  where TCompositeCurveSegment : class
    {
        protected override void SetName(CompositeCurve<TCompositeCurveSegment> inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetSegments(CompositeCurve<TCompositeCurveSegment> inItem, List<TCompositeCurveSegment> inSegments)
        {
            inItem.Segments = inSegments;
        }

        protected override void SetSegment(CompositeCurve<TCompositeCurveSegment> inItem, int inIndix, TCompositeCurveSegment inSegment)
        {
            // Assigns into the list set earlier by SetSegments. An index outside that list throws,
            // so Segments must not be replaced by a shorter list between the two calls.
            inItem.Segments[inIndix] = inSegment;
        }

        protected override void SetSelfIntersect(CompositeCurve<TCompositeCurveSegment> inItem, bool? inSelfIntersect)
        {
            inItem.SelfIntersect = inSelfIntersect;
        }

        protected override string GetName(CompositeCurve<TCompositeCurveSegment> inItem)
        {
            return inItem.Name;
        }

        protected override List<TCompositeCurveSegment> GetSegments(CompositeCurve<TCompositeCurveSegment> inItem)
        {
            // Returns the stored list itself, so reference enumeration and writing see any later
            // changes to it.
            return inItem.Segments;
        }

        protected override bool? GetSelfIntersect(CompositeCurve<TCompositeCurveSegment> inItem)
        {
            return inItem.SelfIntersect;
        }
    }
}
