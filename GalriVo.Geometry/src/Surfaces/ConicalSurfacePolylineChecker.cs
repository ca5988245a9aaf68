/*
 * Specialises the once-periodic polyline check for conical surfaces, passing the surface and both
 * tolerances unchanged to the base.
 */
namespace GalriVo.Geometry.Surfaces
{
    public sealed class ConicalSurfacePolylineChecker : OncePeriodicSurfacePolylineChecker<ConicalSurface>
    {
        public ConicalSurfacePolylineChecker(ConicalSurface inSurface, double inLinearTolerance, double inAngularTolerance)
            : base(inSurface, inLinearTolerance, inAngularTolerance)
        { }
    }
}
