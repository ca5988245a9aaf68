/*
 * Holds a plain double as a time measure and returns it unchanged from GetMeasureValue.
 */
namespace GalriVo.RW.Step.Items
{
    public class TimeMeasure : MeasureValue
    {
        public double Value { get; set; }

        public TimeMeasure() : base()
        {

        }

        public double GetMeasureValue()
        {
            return Value;
        }
    }
}
