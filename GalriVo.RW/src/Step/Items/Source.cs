/*
 * Three values; an unset field reads Made, not Not_Known, which is 2.
 */
namespace GalriVo.RW.Step.Items
{
    public enum Source
    {
        Made = 0,
        Bought = 1,
        Not_Known = 2
    }
}
