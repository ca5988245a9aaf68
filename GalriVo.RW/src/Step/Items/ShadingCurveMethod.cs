/*
 * Two methods: Constant_Colour 0, which is the default, and Linear_Colour 1.
 */
namespace GalriVo.RW.Step.Items
{
    public enum ShadingCurveMethod
    {
        Constant_Colour = 0,
        Linear_Colour = 1
    }
}
