/*
 * A geometry provider that returns a unit direction for a selector and gives the origin it starts
 * from through an out parameter.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IDirectionProvider : IGeometryProvider
    {
        bool HasDirection(ProvidedDirectionType inDirectionType);

        UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin);
    }
}
