using GalriVo.Base.Geometry;
using GalriVo.Base.Types;
using GalriVo.Geometry.Handles;
using System.IO;

namespace GalriVo.Geometry.Scenes
{
    /// <summary>
    /// Defines the interface for a streamable scene object.
    /// </summary>
    public interface IStreamableSceneObject :
        // core
        ISceneObject
    {
        /// <summary>
        /// Gets the length.
        /// </summary>
        long Length { get; }
        
        /// <summary>
        /// Gets the stream.
        /// </summary>
        Stream GetStream();
    }
}
