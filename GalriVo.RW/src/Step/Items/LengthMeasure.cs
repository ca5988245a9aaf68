/*
 * Measure value holding one length as a double, returned as is by GetMeasureValue.
 */
using GalriVo.RW.Express.Syntaxes;

namespace GalriVo.RW.Step.Items
{
    public class LengthMeasure : MeasureValue
    {
        public double Value { get; set; }

        public LengthMeasure() : base() { }

        public double GetMeasureValue() { return Value; }
    }
}
