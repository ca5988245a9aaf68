/*
 * Extension methods on SiPrefix. GetFactor gives the power-of-ten multiplier for a prefix, and
 * Convert maps the prefix to the matching Base.Parameters.Units.Multiple value. Both switches list
 * the same sixteen prefixes from Exa down to Atto and send anything else to a neutral result, so
 * the two methods agree on every input.
 */
namespace GalriVo.RW.Step.Items
{
    public static class SiPrefixFactor
    {
        /// <summary>
        /// Multiply a stored value by this to reach the unprefixed unit. For example, Kilo gives
        /// 1e3, so 2.5 becomes 2500, and Milli gives 1e-3, so 2.5 becomes 0.0025.
        /// </summary>
        public static double GetFactor(this SiPrefix inSiPrefix)
        {
            switch (inSiPrefix)
            {
                case SiPrefix.Exa: return 1e18;
                case SiPrefix.Peta: return 1e15;
                case SiPrefix.Tera: return 1e12;
                case SiPrefix.Giga: return 1e9;
                case SiPrefix.Mega: return 1e6;
                case SiPrefix.Kilo: return 1e3;
                case SiPrefix.Hecto: return 1e2;
                case SiPrefix.Deca: return 1e1;
                case SiPrefix.Deci: return 1e-1;
                case SiPrefix.Centi: return 1e-2;
                case SiPrefix.Milli: return 1e-3;
                case SiPrefix.Micro: return 1e-6;
                case SiPrefix.Nano: return 1e-9;
                case SiPrefix.Pico: return 1e-12;
                case SiPrefix.Femto: return 1e-15;
                case SiPrefix.Atto: return 1e-18;
                // Any prefix outside the listed sixteen gives 1 and leaves the value unscaled.
                default: return 1;
            }
        }

        /// <summary>
        /// Maps each listed prefix to the Multiple of the same name, so callers can move between
        /// the two enumerations.
        /// </summary>
        public static Base.Parameters.Units.Multiple Convert(this SiPrefix inSiPrefix)
        {
            switch (inSiPrefix)
            {
                case SiPrefix.Exa: return Base.Parameters.Units.Multiple.Exa;
                case SiPrefix.Peta: return Base.Parameters.Units.Multiple.Peta;
                case SiPrefix.Tera: return Base.Parameters.Units.Multiple.Tera;
                case SiPrefix.Giga: return Base.Parameters.Units.Multiple.Giga;
                case SiPrefix.Mega: return Base.Parameters.Units.Multiple.Mega;
                case SiPrefix.Kilo: return Base.Parameters.Units.Multiple.Kilo;
                case SiPrefix.Hecto: return Base.Parameters.Units.Multiple.Hecto;
                case SiPrefix.Deca: return Base.Parameters.Units.Multiple.Deca;
                case SiPrefix.Deci: return Base.Parameters.Units.Multiple.Deci;
                case SiPrefix.Centi: return Base.Parameters.Units.Multiple.Centi;
                case SiPrefix.Milli: return Base.Parameters.Units.Multiple.Milli;
                case SiPrefix.Micro: return Base.Parameters.Units.Multiple.Micro;
                case SiPrefix.Nano: return Base.Parameters.Units.Multiple.Nano;
                case SiPrefix.Pico: return Base.Parameters.Units.Multiple.Pico;
                case SiPrefix.Femto: return Base.Parameters.Units.Multiple.Femto;
                case SiPrefix.Atto: return Base.Parameters.Units.Multiple.Atto;
                // The fallback is Multiple.Unit, which matches the factor of 1 that GetFactor
                // returns for the same inputs.
                default: return Base.Parameters.Units.Multiple.Unit;
            }
        }
    }
}
