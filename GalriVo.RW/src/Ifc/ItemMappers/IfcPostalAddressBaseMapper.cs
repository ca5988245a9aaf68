/*
 * Maps IFCPOSTALADDRESS entities on top of the address mapper, which handles purpose, description
 * and user-defined purpose. This level adds seven attributes in a fixed order: internal location,
 * address lines, postal box, town, region, postal code and country. Read consumes one slot per
 * attribute and passes each value to its abstract setter. Write emits the same seven values
 * through the matching getters, so a change to one order has to be made in the other.
 */
using System;
using System.Collections.Generic;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using GalriVo.Base.Extensions;
using System.Collections;

namespace GalriVo.RW.Ifc.ItemMappers
{
    public abstract class IfcPostalAddressBaseMapper<TItem, TIfcAddressTypeEnum>
        : IfcAddressBaseMapper<TItem, TIfcAddressTypeEnum>
        where TItem : class, new()
        where TIfcAddressTypeEnum : struct
    {
        private static readonly string[] syntaxes = new string[] { "IFCPOSTALADDRESS" };

        protected abstract void SetInternalLocation(TItem inItem, String inInternalLocation);
        protected abstract void SetAddressLines(TItem inItem, List<String> inAddressLines);
        protected abstract void SetPostalBox(TItem inItem, String inPostalBox);
        protected abstract void SetTown(TItem inItem, String inTown);
        protected abstract void SetRegion(TItem inItem, String inRegion);
        protected abstract void SetPostalCode(TItem inItem, String inPostalCode);
        protected abstract void SetCountry(TItem inItem, String inCountry);

        protected abstract String GetInternalLocation(TItem inItem);
        protected abstract List<String> GetAddressLines(TItem inItem);
        protected abstract String GetPostalBox(TItem inItem);
        protected abstract String GetTown(TItem inItem);
        protected abstract String GetRegion(TItem inItem);
        protected abstract String GetPostalCode(TItem inItem);
        protected abstract String GetCountry(TItem inItem);


        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Starts at the slot after the inherited address attributes and consumes seven slots. For
        /// example, if the base leaves ioPos at 3, slots 3 through 9 are read and ioPos ends at 10.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            SetInternalLocation(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            // Address lines are the only list-valued attribute here, so they use the optional list
            // reader instead of the string reader.
            SetAddressLines(inItem, inSyntaxList.Values[ioPos].GetOptionalStringList()); ioPos++;
            SetPostalBox(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            SetTown(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            SetRegion(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            SetPostalCode(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
            SetCountry(inItem, inSyntaxList.Values[ioPos].GetStringValue()); ioPos++;
        }

        /// <summary>
        /// All seven values are written with optional writers: strings through
        /// GetOptionalStringSyntax and the address lines through GetOptionalStringListSyntax, in
        /// the same order Read consumes them.
        /// </summary>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (Syntax syntax in base.Write(writer, inItem))
            {
                yield return syntax;
            }
            yield return writer.GetOptionalStringSyntax(GetInternalLocation(inItem));
            yield return writer.GetOptionalStringListSyntax(GetAddressLines(inItem));
            yield return writer.GetOptionalStringSyntax(GetPostalBox(inItem));
            yield return writer.GetOptionalStringSyntax(GetTown(inItem));
            yield return writer.GetOptionalStringSyntax(GetRegion(inItem));
            yield return writer.GetOptionalStringSyntax(GetPostalCode(inItem));
            yield return writer.GetOptionalStringSyntax(GetCountry(inItem));
        }
    }
}
