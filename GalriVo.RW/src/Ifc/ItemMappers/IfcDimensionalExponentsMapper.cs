using System.Collections.Generic; // for IEnumerable<T>
using GalriVo.RW.Express; // for IExpressWriter
using GalriVo.RW.Express.Syntaxes; // for SyntaxList, SyntaxExtensions, Syntax, IBinder
using GalriVo.RW.Ifc.Items; // for IfcDimensionalExponents

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Mapper for the IfcDimensionalExponents entity.
    /// </summary>
    internal class IfcDimensionalExponentsMapper : IfcDimensionalExponentsBaseMapper<IfcDimensionalExponents>
    {
        /// <summary>
        /// Sets the value of the LengthExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLengthExponent">Value to set.</param>
        protected override void SetLengthExponent(IfcDimensionalExponents inItem, int inLengthExponent)
        {
            inItem.LengthExponent = inLengthExponent;
        }

        /// <summary>
        /// Sets the value of the MassExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inMassExponent">Value to set.</param>
        protected override void SetMassExponent(IfcDimensionalExponents inItem, int inMassExponent)
        {
            inItem.MassExponent = inMassExponent;
        }

        /// <summary>
        /// Sets the value of the TimeExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inTimeExponent">Value to set.</param>
        protected override void SetTimeExponent(IfcDimensionalExponents inItem, int inTimeExponent)
        {
            inItem.TimeExponent = inTimeExponent;
        }

        /// <summary>
        /// Sets the value of the ElectricCurrentExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inElectricCurrentExponent">Value to set.</param>
        protected override void SetElectricCurrentExponent(IfcDimensionalExponents inItem, int inElectricCurrentExponent)
        {
            inItem.ElectricCurrentExponent = inElectricCurrentExponent;
        }

        /// <summary>
        /// Sets the value of the ThermodynamicTemperatureExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inThermodynamicTemperatureExponent">Value to set.</param>
        protected override void SetThermodynamicTemperatureExponent(IfcDimensionalExponents inItem, int inThermodynamicTemperatureExponent)
        {
            inItem.ThermodynamicTemperatureExponent = inThermodynamicTemperatureExponent;
        }

        /// <summary>
        /// Sets the value of the AmountOfSubstanceExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inAmountOfSubstanceExponent">Value to set.</param>
        protected override void SetAmountOfSubstanceExponent(IfcDimensionalExponents inItem, int inAmountOfSubstanceExponent)
        {
            inItem.AmountOfSubstanceExponent = inAmountOfSubstanceExponent;
        }

        /// <summary>
        /// Sets the value of the LuminousIntensityExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLuminousIntensityExponent">Value to set.</param>
        protected override void SetLuminousIntensityExponent(IfcDimensionalExponents inItem, int inLuminousIntensityExponent)
        {
            inItem.LuminousIntensityExponent = inLuminousIntensityExponent;
        }

        /// <summary>
        /// Gets the value of the LengthExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int GetLengthExponent(IfcDimensionalExponents inItem)
        {
            return inItem.LengthExponent;
        }

        /// <summary>
        /// Gets the value of the MassExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int GetMassExponent(IfcDimensionalExponents inItem)
        {
            return inItem.MassExponent;
        }

        /// <summary>
        /// Gets the value of the TimeExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int GetTimeExponent(IfcDimensionalExponents inItem)
        {
            return inItem.TimeExponent;
        }

        /// <summary>
        /// Gets the value of the ElectricCurrentExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int GetElectricCurrentExponent(IfcDimensionalExponents inItem)
        {
            return inItem.ElectricCurrentExponent;
        }

        /// <summary>
        /// Gets the value of the ThermodynamicTemperatureExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int GetThermodynamicTemperatureExponent(IfcDimensionalExponents inItem)
        {
            return inItem.ThermodynamicTemperatureExponent;
        }

        /// <summary>
        /// Gets the value of the AmountOfSubstanceExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int GetAmountOfSubstanceExponent(IfcDimensionalExponents inItem)
        {
            return inItem.AmountOfSubstanceExponent;
        }

        /// <summary>
        /// Gets the value of the LuminousIntensityExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override int GetLuminousIntensityExponent(IfcDimensionalExponents inItem)
        {
            return inItem.LuminousIntensityExponent;
        }
    }

    /// <summary>
    /// Base class for entity mappers.
    /// </summary>
    /// <typeparam name="TItem">Type of the item this mapper is for.</typeparam>
    public abstract class IfcDimensionalExponentsBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
    {
        /// <summary>
        /// Sets the value of the LengthExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLengthExponent">Value to set.</param>
        protected abstract void SetLengthExponent(TItem inItem, int inLengthExponent);

        /// <summary>
        /// Sets the value of the MassExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inMassExponent">Value to set.</param>
        protected abstract void SetMassExponent(TItem inItem, int inMassExponent);

        /// <summary>
        /// Sets the value of the TimeExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inTimeExponent">Value to set.</param>
        protected abstract void SetTimeExponent(TItem inItem, int inTimeExponent);

        /// <summary>
        /// Sets the value of the ElectricCurrentExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inElectricCurrentExponent">Value to set.</param>
        protected abstract void SetElectricCurrentExponent(TItem inItem, int inElectricCurrentExponent);

        /// <summary>
        /// Sets the value of the ThermodynamicTemperatureExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inThermodynamicTemperatureExponent">Value to set.</param>
        protected abstract void SetThermodynamicTemperatureExponent(TItem inItem, int inThermodynamicTemperatureExponent);

        /// <summary>
        /// Sets the value of the AmountOfSubstanceExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inAmountOfSubstanceExponent">Value to set.</param>
        protected abstract void SetAmountOfSubstanceExponent(TItem inItem, int inAmountOfSubstanceExponent);

        /// <summary>
        /// Sets the value of the LuminousIntensityExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inLuminousIntensityExponent">Value to set.</param>
        protected abstract void SetLuminousIntensityExponent(TItem inItem, int inLuminousIntensityExponent);

        /// <summary>
        /// Gets the value of the LengthExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int GetLengthExponent(TItem inItem);

        /// <summary>
        /// Gets the value of the MassExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int GetMassExponent(TItem inItem);

        /// <summary>
        /// Gets the value of the TimeExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int GetTimeExponent(TItem inItem);

        /// <summary>
        /// Gets the value of the ElectricCurrentExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int GetElectricCurrentExponent(TItem inItem);

        /// <summary>
        /// Gets the value of the ThermodynamicTemperatureExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int GetThermodynamicTemperatureExponent(TItem inItem);

        /// <summary>
        /// Gets the value of the AmountOfSubstanceExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int GetAmountOfSubstanceExponent(TItem inItem);

        /// <summary>
        /// Gets the value of the LuminousIntensityExponent attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract int GetLuminousIntensityExponent(TItem inItem);

        /// <summary>
        /// The single entry is both the keyword this mapper answers to and the one it writes;
        /// GetSyntax returns index 0.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "IFCDIMENSIONALEXPONENTS" };

        /// <summary>
        /// Gets the syntaxes of the items this mapper can read or write.
        /// </summary>
        /// <returns>Syntaxes of the items this mapper can read or write.</returns>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Gets the syntax of the specified item.
        /// </summary>
        /// <param name="inItem">Target item.</param>
        /// <returns>Syntax of the specified item.</returns>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Reads the values from the syntax list into the specified item.
        /// </summary>
        /// <param name="inSyntax">Syntax of the item to read.</param>
        /// <param name="inBinder">Binder to use for binding references.</param>
        /// <param name="inSyntaxList">Syntax list to read the values from.</param>
        /// <param name="inItem">Item to be read.</param>
        /// <param name="ioPos">Position in the syntax list where this item starts.</param>
        /// <param name="inOnlySyntaxData">Flag indicating whether only syntax data should be read.</param>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            // The base attributes occupy the first slots, so they are read before the seven
            // exponents.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The seven exponents are read in fixed order: length, mass, time, electric current,
            // thermodynamic temperature, amount of substance, luminous intensity. Each takes one
            // slot and is required, so seven values must follow the base attributes; for example a
            // base with no attributes puts the length exponent at slot 0 and luminous intensity at
            // slot 6, leaving ioPos at 7.
            SetLengthExponent(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
            SetMassExponent(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
            SetTimeExponent(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
            SetElectricCurrentExponent(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
            SetThermodynamicTemperatureExponent(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
            SetAmountOfSubstanceExponent(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            ioPos++;
            SetLuminousIntensityExponent(inItem, inSyntaxList.Values[ioPos].GetIntegerValue());
            // After this increment ioPos points one past the last exponent, which a subclass
            // relies on to read its own attributes.
            ioPos++;
        }

        /// <summary>
        /// Creates syntaxes for the specified item.
        /// </summary>
        /// <param name="writer">Instance writing out the data.</param>
        /// <param name="inItem">Target item.</param>
        /// <returns>Syntaxes of the specified item.</returns>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            // No references are reported for this entity, since every attribute is an integer
            // value.
            foreach (var nameSyntax in base.Write(writer, inItem))
                yield return nameSyntax;
            // The order here must match Read exactly; each exponent is written with the required
            // integer form, so every one is always emitted even when zero.
            yield return writer.GetIntegerSyntax(GetLengthExponent(inItem));
            yield return writer.GetIntegerSyntax(GetMassExponent(inItem));
            yield return writer.GetIntegerSyntax(GetTimeExponent(inItem));
            yield return writer.GetIntegerSyntax(GetElectricCurrentExponent(inItem));
            yield return writer.GetIntegerSyntax(GetThermodynamicTemperatureExponent(inItem));
            yield return writer.GetIntegerSyntax(GetAmountOfSubstanceExponent(inItem));
            yield return writer.GetIntegerSyntax(GetLuminousIntensityExponent(inItem));
        }
    }
}
