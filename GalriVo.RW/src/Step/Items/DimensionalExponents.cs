/*
 * Exponents of the seven base dimensions, stored as doubles so fractional values are possible. All
 * start at 0.0, which describes a dimensionless quantity; a velocity unit, for example, would set
 * length to 1 and time to -1.
 */
namespace GalriVo.RW.Step.Items
{
    public class DimensionalExponents :
        Item
    {
        public double LengthExponent { get; set; }
        public double MassExponent { get; set; }
        public double TimeExponent { get; set; }
        public double ElectricCurrentExponent { get; set; }
        public double ThermodynamicTemperatureExponent { get; set; }
        public double AmountOfSubstanceExponent { get; set; }
        public double LuminousIntensityExponent { get; set; }

        public DimensionalExponents() : base()
        {
            LengthExponent = 0.0;
            MassExponent = 0.0;
            TimeExponent = 0.0;
            ElectricCurrentExponent = 0.0;
            ThermodynamicTemperatureExponent = 0.0;
            AmountOfSubstanceExponent = 0.0;
            LuminousIntensityExponent = 0.0;
        }
    }
}
