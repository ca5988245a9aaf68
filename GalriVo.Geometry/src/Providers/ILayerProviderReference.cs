/*
 * A reference to a layer provider that exposes the layer reference provider behind it.
 */
namespace GalriVo.Geometry.Providers
{
    public interface ILayerProviderReference : ILayerProvider, IProviderReference
    {
        ILayerRefProvider LayerRefProvider { get; }
    }
}
