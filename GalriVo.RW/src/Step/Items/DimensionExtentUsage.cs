/*
 * Two extent usages: Origin 0, which is the default, and Target 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum DimensionExtentUsage
    {
        Origin = 0,
        Target = 1
    }
}
