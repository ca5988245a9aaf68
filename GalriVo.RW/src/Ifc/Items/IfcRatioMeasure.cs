/*
 * Ratio measure holding a double value that starts at zero.
 */
namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcRatioMeasure :
        IfcMeasureValue,
        IfcValue
    {
        public double Value { get; set; }

        public IfcRatioMeasure()
        {
            this.Value = 0;
        }
    }
}
