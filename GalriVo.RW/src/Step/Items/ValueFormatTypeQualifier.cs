/*
 * Value qualifier carrying a format type string, null until assigned.
 */
namespace GalriVo.RW.Step.Items
{
    public class ValueFormatTypeQualifier : ValueQualifier
    {
        public string FormatType { get; set; }

        public ValueFormatTypeQualifier()
        {
            FormatType = null;
        }
    }
}
