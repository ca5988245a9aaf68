/*
 * Fixes the mass unit mapper to MassUnit items under NamedUnit main items.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
	internal class MassUnitMapper : MassUnitBaseMapper<MassUnit, NamedUnit>
	{
	}
}
