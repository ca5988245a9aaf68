/*
 * A scene-object macro action narrowed to points, which yields a construction point for a given
 * document.
 */
namespace GalriVo.Geometry.Points
{
    using GalriVo.Base.Documents;
    using GalriVo.Base.Macros;
    using GalriVo.Geometry.Macros;

    public interface IPointMacroAction : ISceneObjectMacroAction
    {
        ConstructionPoint GetSceneObject(IDocument inDocument);
    }
}
