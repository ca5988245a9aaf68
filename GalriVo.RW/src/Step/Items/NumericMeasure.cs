/*
 * Holds a plain double as a numeric measure and returns it unchanged from GetMeasureValue.
 */
namespace GalriVo.RW.Step.Items
{
    public class NumericMeasure : MeasureValue
    {
        public double Value { get; set; }

        public NumericMeasure() : base()
        {

        }

        public double GetMeasureValue()
        {
            return Value;
        }
    }
}
