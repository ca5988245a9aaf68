/*
 * Three relators numbered 0 to 2; Equal is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum AngleRelator
    {
        Equal = 0,
        Large = 1,
        Small = 2
    }
}
