/*
 * Sixteen prefixes run from Exa = 0 down to Atto = 15, so a larger value means a smaller prefix.
 */
namespace GalriVo.RW.Step.Items
{
    public enum SiPrefix
    {
        Exa = 0,
        Peta = 1,
        Tera = 2,
        Giga = 3,
        Mega = 4,
        Kilo = 5,
        Hecto = 6,
        Deca = 7,
        Deci = 8,
        Centi = 9,
        Milli = 10,
        Micro = 11,
        Nano = 12,
        Pico = 13,
        Femto = 14,
        Atto = 15
    }
}
