/*
 * Maps OUTER_BOUNDARY_CURVE entities onto BoundaryCurve, the same model type BoundaryCurveMapper
 * produces. The base class creates the instance and this class stamps the outer boundary type on
 * it. Name and segments pass through the curve's raw setters on reading and its UserName and
 * Segments properties on writing. Self-intersection has no storage on the curve.
 */
using GalriVo.Geometry.Curves;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    /// <summary>
    /// Handles only OUTER_BOUNDARY_CURVE, so every curve made here is marked as an outer boundary.
    /// </summary>
    internal class OuterBoundaryCurveMapper : GalriVo.RW.Step.ItemMappers.OuterBoundaryCurveBaseMapper<GalriVo.Geometry.Curves.BoundaryCurve, CompositeCurveSegment>
    {
        protected override GalriVo.Geometry.Curves.BoundaryCurve Instanciate(string inSyntax)
        {
            var retVal = base.Instanciate(inSyntax);
            // Unlike BoundaryCurveMapper's Instanciate, inSyntax is never compared here, so each
            // instance made by this mapper is marked Outer whatever string the base passes.
            retVal.SetBoundaryTypeRaw(GalriVo.Geometry.Curves.BoundaryCurve.BoundaryCurveType.Outer);

            return retVal;
        }

        protected override void SetName(GalriVo.Geometry.Curves.BoundaryCurve inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetSegments(GalriVo.Geometry.Curves.BoundaryCurve inItem, System.Collections.Generic.List<CompositeCurveSegment> inSegments)
        {
            inItem.SetSegmentsRaw(inSegments);
        }

        protected override void SetSegment(GalriVo.Geometry.Curves.BoundaryCurve inItem, int inIndix, CompositeCurveSegment inSegment)
        {
            inItem.SetSegmentRaw(inIndix, inSegment);
        }

        /// <summary>
        /// Self-intersection is not kept; it is ignored when read and written back as unset.
        /// </summary>
        protected override void SetSelfIntersect(GalriVo.Geometry.Curves.BoundaryCurve inItem, bool? inSelfIntersect)
        {
        }

        protected override string GetName(GalriVo.Geometry.Curves.BoundaryCurve inItem)
        {
            return inItem.UserName;
        }

        protected override System.Collections.Generic.List<CompositeCurveSegment> GetSegments(GalriVo.Geometry.Curves.BoundaryCurve inItem)
        {
            return inItem.Segments;
        }

        protected override bool? GetSelfIntersect(GalriVo.Geometry.Curves.BoundaryCurve inItem)
        {
            // For bool? this default is null, so every curve goes out with the flag unset,
            // matching the setter above that discards it.
            return default;
        }
    }
}
