/*
 * Stores into UncertaintyMeasureWithUnit the attributes that the uncertainty mapper chain reads,
 * and hands them back for writing. The value and unit references come from the measure-with-unit
 * base. The name and description strings follow them, read and written by the uncertainty base.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Mapper for UncertaintyMeasureWithUnit.
  /// </summary>
  internal class UncertaintyMeasureWithUnitMapper : UncertaintyMeasureWithUnitBaseMapper<UncertaintyMeasureWithUnit, MeasureValue, Unit>
  {
    protected override void SetValueComponent(UncertaintyMeasureWithUnit inItem, MeasureValue inValueComponent)
    {
      inItem.ValueComponent = inValueComponent;
    }

    protected override void SetUnitComponent(UncertaintyMeasureWithUnit inItem, Unit inUnitComponent)
    {
      inItem.UnitComponent = inUnitComponent;
    }

    protected override void SetName(UncertaintyMeasureWithUnit inItem, string inName)
    {
      inItem.Name = inName;
    }

    protected override void SetDescription(UncertaintyMeasureWithUnit inItem, string inDescrition)
    {
      inItem.Description = inDescrition;
    }

    protected override MeasureValue GetValueComponent(UncertaintyMeasureWithUnit inItem)
    {
      return inItem.ValueComponent;
    }

    protected override Unit GetUnitComponent(UncertaintyMeasureWithUnit inItem)
    {
      return inItem.UnitComponent;
    }

    protected override string GetName(UncertaintyMeasureWithUnit inItem)
    {
      return inItem.Name;
    }

    /// <summary>
    /// Supplies the description that Write emits after the name, as the final attribute of the
    /// entry.
    /// </summary>
    protected override string GetDescrition(UncertaintyMeasureWithUnit inItem)
    {
      return inItem.Description;
    }
  }
}
