using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Mapper class representing mapping of <see cref="VolumeMeasure"/> item to text form in STEP-file
    /// </summary>
    class VolumeMeasureMapper : VolumeMeasureBaseMapper<VolumeMeasure>
    {
        protected override void SetValue(VolumeMeasure inItem, double inValue)
        {
            inItem.Value = inValue;
        }

        protected override double GetValue(VolumeMeasure inItem)
        {
            return inItem.Value;
        }
    }
}
