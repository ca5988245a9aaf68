/*
 * Eleven surface forms numbered 0 to 10; Unspecified comes last at 10, so an unset field reads
 * Plane_Surf, not Unspecified.
 */
namespace GalriVo.RW.Step.Items
{
    public enum BSplineSurfaceForm
    {
        Plane_Surf = 0,
        Cylindrical_Surf = 1,
        Conical_Surf = 2,
        Spherical_Surf = 3,
        Toroidal_Surf = 4,
        Surf_Of_Revolution = 5,
        Ruled_Surf = 6,
        Generalised_Cone = 7,
        Quadric_Surf = 8,
        Surf_Of_Linear_Extrusion = 9,
        Unspecified = 10
    }
}
