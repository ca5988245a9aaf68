/*
 * Links the generic composite-curve-on-surface mapping base to the CompositeCurveOnSurface model
 * type by supplying its name, segment and self-intersection accessors. Values read in go through
 * the item's raw setters (SetUserNameRaw, SetSegmentsRaw, SetSegmentRaw). Values written out come
 * from the UserName and Segments properties. The base class decides when each accessor is called.
 */
using GalriVo.Geometry.Curves;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    /// <summary>
    /// Maps a composite curve on surface; segment access goes through the CompositeCurve base.
    /// </summary>
    internal class CompositeCurveOnSurfaceMapper : GalriVo.RW.Step.ItemMappers.CompositeCurveOnSurfaceBaseMapper<CompositeCurveOnSurface, CompositeCurveSegment>
    {
        protected override void SetName(CompositeCurveOnSurface inItem, System.String inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetSegments(CompositeCurveOnSurface inItem, System.Collections.Generic.List<CompositeCurveSegment> inSegments)
        {
            inItem.SetSegmentsRaw(inSegments);
        }

        /// <summary>
        /// Stores a single segment at position inIndix, unlike SetSegments above, which hands over
        /// the whole list; how a bad index is handled is left to SetSegmentRaw.
        /// </summary>
        protected override void SetSegment(CompositeCurveOnSurface inItem, int inIndix, CompositeCurveSegment inSegment)
        {
            inItem.SetSegmentRaw(inIndix,inSegment);
        }

        /// <summary>
        /// Self-intersection is not stored; the getter below writes it back as unset.
        /// </summary>
        protected override void SetSelfIntersect(CompositeCurveOnSurface inItem, System.Boolean? inSelfIntersect)
        {
        }

        protected override System.String GetName(CompositeCurveOnSurface inItem)
        {
            return inItem.UserName;
        }

        protected override System.Collections.Generic.List<CompositeCurveSegment> GetSegments(CompositeCurveOnSurface inItem)
        {
            return inItem.Segments;
        }

        protected override bool? GetSelfIntersect(CompositeCurveOnSurface inItem)
        {
            return default(bool?);
        }
    }
}
