/*
 * Two report kinds: Measured_Element 0, the default, and Inferior_Quality_Element 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum DetailedReportType
    {
        Measured_Element = 0,
        Inferior_Quality_Element = 1
    }
}
