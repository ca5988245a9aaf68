/*
 * Gives the plane angle measure mapping direct access to the item's Value, the one field it reads
 * in and writes out.
 */
namespace GalriVo.RW.Step.ItemMappers
{
    using GalriVo.RW.Step.Items;

    internal class PlaneAngleMeasureMapper : PlaneAngleMeasureBaseMapper<PlaneAngleMeasure>
    {
        protected override void SetValue(PlaneAngleMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }
        
        protected override double GetValue(PlaneAngleMeasure inItem)
        {
            return inItem.Value;
        }
    }
}
