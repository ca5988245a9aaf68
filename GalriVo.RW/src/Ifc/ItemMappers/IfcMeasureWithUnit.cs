/*
 * Maps IFCMEASUREWITHUNIT records, a value paired with a unit, to IfcMeasureWithUnit objects and
 * back. The generic base mapper reads two reference attributes through the binder, advancing the
 * shared position once for each. It reports both as referenced items and writes them back in the
 * same order. The internal mapper binds the abstract accessors to the item's ValueComponent and
 * UnitComponent properties.
 */
#nullable enable

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Представляет класс сопоставления элементов объекта <see cref="IfcMeasureWithUnit"/>.
    /// </summary>
    /// <seealso cref="IfcMeasureWithUnitBaseMapper{IfcMeasureWithUnit, IfcValue, IfcUnit}" />
    internal class IfcMeasureWithUnitMapper : IfcMeasureWithUnitBaseMapper<IfcMeasureWithUnit, IfcValue, IfcUnit>
    {
        protected override void SetValueComponent(IfcMeasureWithUnit inItem, IfcValue inValueComponent)
        {
            inItem.ValueComponent = inValueComponent;
        }

        protected override void SetUnitComponent(IfcMeasureWithUnit inItem, IfcUnit inUnitComponent)
        {
            inItem.UnitComponent = inUnitComponent;
        }

        protected override IfcValue GetValueComponent(IfcMeasureWithUnit inItem)
        {
            return inItem.ValueComponent;
        }

        protected override IfcUnit GetUnitComponent(IfcMeasureWithUnit inItem)
        {
            return inItem.UnitComponent;
        }
    }

    /// <summary>
    /// Представляет базовый класс для сопоставления элементов объекта <see cref="IfcMeasureWithUnit"/>.
    /// </summary>
    /// <typeparam name="TItem">Тип элемента.</typeparam>
    /// <typeparam name="TIfcValue">Первый необходимый тип.</typeparam>
    /// <typeparam name="TIfcUnit">Второй необходимый тип.</typeparam>
    /// <seealso cref="ItemMapper{IfcMeasureWithUnit}" />
    public abstract class IfcMeasureWithUnitBaseMapper<TItem, TIfcValue, TIfcUnit> : ItemMapper<TItem> where TItem : class, new() where TIfcValue : class where TIfcUnit : class
    {
        /// <summary>
        /// Setters are invoked from binder callbacks in Read, not directly, so implementations
        /// receive values that have already been cast.
        /// </summary>
        protected abstract void SetValueComponent(TItem inItem, TIfcValue inValueComponent);

        protected abstract void SetUnitComponent(TItem inItem, TIfcUnit inUnitComponent);

        /// <summary>
        /// Declared as returning TIfcValue?, so an implementation may report no value component;
        /// GetReferencedItems can then yield null.
        /// </summary>
        protected abstract TIfcValue? GetValueComponent(TItem inItem);

        protected abstract TIfcUnit GetUnitComponent(TItem inItem);

        /// <summary>
        /// Holds a single keyword, and GetSyntax returns that entry for every item.
        /// </summary>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        /// <summary>
        /// Both attributes are resolved through BindValue callbacks that cast the bound object to
        /// the expected type and store it; order matters because ioPos identifies each attribute
        /// only by its position.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetValueComponent(inItem, b.Cast<TIfcValue>(v, s)));
            ioPos++;

            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetUnitComponent(inItem, b.Cast<TIfcUnit>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var item in base.GetReferencedItems(inItem))
                yield return item;

            // Value component first, then unit component: the same order in which Read consumes
            // them and Write emits them.
            yield return GetValueComponent(inItem);
            yield return GetUnitComponent(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;

            // The value component is written with the second GetReferenceSyntax argument set to
            // true, while the unit component relies on the default.
            yield return writer.GetReferenceSyntax(GetValueComponent(inItem), true);
            yield return writer.GetReferenceSyntax(GetUnitComponent(inItem));
        }

        // IFCMEASUREWITHUNIT
        private static readonly string[] syntaxes = new[]
        {
            "IFCMEASUREWITHUNIT"
        };
    }
}
