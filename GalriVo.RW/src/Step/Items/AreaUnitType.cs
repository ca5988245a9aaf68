/*
 * Three area unit types numbered 0 to 2; Circular is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum AreaUnitType
    {
        Circular = 0,
        Rectangular = 1,
        Square = 2
    }
}
