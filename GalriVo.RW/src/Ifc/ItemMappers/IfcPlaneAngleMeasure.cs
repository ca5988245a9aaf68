/*
 * Maps IFCPLANEANGLEMEASURE records, which carry one real number, to IfcPlaneAngleMeasure objects
 * and back. The work is split into two layers. IfcValueBaseMapper reads one real value after the
 * inherited attributes and writes it back with GetRealSyntax. IfcPlaneAngleMeasureBaseMapper only
 * supplies the keyword, so other single-double measures can reuse the value layer with a keyword
 * of their own.
 */
#nullable enable

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;
using System.Collections.Generic;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Представляет класс сопоставления элементов объекта <see cref="IfcPlaneAngleMeasure"/>.
    /// </summary>
    /// <seealso cref="IfcPlaneAngleMeasureBaseMapper{IfcPlaneAngleMeasure}" />
    internal class IfcPlaneAngleMeasureMapper : IfcPlaneAngleMeasureBaseMapper<IfcPlaneAngleMeasure>
    {
        /// <summary>
        /// Stores the parsed double as is; no unit conversion or range check happens at this level.
        /// </summary>
        protected override void SetValue(IfcPlaneAngleMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(IfcPlaneAngleMeasure inItem)
        {
            return inItem.Value;
        }
    }

    /// <summary>
    /// Представляет базовый класс для сопоставления элементов объекта <see cref="IfcPlaneAngleMeasure"/>.
    /// </summary>
    /// <seealso cref="IfcValueBaseMapper{TIfcPlaneAngleMeasure}" />
    public abstract class IfcPlaneAngleMeasureBaseMapper<TItem> : IfcValueBaseMapper<TItem> where TItem : class, new()
    {
        /// <summary>
        /// The keyword list has one entry, and GetSyntax returns that entry for every item
        /// regardless of its value.
        /// </summary>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        // IFCPLANEANGLEMEASURE
        private static readonly string[] syntaxes = new[]
        {
            "IFCPLANEANGLEMEASURE"
        };
    }

    /// <summary>
    /// Представляет базовый класс для сопоставления элементов объектов, имеющих одно поле типа <see cref="double"/>.
    /// </summary>
    /// <typeparam name="TItem">Тип элемента.</typeparam>
    public abstract class IfcValueBaseMapper<TItem> : ItemMapper<TItem> where TItem : class, new()
    {
        protected abstract void SetValue(TItem inItem, double inValue);

        protected abstract double GetValue(TItem inItem);

        /// <summary>
        /// Reads exactly one real attribute at ioPos through GetRealValue and advances by one, so a
        /// subclass that adds fields must read them after calling this method.
        /// </summary>
        protected override void Read(string inSyntax, IBinder inBinder, SyntaxList inSyntaxList, TItem inItem, ref int ioPos, bool inOnlySyntaxData)
        {
            base.Read(inSyntax, inBinder, inSyntaxList, inItem, ref ioPos, inOnlySyntaxData);

            SetValue(inItem, inSyntaxList.Values[ioPos].GetRealValue());
            ioPos++;
        }

        protected override IEnumerable<Syntax> Write(IExpressWriter writer, TItem inItem)
        {
            foreach (var item in base.Write(writer, inItem))
                yield return item;

            // Emits the value last, after whatever the inherited Write produced, matching the read
            // order.
            yield return writer.GetRealSyntax(GetValue(inItem));
        }
    }
}
