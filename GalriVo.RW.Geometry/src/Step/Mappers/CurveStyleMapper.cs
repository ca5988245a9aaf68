/*
 * Binds the generic curve style mapper to the font, size and Color types.
 */
using GalriVo.Base.Geometry;
using GalriVo.RW.Step.ItemMappers;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Geometry.Step.Mappers
{
    internal class CurveStyleMapper : RW.Step.ItemMappers.CurveStyleMapper<CurveFontOrScaledCurveFontSelect, SizeSelect, Color>
    {
    }
}
