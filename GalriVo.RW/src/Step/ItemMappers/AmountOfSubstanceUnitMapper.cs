/*
 * Closes the amount-of-substance mapper over AmountOfSubstanceUnit items, with NamedUnit as the
 * main item.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class AmountOfSubstanceUnitMapper : AmountOfSubstanceUnitBaseMapper<AmountOfSubstanceUnit, NamedUnit>
    {
    }
}
