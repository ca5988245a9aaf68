/*
 * Fixes the curve style mapper to the concrete font, size and colour types.
 */
using GalriVo.RW.Step.Items;
namespace GalriVo.RW.Step.ItemMappers
{
	class CurveStyleMapper : CurveStyleMapper<CurveFontOrScaledCurveFontSelect, SizeSelect, Colour>
	{
	}
}
