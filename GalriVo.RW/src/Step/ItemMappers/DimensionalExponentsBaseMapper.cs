/*
 * Reads and writes the seven real exponents of a dimensional-exponents item, one for each base
 * quantity, in the order length, mass, time, electric current, thermodynamic temperature, amount
 * of substance and luminous intensity. None of the values is a reference, so Read takes each one
 * as a plain real from consecutive positions without using the binder. Write emits them through
 * the getters in the same order. Subclasses only map the fourteen abstract accessors onto their
 * item's fields.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Step.ItemMappers
{
    public abstract class DimensionalExponentsBaseMapper<TItem> : ItemMapper<TItem>
        where TItem : class, new()
    {
        static readonly string[] syntaxes = new string[] { "DIMENSIONAL_EXPONENTS" };

        protected abstract void SetLengthExponent(TItem inItem, double inLengthExponent);
        protected abstract void SetMassExponent(TItem inItem, double inMassExponent);
        protected abstract void SetTimeExponent(TItem inItem, double inTimeExponent);
        protected abstract void SetElectricCurrentExponent(TItem inItem, double inElectricCurrentExponent);
        protected abstract void SetThermodynamicTemperatureExponent(TItem inItem, double inThermodynamicTemperatureExponent);
        protected abstract void SetAmountOfSubstanceExponent(TItem inItem, double inAmountOfSubstanceExponent);
        protected abstract void SetLuminousIntensityExponent(TItem inItem, double inLuminousIntensityExponent);
        protected abstract double GetLengthExponent(TItem inItem);
        protected abstract double GetMassExponent(TItem inItem);
        protected abstract double GetTimeExponent(TItem inItem);
        protected abstract double GetElectricCurrentExponent(TItem inItem);
        protected abstract double GetThermodynamicTemperatureExponent(TItem inItem);
        protected abstract double GetAmountOfSubstanceExponent(TItem inItem);
        protected abstract double GetLuminousIntensityExponent(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Consumes seven positions after the base fields. For an acceleration-like unit the values
        /// 1, 0, -2, 0, 0, 0, 0 set length to 1, time to -2 and the rest to 0, and ioPos ends seven
        /// past its starting point.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // Each exponent is stored on the item as soon as it is read, so if reading stops
            // partway, the earlier exponents are already set.
            SetLengthExponent(
                inItem
                , inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;

            SetMassExponent(
                inItem
                , inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;

            SetTimeExponent(
                inItem
                , inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;

            SetElectricCurrentExponent(
                inItem
                , inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;

            SetThermodynamicTemperatureExponent(
                inItem
                , inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;

            SetAmountOfSubstanceExponent(
                inItem
                , inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;

            SetLuminousIntensityExponent(
                inItem
                , inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;

        }

        /// <summary>
        /// Position alone links each real to its quantity, so this sequence must stay identical to
        /// the order used in Read.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetRealSyntax(GetLengthExponent(inItem));
            yield return writer.GetRealSyntax(GetMassExponent(inItem));
            yield return writer.GetRealSyntax(GetTimeExponent(inItem));
            yield return writer.GetRealSyntax(GetElectricCurrentExponent(inItem));
            yield return writer.GetRealSyntax(GetThermodynamicTemperatureExponent(inItem));
            yield return writer.GetRealSyntax(GetAmountOfSubstanceExponent(inItem));
            yield return writer.GetRealSyntax(GetLuminousIntensityExponent(inItem));
        }
    }
}
