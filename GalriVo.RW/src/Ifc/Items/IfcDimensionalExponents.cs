namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// The integer exponents of the seven base quantities a unit is made of. Example: velocity has
    /// length 1 and time -1. All zeros means dimensionless.
    /// </summary>
    public sealed class IfcDimensionalExponents
    {
        public int LengthExponent { get; set; }
        public int MassExponent { get; set; }
        public int TimeExponent { get; set; }
        public int ElectricCurrentExponent { get; set; }
        public int ThermodynamicTemperatureExponent { get; set; }
        public int AmountOfSubstanceExponent { get; set; }
        public int LuminousIntensityExponent { get; set; }
    }
}
