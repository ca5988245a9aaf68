/*
 * Holds a plain double as an area measure and returns it unchanged from GetMeasureValue.
 */
namespace GalriVo.RW.Step.Items
{
    public class AreaMeasure : MeasureValue
    {
        public double Value { get; set; }

        public AreaMeasure() : base()
        {

        }

        public double GetMeasureValue()
        {
            return Value;
        }
    }
}
