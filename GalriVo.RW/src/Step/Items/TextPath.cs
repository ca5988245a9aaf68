/*
 * Four text paths numbered 0 to 3; Left is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum TextPath
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3
    }
}
