/*
 * Bit flags naming the kinds of geometry a provider supplies, which can be combined with bitwise
 * OR.
 */
namespace GalriVo.Geometry.Providers
{
    using System;

    [Flags]
    public enum GeometryProviderTypes
    {
        Unknown = 0,
        Axis = 1,
        Direction = 2,
        Plane = 4,
        Point = 8,
        Frame = 16,
        Color = 32,
        Curve2D = 64,
        Curve3D = 128,
        /// <summary>
        /// Curve is 64 + 128 = 192, which sets both curve bits. HasFlag(Curve) needs both bits to
        /// be set, while (value &amp; Curve) != 0 matches either one.
        /// </summary>
        Curve = Curve2D + Curve3D,
        Layer = 256,
    }
}
