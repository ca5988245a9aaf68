/*
 * Seven marker shapes numbered 0 to 6; Dot is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum MarkerType
    {
        Dot = 0,
        X = 1,
        Plus = 2,
        Asterisk = 3,
        Ring = 4,
        Square = 5,
        Triangle = 6
    }
}
