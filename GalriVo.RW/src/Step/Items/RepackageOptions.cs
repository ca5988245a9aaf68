/*
 * Three options prefixed Ro_, numbered 0 to 2; Ro_Nochange is the default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum RepackageOptions
    {
        Ro_Nochange = 0,
        Ro_Wrap_As_Tuple = 1,
        Ro_Unwrap_Tuple = 2
    }
}
