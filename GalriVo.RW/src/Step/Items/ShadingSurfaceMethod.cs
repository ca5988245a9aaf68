/*
 * Four shading methods numbered 0 to 3; Constant_Shading is the default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum ShadingSurfaceMethod
    {
        Constant_Shading = 0,
        Colour_Shading = 1,
        Dot_Shading = 2,
        Normal_Shading = 3
    }
}
