/*
 * Describes an SI unit by an optional prefix and a unit name, and derives its dimensional
 * exponents from the name alone. Each read of Dimensions runs the name through a switch and
 * returns a newly built exponent set. Values written to Dimensions go to the base class and do not
 * change later reads, so Name is the only way to change the reported dimensions. The prefix never
 * enters that derivation.
 */
namespace GalriVo.RW.Ifc.Items
{
    /// <summary>
    /// SI unit whose dimensions follow from its name, never from a stored value.
    /// </summary>
    public sealed class IfcSIUnit :
        IfcNamedUnit
    {
        /// <summary>
        /// The prefix scales magnitude only and plays no part in Dimensions: a unit with prefix
        /// KILO and name METRE reports LengthExponent 1, exactly as a plain METRE does.
        /// </summary>
        public IfcSIPrefix? Prefix { get; set; }
        /// <summary>
        /// Name is the sole input to the Dimensions switch, so assigning a new name changes what
        /// the next read of Dimensions returns. A name matched by none of the listed cases falls to
        /// the last arm and gets the all-default exponent set.
        /// </summary>
        public IfcSIUnitName Name { get; set; }

        /// <summary>
        /// The getter ignores the stored value and builds a new exponent set from Name on each
        /// call, so edits to the returned object are not kept.
        /// </summary>
        public override IfcDimensionalExponents Dimensions
        {
            // Several names yield identical exponents, so the result alone cannot tell them apart.
            // HERTZ and BECQUEREL both give TimeExponent -1, GRAY and SIEVERT both give length 2
            // and time -2, and KELVIN matches DEGREE_CELSIUS. RADIAN, STERADIAN and unlisted names
            // all give the default set. As a traced case, NEWTON gives length 1, mass 1 and time
            // -2, which is metre times kilogram per second squared.
            get =>
                this.Name switch
                {
                    var x when x == IfcSIUnitName.AMPERE => new IfcDimensionalExponents() { ElectricCurrentExponent = 1 },
                    var x when x == IfcSIUnitName.BECQUEREL => new IfcDimensionalExponents() { TimeExponent = -1 },
                    var x when x == IfcSIUnitName.CANDELA => new IfcDimensionalExponents() { LuminousIntensityExponent = 1 },
                    var x when x == IfcSIUnitName.COULOMB => new IfcDimensionalExponents() { TimeExponent = 1, ElectricCurrentExponent = 1 },
                    var x when x == IfcSIUnitName.CUBIC_METRE => new IfcDimensionalExponents() { LengthExponent = 3 },
                    var x when x == IfcSIUnitName.DEGREE_CELSIUS => new IfcDimensionalExponents() { ThermodynamicTemperatureExponent = 1 },
                    var x when x == IfcSIUnitName.FARAD => new IfcDimensionalExponents() { LengthExponent = -2, MassExponent = -1, TimeExponent = 4, ElectricCurrentExponent = 2 },
                    var x when x == IfcSIUnitName.GRAM => new IfcDimensionalExponents() { MassExponent = 1 },
                    var x when x == IfcSIUnitName.GRAY => new IfcDimensionalExponents() { LengthExponent = 2, TimeExponent = -2 },
                    var x when x == IfcSIUnitName.HENRY => new IfcDimensionalExponents() { LengthExponent = 2, MassExponent = 1, TimeExponent = -2, ElectricCurrentExponent = -2 },
                    var x when x == IfcSIUnitName.HERTZ => new IfcDimensionalExponents() { TimeExponent = -1 },
                    var x when x == IfcSIUnitName.JOULE => new IfcDimensionalExponents() { LengthExponent = 2, MassExponent = 1, TimeExponent = -2 },
                    var x when x == IfcSIUnitName.KELVIN => new IfcDimensionalExponents() { ThermodynamicTemperatureExponent = 1 },
                    var x when x == IfcSIUnitName.LUMEN => new IfcDimensionalExponents() { LuminousIntensityExponent = 1 },
                    var x when x == IfcSIUnitName.LUX => new IfcDimensionalExponents() { LengthExponent = -2, LuminousIntensityExponent = 1 },
                    var x when x == IfcSIUnitName.METRE => new IfcDimensionalExponents() { LengthExponent = 1 },
                    var x when x == IfcSIUnitName.MOLE => new IfcDimensionalExponents() { AmountOfSubstanceExponent = 1 },
                    var x when x == IfcSIUnitName.NEWTON => new IfcDimensionalExponents() { LengthExponent = 1, MassExponent = 1, TimeExponent = -2 },
                    var x when x == IfcSIUnitName.OHM => new IfcDimensionalExponents() { LengthExponent = 2, MassExponent = 1, TimeExponent = -3, ElectricCurrentExponent = -2 },
                    var x when x == IfcSIUnitName.PASCAL => new IfcDimensionalExponents() { LengthExponent = -1, MassExponent = 1, TimeExponent = -2 },
                    var x when x == IfcSIUnitName.RADIAN => new IfcDimensionalExponents(),
                    var x when x == IfcSIUnitName.SECOND => new IfcDimensionalExponents() { TimeExponent = 1 },
                    var x when x == IfcSIUnitName.SIEMENS => new IfcDimensionalExponents() { LengthExponent = -2, MassExponent = -1, TimeExponent = 3, ElectricCurrentExponent = 2 },
                    var x when x == IfcSIUnitName.SIEVERT => new IfcDimensionalExponents() { LengthExponent = 2, TimeExponent = -2 },
                    var x when x == IfcSIUnitName.SQUARE_METRE => new IfcDimensionalExponents() { LengthExponent = 2 },
                    var x when x == IfcSIUnitName.STERADIAN => new IfcDimensionalExponents(),
                    var x when x == IfcSIUnitName.TESLA => new IfcDimensionalExponents() { MassExponent = 1, TimeExponent = -2, ElectricCurrentExponent = -1 },
                    var x when x == IfcSIUnitName.VOLT => new IfcDimensionalExponents() { LengthExponent = 2, MassExponent = 1, TimeExponent = -3, ElectricCurrentExponent = -1 },
                    var x when x == IfcSIUnitName.WATT => new IfcDimensionalExponents() { LengthExponent = 2, MassExponent = 1, TimeExponent = -3 },
                    var x when x == IfcSIUnitName.WEBER => new IfcDimensionalExponents() { LengthExponent = 2, MassExponent = 1, TimeExponent = -2, ElectricCurrentExponent = -1 },
                    _ => new IfcDimensionalExponents()
                };

            // The setter stores into the base, but the getter above never reads that stored value
            // back.
            set => base.Dimensions = value;
        }

        /// <summary>
        /// Name is not assigned here, so Dimensions reflects whatever value Name holds at the
        /// moment it is read; set Name before relying on Dimensions.
        /// </summary>
        public IfcSIUnit()
        {
            // A null prefix means the plain unit, with a factor of 1.
            this.Prefix = default(IfcSIPrefix?);
        }
    }
}
