using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Axes
{
    /// <summary>
    /// Reference to an axis object: gives the target's axes and directions.
    /// </summary>
    public interface IAxisReference : ISceneObjectReference, IAxisProviderReference, IDirectionProviderReference
    {
    }
}
