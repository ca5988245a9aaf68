/*
 * Binds the tolerance-value base mapper to ToleranceValue<MeasureWithUnit>, whose lower and upper
 * bounds are both MeasureWithUnit. Each override only forwards to the matching property, so the
 * read and write order set by the base mapper is unchanged.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class ToleranceValueMapper : ToleranceValueBaseMapper<ToleranceValue<MeasureWithUnit>, MeasureWithUnit>
    {
        protected override void SetLowerBound(ToleranceValue<MeasureWithUnit> inItem, MeasureWithUnit inLowerBound)
        {
            inItem.LowerBound = inLowerBound;
        }

        protected override void SetUpperBound(ToleranceValue<MeasureWithUnit> inItem, MeasureWithUnit inUpperBound)
        {
            inItem.UpperBound = inUpperBound;
        }

        protected override MeasureWithUnit GetLowerBound(ToleranceValue<MeasureWithUnit> inItem)
        {
            return inItem.LowerBound;
        }

        protected override MeasureWithUnit GetUpperBound(ToleranceValue<MeasureWithUnit> inItem)
        {
            return inItem.UpperBound;
        }
    }
}
