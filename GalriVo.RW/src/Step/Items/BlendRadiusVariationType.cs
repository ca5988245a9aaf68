/*
 * Three blend variations; an unset field reads Linear_Blend, not Unspecified_Blend, which is 2.
 */
namespace GalriVo.RW.Step.Items
{
    public enum BlendRadiusVariationType
    {
        Linear_Blend = 0,
        Cubic_Blend = 1,
        Unspecified_Blend = 2
    }
}
