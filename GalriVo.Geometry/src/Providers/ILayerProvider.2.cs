using GalriVo.Geometry.Layers;

namespace GalriVo.Geometry.Providers
{
  /// <summary>
  /// Interface for providing a layer
  /// </summary>
  public interface ILayerProvider
  {
    #region Methods
    /// <summary>
    /// Returns a layer for a given layerReference
    /// </summary>
    /// <returns></returns>
    Layer GetLayer(LayerReference layerReference);
    #endregion
  }
}
