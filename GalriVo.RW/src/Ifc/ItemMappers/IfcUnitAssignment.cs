/*
 * Maps IFCUNITASSIGNMENT records, which hold a list of unit references, to IfcUnitAssignment
 * objects and back. Read takes one list attribute, creates a list through NewList from its entry
 * count, and attaches that list to the item at once. It then registers one binder callback per
 * entry to fill the matching slot. GetReferencedItems yields every unit in the list, and Write
 * emits the whole list as one reference-list attribute.
 */
#nullable enable

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using System.Collections.Generic;
using GalriVo.Base.Extensions;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Представляет класс сопоставления элементов объекта <see cref="IfcUnitAssignment"/>.
    /// </summary>
    /// <seealso cref="IfcUnitAssignmentBaseMapper{IfcUnitAssignment, IfcUnit}" />
    internal class IfcUnitAssignmentMapper : IfcUnitAssignmentBaseMapper<IfcUnitAssignment, IfcUnit>
    {
        protected override void SetUnits(IfcUnitAssignment inItem, List<IfcUnit> inUnits)
        {
            inItem.Units = inUnits;
        }

        /// <summary>
        /// Assignment goes through the List indexer, which throws unless the list already holds an
        /// entry at that index, so the list passed to SetUnits must reach that length before any
        /// callback runs.
        /// </summary>
        protected override void SetUnit(IfcUnitAssignment inItem, int inIndix, IfcUnit inUnit)
        {
            inItem.Units[inIndix] = inUnit;
        }
        protected override List<IfcUnit> GetUnits(IfcUnitAssignment inItem)
        {
            return inItem.Units;
        }
    }

    /// <summary>
    /// Представляет базовый класс для сопоставления элементов объекта <see cref="IfcUnitAssignment"/>.
    /// </summary>
    /// <typeparam name="TItem">Тип элемента.</typeparam>
    /// <typeparam name="TIfcUnit">Необходимый тип.</typeparam>
    /// <seealso cref="ItemMapper{TIfcUnitAssignment}" />
    public abstract class IfcUnitAssignmentBaseMapper<TItem, TIfcUnit> : ItemMapper<TItem> where TItem : class, new() where TIfcUnit : class
    {
        protected abstract void SetUnits(TItem inItem, List<TIfcUnit> inUnits);

        protected abstract void SetUnit(TItem inItem, int inIndix, TIfcUnit inUnit);

        protected abstract List<TIfcUnit> GetUnits(TItem inItem);

        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);
            // The whole unit collection is a single attribute, so ioPos moves by one no matter how
            // many units it contains.
            var unitSyntaxList = inSyntaxList.Values[ioPos].GetValueList();
            ioPos++;

            var units = unitSyntaxList.Values.Count.NewList<TIfcUnit>();
            // The list is attached before binding, so each callback writes into the same list the
            // item already holds.
            SetUnits(inItem, units);

            // An empty value list leaves the item with an empty list and registers no callbacks.
            for (var i = 0; i < unitSyntaxList.Values.Count; i++)
            {
                // Захватываем переменную цикла по значению
                var i0 = i;
                // Each callback stores its unit at the index captured in i0, so the list order
                // follows the order of entries in the record.
                inBinder.BindValue(unitSyntaxList.Values[i0], (b, v, s) => SetUnit(inItem, i0, b.Cast<TIfcUnit>(v, s)));
            }
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var item in base.GetReferencedItems(inItem))
                yield return item;

            // Yields each unit in list order after the inherited references.
            foreach (var value in GetUnits(inItem))
                yield return value;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;

            yield return writer.GetReferenceListSyntax(GetUnits(inItem));
        }

        // IFCUNITASSIGNMENT
        private static readonly string[] syntaxes = new[]
        {
            "IFCUNITASSIGNMENT"
        };
    }
}
