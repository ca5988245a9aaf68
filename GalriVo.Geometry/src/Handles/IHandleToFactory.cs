using GalriVo.Core.Types;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Handles
{
    /// <summary>
    /// Represents a specialized factory to encapsulate a scene object as a generated object.
    /// </summary>
    public interface IHandleToFactory : IFactory
    {
        /// <summary>
        /// Creates the handle to instance.
        /// </summary>
        /// <param name="inScene">The scene.</param>
        /// <param name="inSceneObject">The scene object.</param>
        /// <returns>Creates a new handle to.</returns>
        IHandleTo CreateHandleToInstance(IScene inScene, ISceneObject inSceneObject);
    }
}
