/*
 * Maps IFCCONVERSIONBASEDUNIT records to IfcConversionBasedUnit objects and back. The generic base
 * mapper extends the named-unit mapper: its Read lets the inherited Read consume the dimension and
 * unit-type attributes first, then takes a string name and a reference to the conversion factor,
 * advancing the shared position by one per attribute. Write emits the same attributes in the same
 * order. The internal mapper only fills in the abstract getters and setters with direct property
 * access, so the attribute order lives entirely in the base classes.
 */
#nullable enable

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Представляет класс сопоставления элементов объекта <see cref="IfcConversionBasedUnit"/>.
    /// </summary>
    /// <seealso cref="IfcConversionBasedUnitBaseMapper{IfcConversionBasedUnit, IfcDimensionalExponents, IfcUnitEnum, IfcMeasureWithUnit}" />
    internal class IfcConversionBasedUnitMapper : IfcConversionBasedUnitBaseMapper<IfcConversionBasedUnit, IfcDimensionalExponents, IfcUnitEnum, IfcMeasureWithUnit>
    {
        /// <summary>
        /// Each accessor below reads or writes exactly one property; the generic base classes
        /// decide when each is called.
        /// </summary>
        protected override void SetDimensions(IfcConversionBasedUnit inItem, IfcDimensionalExponents inDimensions)
        {
            inItem.Dimensions = inDimensions;
        }

        protected override void SetUnitType(IfcConversionBasedUnit inItem, IfcUnitEnum inUnitType)
        {
            inItem.UnitType = inUnitType;
        }

        protected override void SetName(IfcConversionBasedUnit inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetConversionFactor(IfcConversionBasedUnit inItem, IfcMeasureWithUnit inConversionFactor)
        {
            inItem.ConversionFactor = inConversionFactor;
        }

        protected override IfcDimensionalExponents GetDimensions(IfcConversionBasedUnit inItem)
        {
            return inItem.Dimensions;
        }

        protected override IfcUnitEnum GetUnitType(IfcConversionBasedUnit inItem)
        {
            return inItem.UnitType;
        }

        protected override string GetName(IfcConversionBasedUnit inItem)
        {
            return inItem.Name;
        }

        protected override IfcMeasureWithUnit GetConversionFactor(IfcConversionBasedUnit inItem)
        {
            return inItem.ConversionFactor;
        }
    }

    /// <summary>
    /// Представляет базовый класс для сопоставления элементов объекта <see cref="IfcConversionBasedUnit"/>.
    /// </summary>
    /// <typeparam name="TItem">Тип элемента.</typeparam>
    /// <typeparam name="TIfcDimensionalExponents">Первый необходимый тип.</typeparam>
    /// <typeparam name="TIfcUnitEnum">Второй необходимый тип.</typeparam>
    /// <typeparam name="TIfcMeasureWithUnit">Третий необходимый тип.</typeparam>
    /// <seealso cref="IfcNamedUnitBaseMapper{TItem, TIfcDimensions, TUnitType}" />
    public abstract class IfcConversionBasedUnitBaseMapper<TItem, TIfcDimensionalExponents, TIfcUnitEnum, TIfcMeasureWithUnit> : IfcNamedUnitBaseMapper<TItem, TIfcDimensionalExponents, TIfcUnitEnum>
        where TItem : class, new() where TIfcDimensionalExponents : class where TIfcUnitEnum : struct where TIfcMeasureWithUnit : class
    {
        protected abstract void SetName(TItem inItem, string inName);
        protected abstract void SetConversionFactor(TItem inItem, TIfcMeasureWithUnit inConversionFactor);

        protected abstract string GetName(TItem inItem);
        protected abstract TIfcMeasureWithUnit GetConversionFactor(TItem inItem);

        /// <summary>
        /// Holds a single keyword, and GetSyntax returns that entry for every item, so each
        /// IfcConversionBasedUnit is written under the same keyword.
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
        /// Attributes are positional: ioPos arrives past whatever the inherited Read consumed, and
        /// each attribute read here moves it by exactly one, so swapping these steps would assign
        /// values to the wrong fields.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // The name is read as a plain string and later written with GetStringSyntax, not the
            // optional form used for context fields, so it is handled as a required attribute.
            SetName(inItem, inSyntaxList.Values[ioPos].GetStringValue());
            ioPos++;

            // The conversion factor is a reference to another record, so it goes through the
            // binder: the callback casts the bound object to TIfcMeasureWithUnit and stores it,
            // while ioPos advances here regardless of when the callback runs.
            inBinder.BindValue(inSyntaxList.Values[ioPos], (b, v, s) => SetConversionFactor(inItem, b.Cast<TIfcMeasureWithUnit>(v, s)));
            ioPos++;
        }

        protected override IEnumerable<object> GetReferencedItems(TItem inItem)
        {
            foreach (var item in base.GetReferencedItems(inItem))
                yield return item;

            // Yields the conversion factor after the inherited references, so a walk over
            // referenced items also reaches the measure record.
            yield return GetConversionFactor(inItem);
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;

            yield return writer.GetStringSyntax(GetName(inItem));
            // Written as a reference rather than inline, mirroring the BindValue used when
            // reading.
            yield return writer.GetReferenceSyntax(GetConversionFactor(inItem));
        }

        // IFCCONVERSIONBASEDUNIT
        private static readonly string[] syntaxes = new[]
        {
            "IFCCONVERSIONBASEDUNIT"
        };
    }
}
