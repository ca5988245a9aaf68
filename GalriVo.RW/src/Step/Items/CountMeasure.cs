/*
 * Unitless count; GetMeasureValue returns the stored double unchanged.
 */
namespace GalriVo.RW.Step.Items
{
    public class CountMeasure : MeasureValue
    {
        public double Value { get; set; }
        public double GetMeasureValue() => Value;
    }
}
