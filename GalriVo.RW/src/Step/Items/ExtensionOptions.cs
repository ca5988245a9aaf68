/*
 * Four options prefixed Eo_, numbered 0 to 3; Eo_None is the default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum ExtensionOptions
    {
        Eo_None = 0,
        Eo_Cont = 1,
        Eo_Cont_Right = 2,
        Eo_Cont_Left = 3
    }
}
