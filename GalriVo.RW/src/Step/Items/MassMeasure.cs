/*
 * Holds a plain double as a mass measure and returns it unchanged from GetMeasureValue.
 */
namespace GalriVo.RW.Step.Items
{
    public class MassMeasure : MeasureValue
    {
        public double Value { get; set; }

        public MassMeasure() : base()
        {

        }

        public double GetMeasureValue()
        {
            return Value;
        }
    }
}
