/*
 * Plane angle measure holding a double value that starts at zero.
 */
namespace GalriVo.RW.Ifc.Items
{
    public sealed class IfcPlaneAngleMeasure :
        IfcMeasureValue,
        IfcValue
    {
        public double Value { get; set; }

        public IfcPlaneAngleMeasure()
        {
            this.Value = 0;
        }
    }
}
