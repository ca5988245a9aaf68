/*
 * Maps an offset surface onto OffsetSurface: a basis Surface, a distance and a self-intersect
 * flag. Each setter forwards one value to the item's raw setter, and each getter returns the
 * matching property.
 */
using GalriVo.Geometry.Surfaces;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class OffsetSurfaceMapper : GalriVo.RW.Step.ItemMappers.OffsetSurfaceBaseMapper<GalriVo.Geometry.Surfaces.OffsetSurface,Surface>
    {
        protected override void SetName(GalriVo.Geometry.Surfaces.OffsetSurface inItem, System.String inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetBasisSurface(GalriVo.Geometry.Surfaces.OffsetSurface inItem, Surface inBasisSurface)
        {
            inItem.SetBasisSurfaceRaw(inBasisSurface);
        }

        /// <summary>
        /// The distance is passed through with no check, so zero or negative values are stored as
        /// given.
        /// </summary>
        protected override void SetDistance(GalriVo.Geometry.Surfaces.OffsetSurface inItem, System.Double inDistance)
        {
            inItem.SetDistanceRaw(inDistance);
        }

        /// <summary>
        /// Here the self-intersect flag is a plain bool that is handed to SetSelfIntersectRaw, and
        /// GetSelfIntersect reads it from SelfIntersect.
        /// </summary>
        protected override void SetSelfIntersect(GalriVo.Geometry.Surfaces.OffsetSurface inItem, System.Boolean inSelfIntersect)
        {
            inItem.SetSelfIntersectRaw(inSelfIntersect);
        }

        protected override System.String GetName(GalriVo.Geometry.Surfaces.OffsetSurface inItem)
        {
            return inItem.UserName;
        }

        protected override Surface GetBasisSurface(GalriVo.Geometry.Surfaces.OffsetSurface inItem)
        {
            return inItem.BasisSurface;
        }

        protected override System.Double GetDistance(GalriVo.Geometry.Surfaces.OffsetSurface inItem)
        {
            return inItem.Distance;
        }

        protected override System.Boolean GetSelfIntersect(GalriVo.Geometry.Surfaces.OffsetSurface inItem)
        {
            return inItem.SelfIntersect;
        }
    }
}
