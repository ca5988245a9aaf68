/*
 * Maps an axis placement record onto an AssociativeAxisRef by overriding the accessor hooks of a
 * generic base mapper, specialised with the point and unit-vector reference types. The setters
 * write the name, location and axis through the item's raw setters. The location and axis getters
 * read them back from PoRef and VxRef.
 */
using GalriVo.Geometry;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class Axis1PlacementMapper : GalriVo.RW.Step.ItemMappers.Axis1PlacementBaseMapper<AssociativeAxisRef, PointRef, UnitVectorRef>
    {
        protected override void SetName(GalriVo.Geometry.AssociativeAxisRef inItem, System.String inName)
        {
            inItem.SetUserNameRaw(inName);
        }

        protected override void SetLocation(GalriVo.Geometry.AssociativeAxisRef inItem, GalriVo.Geometry.PointRef inLocation)
        {
            inItem.SetPoRefRaw(inLocation);
        }

        protected override void SetAxis(GalriVo.Geometry.AssociativeAxisRef inItem, GalriVo.Geometry.UnitVectorRef inAxis)
        {
            inItem.SetVxRefRaw(inAxis);
        }

        protected override System.String GetName(GalriVo.Geometry.AssociativeAxisRef inItem)
        {
            return string.Empty;
        }

        protected override GalriVo.Geometry.PointRef GetLocation(GalriVo.Geometry.AssociativeAxisRef inItem)
        {
            return inItem.PoRef;
        }

        protected override GalriVo.Geometry.UnitVectorRef GetAxis(GalriVo.Geometry.AssociativeAxisRef inItem)
        {
            return inItem.VxRef;
        }
    }
}
