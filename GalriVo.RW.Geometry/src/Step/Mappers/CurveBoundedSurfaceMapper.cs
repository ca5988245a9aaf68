/*
 * Maps a curve-bounded surface onto CurveBoundedSurface: a basis Surface trimmed by a list of
 * BoundaryCurve items, plus an implicit-outer flag. Each setter forwards one field to the item's
 * raw setter, and each getter returns the matching property, so reading and writing use the same
 * fields. After reading, a shared helper sets the colour, given the item, its entity id and the
 * binder.
 */
using GalriVo.Geometry.Curves;
using GalriVo.Geometry.Surfaces;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class CurveBoundedSurfaceMapper : GalriVo.RW.Step.ItemMappers.CurveBoundedSurfaceBaseMapper<GalriVo.Geometry.Surfaces.CurveBoundedSurface, Surface, BoundaryCurve>
    {
        protected override void SetName(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem, string inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetBasisSurface(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem, Surface inBasisSurface)
        {
            inItem.SetBasisSurfaceRaw(inBasisSurface);
        }

        protected override void SetBoundariesList(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem, System.Collections.Generic.List<BoundaryCurve> inBoundariesList)
        {
            inItem.SetBoundariesRaw(inBoundariesList);
        }

        /// <summary>
        /// Despite its plural name, this places a single BoundaryCurve at position inIndix through
        /// SetBoundaryRaw, while SetBoundariesList replaces the whole list.
        /// </summary>
        protected override void SetBoundaries(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem, int inIndix, BoundaryCurve inBoundaries)
        {
            inItem.SetBoundaryRaw(inIndix, inBoundaries);
        }

        protected override void SetImplicitOuter(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem, bool inImplicitOuter)
        {
            inItem.SetImplicitOuterRaw(inImplicitOuter);
        }

        protected override void AfterReadingFileTyped(int inId, GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem, GalriVo.RW.Express.Syntaxes.IBinder inBinder, GalriVo.RW.Express.ExpressFile inFile)
        {
            base.AfterReadingFileTyped(inId, inItem, inBinder, inFile);
            // Runs after the base post-read step and passes the entity id inId, so the helper can
            // relate this surface to styling data reachable through the binder.
            GalriVo.RW.Geometry.Step.Extensions.Utilities.SetColorFromStyledItem(inItem, inId, inBinder);
        }

        protected override System.String GetName(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem)
        {
            return inItem.UserName;
        }

        protected override Surface GetBasisSurface(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem)
        {
            return inItem.BasisSurface;
        }

        protected override System.Collections.Generic.List<BoundaryCurve> GetBoundaries(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem)
        {
            return inItem.Boundaries;
        }

        protected override System.Boolean GetImplicitOuter(GalriVo.Geometry.Surfaces.CurveBoundedSurface inItem)
        {
            return inItem.ImplicitOuter;
        }
    }
}
