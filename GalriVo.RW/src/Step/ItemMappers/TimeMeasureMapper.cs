/*
 * Concrete TIME_MEASURE mapper that moves the double between TimeMeasure.Value and the base
 * mapper's read and write steps without changing it.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class TimeMeasureMapper : TimeMeasureBaseMapper<TimeMeasure>
    {
        protected override void SetValue(TimeMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(TimeMeasure inItem)
        {
            return inItem.Value;
        }
    }
}
