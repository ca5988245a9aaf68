/*
 * Maps IFC directions onto UnitVectorRef. The three read components become a new UnitVector, and
 * writing reads the components back from that stored vector.
 */
using GalriVo.Geometry;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.ItemMappers;

namespace GalriVo.RW.Geometry.Ifc.Mappers
{
    internal class IfcDirectionMapper : IfcDirectionBaseMapper<UnitVectorRef>
    {
        protected override void SetValues(UnitVectorRef inItem, double inX, double inY, double inZ)
        {
            inItem.SetUnitVector(new Base.Geometry.UnitVector(inX, inY, inZ), false);
        }

        protected override double GetX(UnitVectorRef inItem)
        {
            // Reads through the UnitVector property, unlike the point mapper, which reads X from
            // the reference directly.
            return inItem.UnitVector.X;
        }

        protected override double GetY(UnitVectorRef inItem)
        {
            return inItem.UnitVector.Y;
        }

        protected override double GetZ(UnitVectorRef inItem)
        {
            return inItem.UnitVector.Z;
        }
    }
}
