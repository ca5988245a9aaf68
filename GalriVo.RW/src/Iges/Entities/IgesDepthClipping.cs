/*
 * Bit flags for depth clipping; FrontAndBackClipping, 0b0011, equals BackClipping | FrontClipping.
 */
namespace GalriVo.RW.Iges.Entities
{
    [System.Flags]
    public enum IgesDepthClipping
    {
        None = 0b0000,
        BackClipping = 0b0001,
        FrontClipping = 0b0010,
        FrontAndBackClipping = 0b0011
    }
}
