/*
 * Supplies MeasureWithUnitBaseMapper with accessors that get and set the value and unit components
 * of a MeasureWithUnit item, typed as MeasureValue and Unit. Each one only forwards to a property;
 * the base mapper calls them.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    class MeasureWithUnitMapper : MeasureWithUnitBaseMapper<MeasureWithUnit, MeasureValue, Unit>
    {
        protected override void SetValueComponent(MeasureWithUnit inItem, MeasureValue inValueComponent)
        {
            inItem.ValueComponent = inValueComponent;
        }

        protected override void SetUnitComponent(MeasureWithUnit inItem, Unit inUnitComponent)
        {
            inItem.UnitComponent = inUnitComponent;
        }

        protected override MeasureValue GetValueComponent(MeasureWithUnit inItem)
        {
            return inItem.ValueComponent;
        }

        protected override Unit GetUnitComponent(MeasureWithUnit inItem)
        {
            return inItem.UnitComponent;
        }
    }
}
