/*
 * Three angles: Yaw 0, which is the default, Pitch 1 and Roll 2.
 */
namespace GalriVo.RW.Step.Items
{
    public enum YprEnumeration
    {
        Yaw = 0,
        Pitch = 1,
        Roll = 2
    }
}
