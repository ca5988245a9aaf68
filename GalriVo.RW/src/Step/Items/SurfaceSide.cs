/*
 * Three sides numbered 0 to 2; Positive is the zero default and Both is 2.
 */
namespace GalriVo.RW.Step.Items
{
    public enum SurfaceSide
    {
        Positive = 0,
        Negative = 1,
        Both = 2
    }
}
