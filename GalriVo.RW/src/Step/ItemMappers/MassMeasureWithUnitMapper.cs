/*
 * Concrete MASS_MEASURE_WITH_UNIT mapper over MassMeasureWithUnit, with MeasureValue as the value
 * component and Unit as the unit component. Its four accessors pass the two components between the
 * item's properties and the base mapper.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class MassMeasureWithUnitMapper : MassMeasureWithUnitBaseMapper<MassMeasureWithUnit, MeasureValue, Unit>
    {
        /// <summary>
        /// Assigns the component as given; no check is made.
        /// </summary>
        protected override void SetValueComponent(MassMeasureWithUnit inItem, MeasureValue inValueComponent)
        {
            inItem.ValueComponent = inValueComponent;
        }

        protected override void SetUnitComponent(MassMeasureWithUnit inItem, Unit inUnitComponent)
        {
            inItem.UnitComponent = inUnitComponent;
        }

        protected override MeasureValue GetValueComponent(MassMeasureWithUnit inItem)
        {
            return inItem.ValueComponent;
        }

        protected override Unit GetUnitComponent(MassMeasureWithUnit inItem)
        {
            return inItem.UnitComponent;
        }
    }
}
