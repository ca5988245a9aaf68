/*
 * Connects the measure-item mapping to MeasureRepresentationItem, storing its Name, ValueComponent
 * and UnitComponent properties directly. The value and unit types are fixed to MeasureValue and
 * Unit.
 */
using GalriVo.RW.Express.Syntaxes;
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    internal class MeasureRepresentationItemMapper : MeasureRepresentationItemBaseMapper<MeasureRepresentationItem, MeasureValue, Unit>
    {
        /// <summary>
        /// Overrides the name hook inherited from the representation-item base.
        /// </summary>
        protected override void SetName(MeasureRepresentationItem inItem, string inName)
        {
            inItem.Name = inName;
        }

        protected override void SetValueComponent(MeasureRepresentationItem inItem, MeasureValue inValueComponent)
        {
            inItem.ValueComponent = inValueComponent;
        }

        protected override void SetUnitComponent(MeasureRepresentationItem inItem, Unit inUnitComponent)
        {
            // Receives the unit after the binder callback in the base Read has cast it to Unit.
            inItem.UnitComponent = inUnitComponent;
        }

        protected override string GetName(MeasureRepresentationItem inItem)
        {
            return inItem.Name;
        }

        protected override MeasureValue GetValueComponent(MeasureRepresentationItem inItem)
        {
            return inItem.ValueComponent;
        }

        protected override Unit GetUnitComponent(MeasureRepresentationItem inItem)
        {
            return inItem.UnitComponent;
        }
    }
}
