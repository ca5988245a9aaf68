/*
 * Extension methods that turn an SI prefix into either its numeric scale factor or the matching
 * base multiple. Both run the same switch over sixteen named prefixes, EXA down to ATTO, each
 * matched with an == guard, and both fall back to a neutral result for anything else: 1 for the
 * factor, Unit for the multiple. The two switches list the same prefixes, so a prefix added to one
 * must be added to the other to keep them in step.
 */
using System;

namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// Static and holds no state, so both methods can be called as extensions on any IfcSIPrefix
    /// value.
    /// </summary>
    public static class IfcSIPrefixFactor
    {
        /// <summary>
        /// Returns the SI power of ten for the prefix; for example, 250 in a MILLI unit is 250 ×
        /// 1E-3 = 0.25 in the base unit, and 2 in a KILO unit is 2000. Guards are tested top to
        /// bottom and the first match wins; a prefix that matches none falls to the discard and
        /// yields 1, leaving values unscaled. Negative powers such as 1E-1 are the nearest doubles,
        /// not exact, so scaled results can carry small rounding error.
        /// </summary>
        public static double GetFactor(this IfcSIPrefix inIfcSIPrefix) =>
            inIfcSIPrefix switch
            {
                var x when x == IfcSIPrefix.EXA => 1E18,
                var x when x == IfcSIPrefix.PETA => 1E15,
                var x when x == IfcSIPrefix.TERA => 1E12,
                var x when x == IfcSIPrefix.GIGA => 1E9,
                var x when x == IfcSIPrefix.MEGA => 1E6,
                var x when x == IfcSIPrefix.KILO => 1E3,
                var x when x == IfcSIPrefix.HECTO => 1E2,
                var x when x == IfcSIPrefix.DECA => 1E1,
                var x when x == IfcSIPrefix.DECI => 1E-1,
                var x when x == IfcSIPrefix.CENTI => 1E-2,
                var x when x == IfcSIPrefix.MILLI => 1E-3,
                var x when x == IfcSIPrefix.MICRO => 1E-6,
                var x when x == IfcSIPrefix.NANO => 1E-9,
                var x when x == IfcSIPrefix.PICO => 1E-12,
                var x when x == IfcSIPrefix.FEMTO => 1E-15,
                var x when x == IfcSIPrefix.ATTO => 1E-18,
                _ => 1
            };

        /// <summary>
        /// Maps to the matching base multiple; any unlisted prefix becomes Unit, which keeps it
        /// consistent with GetFactor returning 1.
        /// </summary>
        public static GalriVo.Base.Parameters.Units.Multiple Convert(this IfcSIPrefix inIfcSIPrefix) =>
            inIfcSIPrefix switch
            {
                var x when x == IfcSIPrefix.EXA => GalriVo.Base.Parameters.Units.Multiple.Exa,
                var x when x == IfcSIPrefix.PETA => GalriVo.Base.Parameters.Units.Multiple.Peta,
                var x when x == IfcSIPrefix.TERA => GalriVo.Base.Parameters.Units.Multiple.Tera,
                var x when x == IfcSIPrefix.GIGA => GalriVo.Base.Parameters.Units.Multiple.Giga,
                var x when x == IfcSIPrefix.MEGA => GalriVo.Base.Parameters.Units.Multiple.Mega,
                var x when x == IfcSIPrefix.KILO => GalriVo.Base.Parameters.Units.Multiple.Kilo,
                var x when x == IfcSIPrefix.HECTO => GalriVo.Base.Parameters.Units.Multiple.Hecto,
                var x when x == IfcSIPrefix.DECA => GalriVo.Base.Parameters.Units.Multiple.Deca,
                var x when x == IfcSIPrefix.DECI => GalriVo.Base.Parameters.Units.Multiple.Deci,
                var x when x == IfcSIPrefix.CENTI => GalriVo.Base.Parameters.Units.Multiple.Centi,
                var x when x == IfcSIPrefix.MILLI => GalriVo.Base.Parameters.Units.Multiple.Milli,
                var x when x == IfcSIPrefix.MICRO => GalriVo.Base.Parameters.Units.Multiple.Micro,
                var x when x == IfcSIPrefix.NANO => GalriVo.Base.Parameters.Units.Multiple.Nano,
                var x when x == IfcSIPrefix.PICO => GalriVo.Base.Parameters.Units.Multiple.Pico,
                var x when x == IfcSIPrefix.FEMTO => GalriVo.Base.Parameters.Units.Multiple.Femto,
                var x when x == IfcSIPrefix.ATTO => GalriVo.Base.Parameters.Units.Multiple.Atto,
                _ => GalriVo.Base.Parameters.Units.Multiple.Unit
            };
    }
}
