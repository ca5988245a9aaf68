/*
 * The root provider contract, which declares as flags the kinds of geometry an implementer
 * supplies.
 */
namespace GalriVo.Geometry.Providers
{
    public interface IGeometryProvider
    {
        GeometryProviderTypes GeometryTypes { get; }
    }
}
