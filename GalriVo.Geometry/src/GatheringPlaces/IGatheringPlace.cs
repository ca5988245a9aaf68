using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.GatheringPlaces
{
    /// <summary>
    /// A positionable place in the scene where users gather.
    /// </summary>
    public interface IGatheringPlace : IPositionableSceneObject
    {
    }
}
