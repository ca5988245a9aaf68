/*
 * Four modifier types numbered 0 to 3; Circular_Or_Cylindrical is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum DatumReferenceModifierType
    {
        Circular_Or_Cylindrical = 0,
        Distance = 1,
        Projected = 2,
        Spherical = 3
    }
}
