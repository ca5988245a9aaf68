using GalriVo.Base.Editables;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Defines the interface for a reference to a scene object.
    /// </summary>
    public interface ISceneObjectReference :
        // core
        IIdentifiableReference,
        // derived
        ILayerProviderReference
    {
        /// <summary>
        /// Gets the referenced scene object.
        /// </summary>
        ISceneObject SceneObject { get; }
    }
}
