/*
 * Binds the predefined curve font mapper to PreDefinedCurveFont, whose only mapped attribute is
 * Name, stored and read back directly.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class PreDefinedCurveFontMapper : PreDefinedCurveFontBaseMapper<PreDefinedCurveFont>
	{
		protected override void SetName(PreDefinedCurveFont inItem, String inName)
		{
			inItem.Name = inName;
		}

		protected override String GetName(PreDefinedCurveFont inItem)
		{
			return inItem.Name;
		}
	}
}
