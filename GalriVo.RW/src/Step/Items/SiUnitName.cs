/*
 * Twenty-eight unit names numbered consecutively 0 to 27, from Metre to Sievert; an unset field
 * holds Metre, and the mass unit is named Gram at 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum SiUnitName
    {
        Metre = 0,
        Gram = 1,
        Second = 2,
        Ampere = 3,
        Kelvin = 4,
        Mole = 5,
        Candela = 6,
        Radian = 7,
        Steradian = 8,
        Hertz = 9,
        Newton = 10,
        Pascal = 11,
        Joule = 12,
        Watt = 13,
        Coulomb = 14,
        Volt = 15,
        Farad = 16,
        Ohm = 17,
        Siemens = 18,
        Weber = 19,
        Tesla = 20,
        Henry = 21,
        Degree_Celsius = 22,
        Lumen = 23,
        Lux = 24,
        Becquerel = 25,
        Gray = 26,
        Sievert = 27
    }
}
