/*
 * A geometry provider that reports whether it has a color and returns that color.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IColorProvider : IGeometryProvider
    {
        bool HasColor();

        Color GetColor();
    }
}
