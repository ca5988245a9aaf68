/*
 * Plane angle; GetMeasureValue returns the stored double unchanged.
 */
namespace GalriVo.RW.Step.Items
{
    public class PlaneAngleMeasure : MeasureValue
    {
        public double Value { get; set; }
        public double GetMeasureValue() => Value;
    }
}
