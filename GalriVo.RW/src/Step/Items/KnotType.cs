/*
 * Four knot types; Unspecified is 3, so an unset field reads Uniform_Knots.
 */
namespace GalriVo.RW.Step.Items
{
    public enum KnotType
    {
        Uniform_Knots = 0,
        Quasi_Uniform_Knots = 1,
        Piecewise_Bezier_Knots = 2,
        Unspecified = 3
    }
}
