/*
 * Concrete MASS_MEASURE mapper whose accessors simply move the double between the MassMeasure
 * Value property and the base mapper's read and write steps.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class MassMeasureMapper : MassMeasureBaseMapper<MassMeasure>
    {
        protected override void SetValue(MassMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(MassMeasure inItem)
        {
            return inItem.Value;
        }
    }
}
