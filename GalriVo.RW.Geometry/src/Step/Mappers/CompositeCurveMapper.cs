/*
 * Maps a composite curve's name and segments to and from a CompositeCurve for the shared
 * composite-curve base mapper, writing through the curve's raw setters and reading back through
 * its UserName and Segments properties.
 */
using System.Collections.Generic;
using GalriVo.Geometry.Curves;
using GalriVo.RW.Step.ItemMappers;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class CompositeCurveMapper : CompositeCurveBaseMapper<CompositeCurve, CompositeCurveSegment>
    {
        protected override void SetName(CompositeCurve inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetSegments(CompositeCurve inItem, List<CompositeCurveSegment> inSegments)
        {
            inItem.SetSegmentsRaw(inSegments);
        }

        /// <summary>
        /// Sets one segment at the given index, unlike SetSegments, which hands over the whole list
        /// at once.
        /// </summary>
        protected override void SetSegment(CompositeCurve inItem, int inIndix, CompositeCurveSegment inSegment)
        {
            inItem.SetSegmentRaw(inIndix, inSegment);
        }

        /// <summary>
        /// The self-intersect value is dropped here, and the matching getter returns null whatever
        /// was read.
        /// </summary>
        protected override void SetSelfIntersect(CompositeCurve inItem, bool? inSelfIntersect)
        {
        }

        protected override string GetName(CompositeCurve inItem)
        {
            return inItem.UserName;
        }

        protected override List<CompositeCurveSegment> GetSegments(CompositeCurve inItem)
        {
            return inItem.Segments;
        }

        protected override bool? GetSelfIntersect(CompositeCurve inItem)
        {
            return null;
        }
    }
}
