/*
 * Three offset types numbered 0 to 2; Curve_2d_Offset is the default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum ParallelOffsetType
    {
        Curve_2d_Offset = 0,
        Curve_3d_Offset = 1,
        Surface_Offset = 2
    }
}
