using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Mapper class representing mapping of <see cref="NullStyle"/> item to text form in STEP-file
    /// </summary>
    class NullStyleMapper : NullStyleBaseMapper<NullStyle, NullStyleEnum>
    {
        protected override void SetNull(NullStyle inItem, NullStyleEnum inNullStyleEnum)
        {
            inItem.Value = inNullStyleEnum;
        }

        protected override NullStyleEnum GetNull(NullStyle inItem)
        {
            return inItem.Value;
        }
    }
}
