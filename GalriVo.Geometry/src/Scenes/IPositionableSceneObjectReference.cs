using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Defines the interface for reference to a positionable scene object.
    /// </summary>
    public interface IPositionableSceneObjectReference :
        // core
        ISceneObjectReference,
        // derived
        ILayerProviderReference
    {
        /// <summary>
        /// Gets the referenced scene.
        /// </summary>
        IPositionableSceneObject PositionableSceneObject { get; }
    }
}
