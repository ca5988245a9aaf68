/*
 * Maps IFC cartesian points to and from BasicPointRef. Reading builds one point from the three
 * coordinates, and writing reads X, Y and Z straight back from the reference.
 */
using GalriVo.Geometry;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcCartesianPointMapper : IfcCartesianPointBaseMapper<BasicPointRef>
    {
        protected override void SetValues(BasicPointRef inItem, double inX, double inY, double inZ)
        {
            // All three coordinates arrive together, so the point is replaced in a single call
            // rather than one axis at a time.
            inItem.SetPoint(new Base.Geometry.Point(inX, inY, inZ), false);
        }

        protected override double GetX(BasicPointRef inItem)
        {
            return inItem.X;
        }

        protected override double GetY(BasicPointRef inItem)
        {
            return inItem.Y;
        }

        protected override double GetZ(BasicPointRef inItem)
        {
            return inItem.Z;
        }
    }
}
