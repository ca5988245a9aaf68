/*
 * Four transition codes numbered 0 to 3; Discontinuous is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum TransitionCode
    {
        Discontinuous = 0,
        Continuous = 1,
        Cont_Same_Gradient = 2,
        Cont_Same_Gradient_Same_Curvature = 3
    }
}
