/*
 * A geometry provider that reports, for each plane selector, whether a plane exists and returns it
 * in relative coordinates, unbounded or bounded within tolerances. It also exposes a flag that
 * marks spatial-mapping results.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IPlaneProvider : IGeometryProvider
    {
        bool IsSpatialMappingResult { get; }

        bool HasPlane(ProvidedPlaneType inPlaneType);

        Plane GetRelativePlane(ProvidedPlaneType inPlaneType);

        BoundedPlane GetRelativeBoundedPlane(ProvidedPlaneType inPlaneType, double inLinearTolerance, double inAngularTolerance);
    }
}
