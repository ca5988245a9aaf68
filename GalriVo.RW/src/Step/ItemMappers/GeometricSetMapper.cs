/*
 * Fixes the geometric set mapper to the GeometricSetSelect element type.
 */
using GalriVo.RW.Step.Items;
using GalriVo.RW.Express;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class GeometricSetMapper : GeometricSetMapper<GeometricSetSelect>
	{
	}
}
