/*
 * A geometry provider that reports whether it has a layer and returns that layer.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Geometry.Layers;

    public interface ILayerProvider : IGeometryProvider
    {
        bool HasLayer();

        Layer GetLayer();
    }
}
