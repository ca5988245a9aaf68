/*
 * Holds only Null = 0, so any unset field of this type equals Null.
 */
namespace GalriVo.RW.Step.Items
{
    public enum NullStyleEnum
    {
        Null = 0
    }
}
