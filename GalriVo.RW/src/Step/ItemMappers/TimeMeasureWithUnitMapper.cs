/*
 * Concrete TIME_MEASURE_WITH_UNIT mapper over TimeMeasureWithUnit, fixing the value component to
 * MeasureValue and the unit component to Unit. Its setters and getters pass both components
 * straight between the item's properties and the base mapper.
 */
using GalriVo.RW.Express;
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class TimeMeasureWithUnitMapper : TimeMeasureWithUnitBaseMapper<TimeMeasureWithUnit, MeasureValue, Unit>
    {
        protected override void SetValueComponent(TimeMeasureWithUnit inItem, MeasureValue inValueComponent)
        {
            inItem.ValueComponent = inValueComponent;
        }

        protected override void SetUnitComponent(TimeMeasureWithUnit inItem, Unit inUnitComponent)
        {
            inItem.UnitComponent = inUnitComponent;
        }

        /// <summary>
        /// Both getters return exactly what the setters stored; nothing is computed.
        /// </summary>
        protected override MeasureValue GetValueComponent(TimeMeasureWithUnit inItem)
        {
            return inItem.ValueComponent;
        }

        protected override Unit GetUnitComponent(TimeMeasureWithUnit inItem)
        {
            return inItem.UnitComponent;
        }
    }
}
