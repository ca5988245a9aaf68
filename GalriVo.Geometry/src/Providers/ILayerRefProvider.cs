using System.Collections.Generic;
using GalriVo.Geometry.Layers;

namespace GalriVo.Geometry.Providers
{
  /// <summary>
  /// Interface for providing a list of layer
  /// </summary>
  public interface ILayerRefProvider
  {
    #region Methods
    /// <summary>
    /// Returns a list of all layerReferences
    /// </summary>
    /// <returns></returns>
    List<LayerReference> GetLayerReferenceList();
    #endregion
  }
}
