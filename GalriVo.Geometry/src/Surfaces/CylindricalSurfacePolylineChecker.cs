/*
 * Specialises the once-periodic polyline check for cylindrical surfaces, passing the surface and
 * both tolerances unchanged to the base.
 */
namespace GalriVo.Geometry.Surfaces
{
    public sealed class CylindricalSurfacePolylineChecker : OncePeriodicSurfacePolylineChecker<CylindricalSurface>
    {
        public CylindricalSurfacePolylineChecker(CylindricalSurface inSurface, double inLinearTolerance, double inAngularTolerance)
            : base(inSurface, inLinearTolerance, inAngularTolerance)
        { }
    }
}
