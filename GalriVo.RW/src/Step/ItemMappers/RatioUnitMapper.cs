/*
 * Closes the ratio-unit mapping over RatioUnit items, with NamedUnit as the main item.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class RatioUnitMapper : RatioUnitBaseMapper<RatioUnit, NamedUnit>
    {
    }
}
