/*
 * Gives the positive-ratio measure mapping its storage by reading and writing the double Value
 * property of PositiveRatioMeasure, with no range check here.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class PositiveRatioMeasureMapper : PositiveRatioMeasureBaseMapper<PositiveRatioMeasure>
    {
        protected override void SetValue(PositiveRatioMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(PositiveRatioMeasure inItem)
        {
            return inItem.Value;
        }
    }
}
