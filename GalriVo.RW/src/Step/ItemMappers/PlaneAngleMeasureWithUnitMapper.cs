/*
 * Supplies the property accessors through which the inherited measure-with-unit mapping moves the
 * value and unit components of a PlaneAngleMeasureWithUnit item.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;

    internal class PlaneAngleMeasureWithUnitMapper : PlaneAngleMeasureWithUnitBaseMapper<PlaneAngleMeasureWithUnit, MeasureValue, Unit>
    {
        /// <summary>
        /// Unlike the curve and surface mappers, this class overrides no name accessor; only the
        /// two components are set and read here.
        /// </summary>
        protected override void SetValueComponent(PlaneAngleMeasureWithUnit inItem, MeasureValue inValueComponent)
        {
            inItem.ValueComponent = inValueComponent;
        }
        
        protected override void SetUnitComponent(PlaneAngleMeasureWithUnit inItem, Unit inUnitComponent)
        {
            inItem.UnitComponent = inUnitComponent;
        }
        
        protected override MeasureValue GetValueComponent(PlaneAngleMeasureWithUnit inItem)
        {
            return inItem.ValueComponent;
        }
        
        protected override Unit GetUnitComponent(PlaneAngleMeasureWithUnit inItem)
        {
            return inItem.UnitComponent;
        }
    }
}
