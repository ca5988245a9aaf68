/*
 * Unit with dimensional exponents and a unit type; a new unit defaults to the length unit type.
 */
namespace GalriVo.RW.Ifc.Items
{
    public class IfcNamedUnit :
        IfcUnit
    {
        public virtual IfcDimensionalExponents Dimensions { get; set; }
        public IfcUnitEnum UnitType { get; set; }

        public IfcNamedUnit()
        {
            this.UnitType = IfcUnitEnum.LENGTHUNIT;
        }
    }
}
