using GalriVo.Base.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections;
using System.Collections.Generic;
using static GalriVo.RW.Express.Syntaxes.SyntaxExtensions;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Represents the base of the mapper of the specified item into the Express data.
    /// </summary>
    /// <typeparam name="TItem">Type of the item to represent.</typeparam>
    /// <typeparam name="TMainItem">Main Type of the item to associate.</typeparam>
    /// <typeparam name="TUnit">Type of the Unit item.</typeparam>
    public abstract class GlobalUnitAssignedContextBaseMapper<TItem, TMainItem, TUnit> : SubItemMapper<TItem, TMainItem>
        where TItem : class, new()
        where TMainItem : class
        where TUnit : class
    {
        #region Fields

        /// <summary>
        /// The only entity name this mapper handles, attached under REPRESENTATION_CONTEXT.
        /// </summary>
        private static readonly string[] syntaxes = new string[]
        {
            "GLOBAL_UNIT_ASSIGNED_CONTEXT"
        };

        #endregion

        #region Methods

        /// <summary>
        /// Saves as an instance the units in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inUnits">Saved units.</param>
        protected abstract void SetUnits(TItem inItem, List<TUnit> inUnits);

        /// <summary>
        /// Saves as an instance the unit in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <param name="inIndix">The indix of the unit to save.</param>
        /// <param name="inUnit">Unit to save.</param>
        protected abstract void SetUnit(TItem inItem, int inIndix, TUnit inUnit);

        /// <summary>
        /// Gets the units saved in the specified element.
        /// </summary>
        /// <param name="inItem">The element to fill.</param>
        /// <returns>An instance of type List{TUnit}.</returns>
        protected abstract List<TUnit> GetUnits(TItem inItem);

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
            return "REPRESENTATION_CONTEXT";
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
            // The units set is read from the position the base leaves in ioPos.
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // <units> : SET OF UNIT;
            SyntaxList uncertaintyValues = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

            // A list with one entry per file value is attached first, so the deferred callbacks
            // can assign by index.
            List<TUnit> list = ListExtensions.NewList<TUnit>(uncertaintyValues.Values.Count);
            SetUnits(inItem, list);
            for (int i = 0; i < uncertaintyValues.Values.Count; i++)
            {
                // Copied so that each callback captures its own index, not the last value of i.
                int index = i;

                // Each unit lands at its file position once its reference is resolved. An empty
                // set leaves an empty list.
                inBinder.BindValue(uncertaintyValues.Values[index], (b, v, s) => SetUnit(inItem, index, b.Cast<TUnit>(v, s)));
            }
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

            // Units are yielded as referenced items so they are written as entities the reference
            // list can point to.
            foreach (TUnit referencedItem in GetUnits(inItem))
                yield return referencedItem;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var syntax in base.Write(writer, inItem))
                yield return syntax;

            // A single reference list in the list's current order. Reading it back restores that
            // same order by index.
            yield return writer.GetReferenceListSyntax(GetUnits(inItem));
        }

        #endregion
    }
}
