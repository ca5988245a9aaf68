using GalriVo.Base.Documents;
using GalriVo.Base.Macros;
using GalriVo.Base.Types;

namespace GalriVo.Geometry
{
  /// <summary>
  /// Interface for macro with a referencable Frame.
  /// </summary>
  public interface IFrameRefMacroAction : IReferenceableMacroAction, IDisplayable
  {
    #region Methods

    /// <summary>
    /// Builds a FrameRef for this macro's frame within the given document.
    /// </summary>
    FrameRef CreateFrameRef(IDocument inDocument);

    #endregion
  }
}
