/*
 * Declares a scene object that supplies planes and plane references and can return its macro
 * action.
 */
namespace GalriVo.Geometry.Planes
{
    using GalriVo.Geometry.Providers;
    using GalriVo.Geometry.Scenes;

    public interface IPlaneReferenceable : ISceneObject, IPlaneRefProvider, IPlaneProvider
    {
        GalriVo.Base.Macros.IMacroAction GetMacroAction();
    }
}
