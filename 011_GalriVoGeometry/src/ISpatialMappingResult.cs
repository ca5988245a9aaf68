using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry
{
    /// <summary>
    /// A scene object that results from the spatial mapping of the real environment.
    /// </summary>
    public interface ISpatialMappingResult : ISceneObject
    {
    }
}
