/*
 * A reference to a point provider that adds the absolute-coordinate point for a selector.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IPointProviderReference : IPointProvider, IProviderReference
    {
        IPointRefProvider PointRefProvider { get; }

        Point GetAbsolutePoint(ProvidedPointType inPointType);
    }
}
