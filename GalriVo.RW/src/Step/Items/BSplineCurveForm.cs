/*
 * Six curve forms; Unspecified is 5, so an unset field reads Polyline_Form.
 */
namespace GalriVo.RW.Step.Items
{
    public enum BSplineCurveForm
    {
        Polyline_Form = 0,
        Circular_Arc = 1,
        Elliptic_Arc = 2,
        Parabolic_Arc = 3,
        Hyperbolic_Arc = 4,
        Unspecified = 5
    }
}
