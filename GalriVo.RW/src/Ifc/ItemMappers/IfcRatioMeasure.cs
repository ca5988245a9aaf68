#nullable enable

using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Ifc.Items;

namespace GalriVo.RW.Ifc.ItemMappers
{
    /// <summary>
    /// Представляет класс сопоставления элементов объекта <see cref="IfcRatioMeasure"/>.
    /// </summary>
    /// <seealso cref="IfcRatioMeasureBaseMapper{TIfcRatioMeasure}" />
    internal class IfcRatioMeasureMapper : IfcRatioMeasureBaseMapper<IfcRatioMeasure>
    {
        /// <summary>
        /// Receives the single real value read by IfcValueBaseMapper.Read.
        /// </summary>
        protected override void SetValue(IfcRatioMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(IfcRatioMeasure inItem)
        {
            return inItem.Value;
        }
    }

    /// <summary>
    /// Представляет базовый класс для сопоставления элементов объекта <see cref="IfcRatioMeasure"/>.
    /// </summary>
    /// <seealso cref="IfcValueBaseMapper{TIfcRatioMeasure}" />
    public abstract class IfcRatioMeasureBaseMapper<TItem> : IfcValueBaseMapper<TItem> where TItem : class, new()
    {
        /// <summary>
        /// Lists the record keywords this mapper handles when reading.
        /// </summary>
        public override string[] GetSyntaxes()
        {
            return syntaxes;
        }

        /// <summary>
        /// Every item is written under the first keyword, since the list holds only one.
        /// </summary>
        protected override string GetSyntax(TItem inItem)
        {
            return syntaxes[0];
        }

        // IFCRATIOMEASURE
        private static readonly string[] syntaxes = new[]
        {
            "IFCRATIOMEASURE"
        };
    }
}
