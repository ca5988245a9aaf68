using GalriVo.Geometry.Positioning;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Provides methods for a <see cref="IStreamableSceneObject"/>.
    /// </summary>
    public interface IStreamableSceneObjectProvider
    {
		/// <summary>
		/// Gets the streamable scene object.
		/// </summary>
        IStreamableSceneObject Streamable { get; }
    }
}
