using GalriVo.Base.Geometry;
using GalriVo.Base.Types;

namespace GalriVo.Geometry
{
  /// <summary>
  /// Interface for macro with a referencable Frame.
  /// </summary>
  public interface IBasicFrameRefMacroAction : IFrameRefMacroAction
  {
    #region Properties

    /// <summary>
    /// Get the Frame
    /// </summary>
    Frame Frame { get; set; }

    #endregion
  }
}
