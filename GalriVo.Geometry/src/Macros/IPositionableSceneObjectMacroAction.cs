/*
 * Scene object macro action that also carries a frame macro action.
 */
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;

namespace GalriVo.Geometry.Macros
{
    public interface IPositionableSceneObjectMacroAction : ISceneObjectMacroAction
    {
        IFrameRefMacroAction FrameMacroAction { get; set; }
    }
}
