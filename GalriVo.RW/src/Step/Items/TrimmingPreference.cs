/*
 * Three preferences; Unspecified is 2, so unset fields read Cartesian.
 */
namespace GalriVo.RW.Step.Items
{
    public enum TrimmingPreference
    {
        Cartesian = 0,
        Parameter = 1,
        Unspecified = 2
    }
}
