/*
 * Binds the ratio measure mapper to RatioMeasure, storing the real read by the base in Value and
 * returning it for writing.
 */
using GalriVo.RW.Step.Items;
using System;
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class RatioMeasureMapper : RatioMeasureBaseMapper<RatioMeasure>
	{
		protected override void SetValue(RatioMeasure inItem, Double inValue)
		{
			inItem.Value = inValue;
		}

		protected override Double GetValue(RatioMeasure inItem)
		{
			return inItem.Value;
		}
	}
}
