/*
 * Maps two boundary-curve keywords onto the single BoundaryCurve type and uses its boundary type
 * to tell them apart. Instanciate records whether an item is the outer variant, and GetSyntax
 * picks the keyword back from that same flag, so the two stay in step. The name and segments pass
 * through the item's raw setters and properties.
 */
using GalriVo.Geometry.Curves;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class BoundaryCurveMapper : GalriVo.RW.Step.ItemMappers.BoundaryCurveBaseMapper<GalriVo.Geometry.Curves.BoundaryCurve, CompositeCurveSegment>
    {

        /// <summary>
        /// Order matters: index 1 is the outer keyword, and both GetSyntax and Instanciate compare
        /// against it by position.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "BOUNDARY_CURVE", "OUTER_BOUNDARY_CURVE" };

        public override string[] GetSyntaxes() { return syntaxes; }

        /// <summary>
        /// Only BoundaryType Outer maps to OUTER_BOUNDARY_CURVE; Unknown or any other value gives
        /// BOUNDARY_CURVE.
        /// </summary>
        protected override System.String GetSyntax(GalriVo.Geometry.Curves.BoundaryCurve inItem) => inItem.BoundaryType == GalriVo.Geometry.Curves.BoundaryCurve.BoundaryCurveType.Outer ? syntaxes[1] : syntaxes[0];

        protected override GalriVo.Geometry.Curves.BoundaryCurve Instanciate(System.String inSyntax)
        {
            var retVal = base.Instanciate(inSyntax);
            // Any syntax other than OUTER_BOUNDARY_CURVE yields a boundary that is not outer.
            retVal.SetBoundaryTypeRaw(inSyntax == syntaxes[1] ? GalriVo.Geometry.Curves.BoundaryCurve.BoundaryCurveType.Outer : GalriVo.Geometry.Curves.BoundaryCurve.BoundaryCurveType.Unknown);

            return retVal;
        }

        protected override void SetName(GalriVo.Geometry.Curves.BoundaryCurve inItem, System.String inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetSegments(GalriVo.Geometry.Curves.BoundaryCurve inItem, System.Collections.Generic.List<CompositeCurveSegment> inSegments)
        {
            inItem.SetSegmentsRaw(inSegments);
        }

        /// <summary>
        /// Indexed form of SetSegments: it places one segment at position inIndix through
        /// SetSegmentRaw.
        /// </summary>
        protected override void SetSegment(GalriVo.Geometry.Curves.BoundaryCurve inItem, int inIndix, CompositeCurveSegment inSegment)
        {
            inItem.SetSegmentRaw(inIndix, inSegment);
        }

        protected override void SetSelfIntersect(GalriVo.Geometry.Curves.BoundaryCurve inItem, bool? inSelfIntersect)
        {
        }

        protected override System.String GetName(GalriVo.Geometry.Curves.BoundaryCurve inItem)
        {
            return inItem.UserName;
        }

        protected override System.Collections.Generic.List<CompositeCurveSegment> GetSegments(GalriVo.Geometry.Curves.BoundaryCurve inItem)
        {
            return inItem.Segments;
        }

        protected override bool? GetSelfIntersect(GalriVo.Geometry.Curves.BoundaryCurve inItem)
        {
            return default;
        }
    }
}
