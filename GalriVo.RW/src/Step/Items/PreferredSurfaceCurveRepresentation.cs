/*
 * Three representations numbered 0 to 2; Curve_3d is the zero default.
 */
namespace GalriVo.RW.Step.Items
{
    public enum PreferredSurfaceCurveRepresentation
    {
        Curve_3d = 0,
        Pcurve_S1 = 1,
        Pcurve_S2 = 2
    }
}
