/*
 * Four interpolation types numbered 0 to 3; Undefined_Interpolation_Type is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum InterpolationType
    {
        Undefined_Interpolation_Type = 0,
        Discontinuous_Interpolation_Type = 1,
        Synchronous_Interpolation_Type = 2,
        Linear_Interpolation_Type = 3
    }
}
