/*
 * Binds the parameter value mapper to ParameterValue, moving the real number through its Value
 * property in both directions.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class ParameterValueMapper : ParameterValueBaseMapper<ParameterValue>
	{
		protected override void SetValue(ParameterValue inItem, double inValue)
		{
			inItem.Value = inValue;
		}

		protected override double GetValue(ParameterValue inItem)
		{
			return inItem.Value;
		}
	}
}
