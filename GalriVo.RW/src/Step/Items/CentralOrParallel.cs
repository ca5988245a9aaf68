/*
 * Two values: Central 0, which is the default, and Parallel 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum CentralOrParallel
    {
        Central = 0,
        Parallel = 1
    }
}
