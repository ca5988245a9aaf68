/*
 * Binds the draughting predefined curve font mapper to DraughtingPreDefinedCurveFont, storing and
 * reading back only the Name attribute that the named-item base handles.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;
using System;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class DraughtingPreDefinedCurveFontMapper : DraughtingPreDefinedCurveFontBaseMapper<DraughtingPreDefinedCurveFont>
	{
		protected override void SetName(DraughtingPreDefinedCurveFont inItem, String inName)
		{
			inItem.Name = inName;
		}

		protected override String GetName(DraughtingPreDefinedCurveFont inItem)
		{
			return inItem.Name;
		}
	}
}
