/*
 * Closes the thermodynamic-temperature mapper over ThermodynamicTemperatureUnit items, with
 * NamedUnit as the main item.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class ThermodynamicTemperatureUnitMapper : ThermodynamicTemperatureUnitBaseMapper<ThermodynamicTemperatureUnit, NamedUnit>
    {
    }
}
