using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Points
{
    /// <summary>
    /// Reference to a point object: gives the target's points.
    /// </summary>
    public interface IPointReference : ISceneObjectReference, IPointProviderReference
    {
    }
}
