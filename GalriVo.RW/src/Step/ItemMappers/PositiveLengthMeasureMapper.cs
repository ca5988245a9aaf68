/*
 * Binds the positive length measure mapper to PositiveLengthMeasure, passing the value through its
 * Value property unchanged in both directions.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class PositiveLengthMeasureMapper : PositiveLengthMeasureBaseMapper<PositiveLengthMeasure>
	{
		protected override void SetValue(PositiveLengthMeasure inItem, double inValue)
		{
			inItem.Value = inValue;
		}

		protected override double GetValue(PositiveLengthMeasure inItem)
		{
			return inItem.Value;
		}
	}
}
