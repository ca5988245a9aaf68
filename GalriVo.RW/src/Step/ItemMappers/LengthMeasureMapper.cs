/*
 * Binds the abstract length-measure mapper to LengthMeasure, so the real number read or written by
 * the base mapper goes through the item's Value property.
 */
using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
  /// <summary>
  /// Mapper for LengthMeasure.
  /// </summary>
  internal class LengthMeasureMapper : LengthMeasureBaseMapper<LengthMeasure>
  {
    protected override void SetValue(LengthMeasure inItem, double inValue)
    {
      inItem.Value = inValue;
    }

    protected override double GetValue(LengthMeasure inItem)
    {
      return inItem.Value;
    }
  }
}
