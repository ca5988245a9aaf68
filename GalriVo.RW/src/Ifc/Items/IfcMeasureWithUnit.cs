/*
 * Pairs a value with a unit; both start null, so a new instance carries neither.
 */
namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcMeasureWithUnit
    {
        public IfcValue ValueComponent { get; set; }
        public IfcUnit UnitComponent { get; set; }

        public IfcMeasureWithUnit()
        {
            this.ValueComponent = null;
            this.UnitComponent = null;
        }
    }
}
