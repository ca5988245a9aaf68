/*
 * Two values: Curves 0, which is the default, and Area 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum CurvesOrArea
    {
        Curves = 0,
        Area = 1
    }
}
