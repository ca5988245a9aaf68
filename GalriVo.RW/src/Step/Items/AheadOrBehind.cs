/*
 * Three values, Ahead 0, Exact 1 and Behind 2; the default is Ahead.
 */
namespace GalriVo.RW.Step.Items
{
    public enum AheadOrBehind
    {
        Ahead = 0,
        Exact = 1,
        Behind = 2
    }
}
