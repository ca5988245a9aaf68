using System; // for Action<T>
using System.Collections.Generic; // for IEnumerable<T>
using GalriVo.RW.Express; // for IExpressWriter
using GalriVo.RW.Express.Syntaxes; // for SyntaxList, SyntaxExtensions, Syntax, IBinder
using GalriVo.RW.Ifc.Items; // for IfcNamedUnit

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Mapper for the IfcNamedUnit entity.
    /// </summary>
    internal class IfcNamedUnitMapper : IfcNamedUnitBaseMapper<IfcNamedUnit, IfcDimensionalExponents, IfcUnitEnum>
    {
        /// <summary>
        /// Sets the value of the Dimensions attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inDimensions">Value to set.</param>
        protected override void SetDimensions(IfcNamedUnit inItem, IfcDimensionalExponents inDimensions)
        {
            inItem.Dimensions = inDimensions;
        }

        /// <summary>
        /// Sets the value of the UnitType attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inUnitType">Value to set.</param>
        protected override void SetUnitType(IfcNamedUnit inItem, IfcUnitEnum inUnitType)
        {
            inItem.UnitType = inUnitType;
        }

        /// <summary>
        /// Gets the value of the Dimensions attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcDimensionalExponents GetDimensions(IfcNamedUnit inItem)
        {
            return inItem.Dimensions;
        }

        /// <summary>
        /// Gets the value of the UnitType attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected override IfcUnitEnum GetUnitType(IfcNamedUnit inItem)
        {
            return inItem.UnitType;
        }
    }

    /// <summary>
    /// Base class for entity mappers.
    /// </summary>
    /// <typeparam name="TItem">Type of the item this mapper is for.</typeparam>
    /// <typeparam name="TIfcDimensionalExponents">Type of the IfcDimensionalExponents parameter of the IFC Properties.</typeparam>
    /// <typeparam name="TIfcUnitEnum">Type of the IfcUnitEnum parameter of the IFC Properties.</typeparam>
    public abstract class IfcNamedUnitBaseMapper<TItem, TIfcDimensionalExponents, TIfcUnitEnum> : ItemMapper<TItem> where TItem : class, new() where TIfcDimensionalExponents : class where TIfcUnitEnum : struct
    {
        /// <summary>
        /// Sets the value of the Dimensions attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inDimensions">Value to set.</param>
        protected abstract void SetDimensions(TItem inItem, TIfcDimensionalExponents inDimensions);

        /// <summary>
        /// Sets the value of the UnitType attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to set the value for.</param>
        /// <param name="inUnitType">Value to set.</param>
        protected abstract void SetUnitType(TItem inItem, TIfcUnitEnum inUnitType);

        /// <summary>
        /// Gets the value of the Dimensions attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcDimensionalExponents GetDimensions(TItem inItem);

        /// <summary>
        /// Gets the value of the UnitType attribute for the specified item.
        /// </summary>
        /// <param name="inItem">Item to get the value from.</param>
        /// <returns>Value of the attribute.</returns>
        protected abstract TIfcUnitEnum GetUnitType(TItem inItem);

        /// <summary>
        /// The single entry is both the keyword this mapper answers to and the one it writes;
        /// GetSyntax returns index 0, so any added alias must go after it.
        /// </summary>
        private static readonly string[] syntaxes = new string[] { "IFCNAMEDUNIT" };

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
            // The base attributes come first in the list, so the base reader runs before this one
            // and advances ioPos past them.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The reference is bound through the binder instead of being set at once, so the
            // target may be defined later in the file; the setter runs only when the binder
            // resolves it, and Cast fixes its type then.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetDimensions(inItem, b.Cast<TIfcDimensionalExponents>(v, s)));
            // Each attribute takes exactly one slot; ioPos must end one past this entity's last
            // value so a subclass reading after base.Read starts at its own first attribute.
            ioPos++;
            // UnitType is read as a required enumeration, not the optional form used elsewhere, so
            // an unset value is not mapped to null here.
            SetUnitType(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TIfcUnitEnum>());
            ioPos++;
        }

        /// <summary>
        /// Gets items that are directly referenced from the specified item.
        /// </summary>
        /// <param name="inItem">Target item.</param>
        /// <returns>Referenced items.</returns>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            // Referenced items from the base come first, then Dimensions; this is the only
            // reference this entity holds, since UnitType is a value.
            foreach (var referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;
            yield return GetDimensions(inItem);
        }

        /// <summary>
        /// Creates syntaxes for the specified item.
        /// </summary>
        /// <param name="writer">Instance writing out the data.</param>
        /// <param name="inItem">Target item.</param>
        /// <returns>Syntaxes of the specified item.</returns>
        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            // Write must yield values in the same order Read consumes them: base attributes, then
            // Dimensions, then UnitType; swapping any pair would misread a written file.
            foreach (var nameSyntax in base.Write(writer, inItem))
                yield return nameSyntax;
            // Dimensions is written with the required reference form, matching the required read
            // above.
            yield return writer.GetReferenceSyntax(GetDimensions(inItem));
            yield return writer.GetEnumerationValueSyntax(GetUnitType(inItem));
        }
    }
}
