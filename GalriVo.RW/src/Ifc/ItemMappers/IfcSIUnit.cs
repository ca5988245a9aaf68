/*
 * Maps IFCSIUNIT records to IfcSIUnit objects and back. The generic base mapper builds on the
 * named-unit mapper: after the inherited Read consumes dimensions and unit type, it reads an
 * optional prefix enumeration and a required name enumeration at consecutive positions. Write
 * emits them in the same order after the inherited attributes. The internal mapper closes the
 * generic parameters over the concrete enumerations and implements every accessor as a direct
 * property read or write.
 */
#nullable enable

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Представляет класс сопоставления элементов объекта <see cref="IfcSIUnit"/>.
    /// </summary>
    /// <seealso cref="IfcSIUnitBaseMapper{TIfcSIUnit, IfcDimensionalExponents, IfcUnitEnum, IfcSIPrefix, IfcSIUnitName}" />
    internal class IfcSIUnitMapper : IfcSIUnitBaseMapper<IfcSIUnit, IfcDimensionalExponents, IfcUnitEnum, IfcSIPrefix, IfcSIUnitName>
    {
        protected override void SetDimensions(IfcSIUnit inItem, IfcDimensionalExponents inDimensions)
        {
            inItem.Dimensions = inDimensions;
        }

        protected override void SetUnitType(IfcSIUnit inItem, IfcUnitEnum inUnitType)
        {
            inItem.UnitType = inUnitType;
        }

        /// <summary>
        /// Prefix is nullable, so a unit without a prefix keeps null rather than a default
        /// enumeration member.
        /// </summary>
        protected override void SetPrefix(IfcSIUnit inItem, IfcSIPrefix? inPrefix)
        {
            inItem.Prefix = inPrefix;
        }

        protected override void SetName(IfcSIUnit inItem, IfcSIUnitName inName)
        {
            inItem.Name = inName;
        }

        protected override IfcDimensionalExponents GetDimensions(IfcSIUnit inItem)
        {
            return inItem.Dimensions;
        }

        protected override IfcUnitEnum GetUnitType(IfcSIUnit inItem)
        {
            return inItem.UnitType;
        }

        protected override IfcSIPrefix? GetPrefix(IfcSIUnit inItem)
        {
            return inItem.Prefix;
        }

        protected override IfcSIUnitName GetName(IfcSIUnit inItem)
        {
            return inItem.Name;
        }
    }

    /// <summary>
    /// Представляет базовый класс для сопоставления элементов объекта <see cref="IfcSIUnit"/>.
    /// </summary>
    /// <typeparam name="TItem">Тип элемента.</typeparam>
    /// <typeparam name="TIfcDimensionalExponents">Первый необходимый тип.</typeparam>
    /// <typeparam name="TIfcUnitEnum">Второй необходимый тип.</typeparam>
    /// <typeparam name="TIfcSIPrefix">Третий необходимый тип.</typeparam>
    /// <typeparam name="TIfcSIUnitName">Четвертый необходимый тип.</typeparam>
    /// <seealso cref="IfcNamedUnitBaseMapper{TItem, TIfcDimensions, TUnitType}" />
    public abstract class IfcSIUnitBaseMapper<TItem, TIfcDimensionalExponents, TIfcUnitEnum, TIfcSIPrefix, TIfcSIUnitName> : IfcNamedUnitBaseMapper<TItem, TIfcDimensionalExponents, TIfcUnitEnum>
        where TItem : class, new() where TIfcDimensionalExponents : class where TIfcUnitEnum : struct where TIfcSIPrefix : struct where TIfcSIUnitName : struct
    {
        /// <summary>
        /// The struct constraint on the prefix type lets it be expressed as Nullable&lt;T&gt;,
        /// which is how an absent prefix is represented.
        /// </summary>
        protected abstract void SetPrefix(TItem inItem, TIfcSIPrefix? inPrefix);
        protected abstract void SetName(TItem inItem, TIfcSIUnitName inName);

        protected abstract TIfcSIPrefix? GetPrefix(TItem inItem);
        protected abstract TIfcSIUnitName GetName(TItem inItem);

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
        /// Both enumerations are decoded in place from the syntax list, with no binder involved,
        /// since neither attribute refers to another record.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            // GetOptionalEnumerationValue returns TIfcSIPrefix?, and Write pairs it with
            // GetOptionalEnumerationValueSyntax, so a missing prefix stays null.
            SetPrefix(inItem, inSyntaxList.Values[ioPos].GetOptionalEnumerationValue<TIfcSIPrefix>());
            ioPos++;

            // The name uses the non-optional reader, so unlike the prefix it is treated as a
            // required attribute.
            SetName(inItem, inSyntaxList.Values[ioPos].GetEnumerationValue<TIfcSIUnitName>());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;

            // Prefix, then name: the same order in which Read consumes them.
            yield return writer.GetOptionalEnumerationValueSyntax(GetPrefix(inItem));
            yield return writer.GetEnumerationValueSyntax(GetName(inItem));
        }

        // IFCSIUNIT
        private static readonly string[] syntaxes = new[]
        {
            "IFCSIUNIT"
        };
    }
}
