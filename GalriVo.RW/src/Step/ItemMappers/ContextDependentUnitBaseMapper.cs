using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;
using System;
using System.Collections.Generic;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Represents the base of the mapper of the specified item into the Express data.
    /// </summary>
    /// <typeparam name="TItem">Type of the item to represent.</typeparam>
    /// <typeparam name="TDimensionalExponents">Type of the DimensionalExponents item.</typeparam>
    /// <typeparam name="TMainItem">Main type of the item to associate.</typeparam>
    public abstract class ContextDependentUnitBaseMapper<TItem, TDimensionalExponents, TMainItem> : SubItemMapper<TItem, TMainItem>
        where TItem : class, new()
        where TDimensionalExponents : class
        where TMainItem : class
    {
        #region Fields

        /// <summary>
        /// The only entity name this mapper handles. Read compares against it with ordinal,
        /// case-sensitive matching.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "CONTEXT_DEPENDENT_UNIT"
        };

        #endregion

        #region Methods

        /// <summary>
        /// When overridden in a derived class, saves the specified dimensions in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inDimensions">The dimensional explonent.</param>
        protected abstract void SetDimensions(TItem inItem, TDimensionalExponents inDimensions);

        /// <summary>
        /// When overridden in a derived class, saves as an instance the name in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inName">Saved name.</param>
        protected abstract void SetName(TItem inItem, string inName);

        /// <summary>
        /// When overridden in a derived class, gets the dimensional explonent that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type TDimensionalExponents.</returns>
        protected abstract TDimensionalExponents GetDimensions(TItem inItem);

        /// <summary>
        /// When overridden in a derived class, gets the The name that is saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to read.</param>
        /// <returns>An instance of type System.String.</returns>
        protected abstract string GetName(TItem inItem);

        /// <summary>
        /// When overridden in a derived class, gets the Express syntaxes that this class supports.
        /// </summary>
        /// <returns>An instance of type string[].</returns>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Gets the syntax used to save the specified element.
        /// </summary>
        /// <param name="inItem">The element dealt with.</param>
        /// <returns>An instance of type System.String.</returns>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// When overridden in a derived class, gets the complex entity this sub mapper is linked to
        /// (for example for a mapper "NUMERICAL_PARAMETER" which defines all complex entities using
        /// this syntax, his method returns "PARAMETRIC_REPRESENTATION_CONTEXT").
        /// </summary>
        /// <value>The name of the main syntax to link to this sub mapper.</value>
        public override string GetMainSyntax(object inItem)
        {
            // A context dependent unit is read as a sub entity attached to the named unit entity.
            return "NAMED_UNIT";
        }

        /// <summary>
        /// Reads the data about the syntax and the specified element.
        /// </summary>
        /// <param name="inSyntax">Name of the syntax to read.</param>
        /// <param name="inBinder">Binder of the file.</param>
        /// <param name="inSyntaxList">The list of syntax fo the file.</param>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="ioPos">Position of the first syntax to read, modified during the reading to take into account the syntax already read.</param>
        /// <param name="inOnlySyntaxData">Whether only data about the syntax are read.</param>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            // The base fields are read first, and ioPos is advanced past them.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The dimensions reference is read only in a full read of this entity. In a
            // syntax-only read it is left to the named unit part.
            if (!inOnlySyntaxData &&
                string.Equals(inSyntax, syntaxes[0], StringComparison.Ordinal))
            {
                // The assignment runs inside the binder callback, not here, so the referenced
                // dimensional exponents entity may appear anywhere in the file.
                inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetDimensions(inItem, b.Cast<TDimensionalExponents>(v, s)));
                // The position advances now even though the assignment is deferred, so the name is
                // read from the next value.
                ioPos++;
            }

            // In a syntax-only read of another entity, the name belongs to that entity and is not
            // consumed.
            if (inOnlySyntaxData &&
                !string.Equals(inSyntax, syntaxes[0], StringComparison.Ordinal))
                return;

            // The name is read last and must sit at ioPos after the optional dimensions value.
            ReadSyntax(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos);
        }

        private void ReadSyntax(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos)
        {
            // [1] <name>
            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;
        }

        /// <summary>
        /// Gets the Express items referenced by the specified element
        /// </summary>
        /// <param name="inItem">The element to write.</param>
        /// <returns>An instance of type IEnumerable.</returns>
        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (object referencedItem in base.GetReferencedItems(inItem))
                yield return referencedItem;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            foreach (var syntax in WriteSyntax(writer, inItem))
                yield return syntax;
        }

        protected override IEnumerable<Syntax> WriteSyntax(IExpressWriter writer, TItem inItem)
        {
            // Only the name is emitted here. Its position after the base output must match
            // ReadSyntax.
            yield return writer.GetStringSyntax(GetName(inItem));
        }
        #endregion
    }
}
