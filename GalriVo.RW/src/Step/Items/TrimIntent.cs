/*
 * Five intents; Unspecified is 3, so an unset field reads Blind.
 */
namespace GalriVo.RW.Step.Items
{
    public enum TrimIntent
    {
        Blind = 0,
        Offset = 1,
        Through_All = 2,
        Unspecified = 3,
        Up_To_Next = 4
    }
}
