/*
 * Binds the non-negative length measure mapper to NonNegativeLengthMeasure, passing the single
 * value through its Value property unchanged in both directions.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
	class NonNegativeLengthMeasureMapper : NonNegativeLengthMeasureBaseMapper<NonNegativeLengthMeasure>
	{
		protected override void SetValue(NonNegativeLengthMeasure inItem, double inValue)
		{
			inItem.Value = inValue;
		}

		protected override double GetValue(NonNegativeLengthMeasure inItem)
		{
			return inItem.Value;
		}
	}
}
