/*
 * Concrete NUMERIC_MEASURE mapper that copies the double between NumericMeasure.Value and the base
 * mapper's read and write steps, with no conversion.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class NumericMeasureMapper : NumericMeasureBaseMapper<NumericMeasure>
    {
        protected override void SetValue(NumericMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(NumericMeasure inItem)
        {
            return inItem.Value;
        }
    }
}
