/*
 * Two statistic kinds, 0 and 1; Number_Of_Inspected_Instances is the default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum StatisticalValueType
    {
        Number_Of_Inspected_Instances = 0,
        Number_Of_Quality_Defects_Detected = 1
    }
}
