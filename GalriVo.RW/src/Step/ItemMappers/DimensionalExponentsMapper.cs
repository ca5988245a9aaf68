/*
 * Binds the dimensional-exponents base mapper to the DimensionalExponents item by storing and
 * returning each of the seven exponents through the property of the same name, with no conversion
 * or checks. Because the base reads and writes by position, each setter must target the same
 * property as its matching getter; otherwise a round trip would move an exponent onto a different
 * quantity.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class DimensionalExponentsMapper : DimensionalExponentsBaseMapper<DimensionalExponents>
    {
        /// <summary>
        /// Called by the base Read with the first real value after the base fields.
        /// </summary>
        protected override void SetLengthExponent(DimensionalExponents inItem, double inLengthExponent)
        {
            inItem.LengthExponent = inLengthExponent;
        }

        protected override void SetMassExponent(DimensionalExponents inItem, double inMassExponent)
        {
            inItem.MassExponent = inMassExponent;
        }

        protected override void SetTimeExponent(DimensionalExponents inItem, double inTimeExponent)
        {
            inItem.TimeExponent = inTimeExponent;
        }

        protected override void SetElectricCurrentExponent(DimensionalExponents inItem, double inElectricCurrentExponent)
        {
            inItem.ElectricCurrentExponent = inElectricCurrentExponent;
        }

        protected override void SetThermodynamicTemperatureExponent(DimensionalExponents inItem, double inThermodynamicTemperatureExponent)
        {
            inItem.ThermodynamicTemperatureExponent = inThermodynamicTemperatureExponent;
        }

        protected override void SetAmountOfSubstanceExponent(DimensionalExponents inItem, double inAmountOfSubstanceExponent)
        {
            inItem.AmountOfSubstanceExponent = inAmountOfSubstanceExponent;
        }

        protected override void SetLuminousIntensityExponent(DimensionalExponents inItem, double inLuminousIntensityExponent)
        {
            inItem.LuminousIntensityExponent = inLuminousIntensityExponent;
        }

        /// <summary>
        /// Supplies the first real the base Write emits, so it must return what SetLengthExponent
        /// stored.
        /// </summary>
        protected override double GetLengthExponent(DimensionalExponents inItem)
        {
            return inItem.LengthExponent;
        }

        protected override double GetMassExponent(DimensionalExponents inItem)
        {
            return inItem.MassExponent;
        }

        protected override double GetTimeExponent(DimensionalExponents inItem)
        {
            return inItem.TimeExponent;
        }

        protected override double GetElectricCurrentExponent(DimensionalExponents inItem)
        {
            return inItem.ElectricCurrentExponent;
        }

        protected override double GetThermodynamicTemperatureExponent(DimensionalExponents inItem)
        {
            return inItem.ThermodynamicTemperatureExponent;
        }

        protected override double GetAmountOfSubstanceExponent(DimensionalExponents inItem)
        {
            return inItem.AmountOfSubstanceExponent;
        }

        /// <summary>
        /// Supplies the last of the seven values written, pairing with
        /// SetLuminousIntensityExponent, which the base calls last when reading.
        /// </summary>
        protected override double GetLuminousIntensityExponent(DimensionalExponents inItem)
        {
            return inItem.LuminousIntensityExponent;
        }
    }
}
