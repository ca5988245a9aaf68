/*
 * Binds the positive ratio measure mapper to PositiveRatioMeasure, storing the real read by the
 * base in Value and returning it for writing.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
    class PositiveRatioMeasureMapper : PositiveRatioMeasureBaseMapper<PositiveRatioMeasure>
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
