using GalriVo.Base.Geometry.Meshes;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Meshes
{
    /// <summary>
    /// A scene object holding a writable mesh with float values, which can be streamed.
    /// </summary>
    public interface IWritableMeshFSceneObject : IWritableMeshF, IStreamableSceneObject
    {
    }
}
