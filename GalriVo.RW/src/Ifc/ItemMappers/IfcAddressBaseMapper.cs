using System.Collections.Generic; // for IEnumerable<T>
using GalriVo.RW.Express; // for IExpressWriter
using GalriVo.RW.Express.Syntaxes; // for SyntaxList, SyntaxExtensions, Syntax, IBinder

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Base class for entity mappers.
    /// </summary>
    /// <typeparam name="TItem">Type of the item this mapper is for.</typeparam>
    /// <typeparam name="TIfcAddressTypeEnum">Type of the IfcAddressTypeEnum parameter of the IFC Properties.</typeparam>
    public abstract class IfcAddressBaseMapper<TItem, TIfcAddressTypeEnum> : ItemMapper<TItem> where TItem : class, new() where TIfcAddressTypeEnum : struct
    {
        /// <summary>
        /// Sets the value of the Purpose attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inPurpose">Value to set.</param>
        protected abstract void SetPurpose(TItem inItem, TIfcAddressTypeEnum? inPurpose);

        /// <summary>
        /// Sets the value of the Description attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inDescription">Value to set.</param>
        protected abstract void SetDescription(TItem inItem, string inDescription);

        /// <summary>
        /// Sets the value of the UserDefinedPurpose attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inUserDefinedPurpose">Value to set.</param>
        protected abstract void SetUserDefinedPurpose(TItem inItem, string inUserDefinedPurpose);

        /// <summary>
        /// Gets the value of the Purpose attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcAddressTypeEnum? GetPurpose(TItem inItem);

        /// <summary>
        /// Gets the value of the Description attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract string GetDescription(TItem inItem);

        /// <summary>
        /// Gets the value of the UserDefinedPurpose attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract string GetUserDefinedPurpose(TItem inItem);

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
            // Base attributes come first, then Purpose, Description and UserDefinedPurpose in that
            // order; a subclass reads its own attributes from the ioPos left here.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // Purpose is an optional enumeration, so an absent value becomes null.
            SetPurpose(inItem, inSyntaxList.Values[ioPos].GetOptionalEnumerationValue<TIfcAddressTypeEnum>());
            ioPos++;
            // Description and UserDefinedPurpose are read with the plain string getter but written
            // with the optional string form, so the reader must accept an absent value for a round
            // trip.
            SetDescription(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
            SetUserDefinedPurpose(inItem, inSyntaxList.Values[ioPos].GetStringValue());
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
            foreach (var nameSyntax in base.Write(writer, inItem))
                yield return nameSyntax;
            // Write order must match Read: Purpose, Description, UserDefinedPurpose; all three may
            // be written as absent.
            yield return writer.GetOptionalEnumerationValueSyntax(GetPurpose(inItem));
            yield return writer.GetOptionalStringSyntax(GetDescription(inItem));
            yield return writer.GetOptionalStringSyntax(GetUserDefinedPurpose(inItem));
        }
    }
}
