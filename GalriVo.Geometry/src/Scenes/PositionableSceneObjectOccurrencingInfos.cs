/*
 * Adds a settable Frame reference to the general occurrencing info it extends.
 */
namespace GalriVo.Geometry.Scenes
{
    using GalriVo.Base.Editables;

    public class PositionableSceneObjectOccurrencingInfos : OccurrencingInfos
    {
        public FrameRef Frame { get; set; }

        public PositionableSceneObjectOccurrencingInfos()
        { }
    }
}
