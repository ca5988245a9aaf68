using GalriVo.RW.Step.Items;

namespace GalriVo.RW.Step.ItemMappers
{
    /// <summary>
    /// Mapper class representing mapping of <see cref="ValueFormatTypeQualifier"/> item to text form in STEP-file
    /// </summary>
    class ValueFormatTypeQualifierMapper : ValueFormatTypeQualifierBaseMapper<ValueFormatTypeQualifier>
    {
        protected override void SetFormatType(ValueFormatTypeQualifier inItem, string inFormatType)
        {
            inItem.FormatType = inFormatType;
        }

        protected override string GetFormatType(ValueFormatTypeQualifier inItem)
        {
            return inItem.FormatType;
        }
    }
}
