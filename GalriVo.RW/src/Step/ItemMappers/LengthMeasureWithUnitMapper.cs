/*
 * Connects the measure-with-unit base mapping to LengthMeasureWithUnit. The value and unit
 * references bound while reading are stored in ValueComponent and UnitComponent, and the same two
 * properties supply the reference syntaxes when writing, value first and unit second.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Mapper for LengthMeasureWithUnit.
  /// </summary>
  internal class LengthMeasureWithUnitMapper : LengthMeasureWithUnitBaseMapper<LengthMeasureWithUnit, MeasureValue, Unit>
  {
    protected override void SetValueComponent(LengthMeasureWithUnit inItem, MeasureValue inValueComponent)
    {
      inItem.ValueComponent = inValueComponent;
    }

    protected override void SetUnitComponent(LengthMeasureWithUnit inItem, Unit inUnitComponent)
    {
      inItem.UnitComponent = inUnitComponent;
    }

    protected override MeasureValue GetValueComponent(LengthMeasureWithUnit inItem)
    {
      return inItem.ValueComponent;
    }

    protected override Unit GetUnitComponent(LengthMeasureWithUnit inItem)
    {
      return inItem.UnitComponent;
    }
  }
}
