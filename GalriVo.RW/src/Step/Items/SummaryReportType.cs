/*
 * Five report types numbered 0 to 4; Unspecified is zero, so unset fields read Unspecified.
 */
namespace GalriVo.RW.Step.Items
{
    public enum SummaryReportType
    {
        Unspecified = 0,
        Conclusion_Only = 1,
        Number_Of_Quality_Defects = 2,
        Number_Of_Inspections_And_Conclusion = 3,
        Full_Statistics = 4
    }
}
