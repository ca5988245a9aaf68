using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Planes
{
    /// <summary>
    /// Reference to a plane object: gives the target's planes.
    /// </summary>
    public interface IPlaneReference : ISceneObjectReference, IPlaneProviderReference
    {
    }
}
