/*
 * A geometry provider that reports whether a point of the given kind exists and returns it in
 * relative coordinates.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IPointProvider : IGeometryProvider
    {
        bool HasPoint(ProvidedPointType inPointType);

        Point GetRelativePoint(ProvidedPointType inPointType);
    }
}
