/*
 * The point counterpart of the plane contract: a scene object supplying points and point
 * references, with a macro action.
 */
namespace GalriVo.Geometry.Points
{
    using GalriVo.Base.Macros;
    using GalriVo.Geometry.Providers;
    using GalriVo.Geometry.Scenes;

    public interface IPointReferenceable : ISceneObject, IPointRefProvider, IPointProvider
    {
        IMacroAction GetMacroAction();
    }
}
