/*
 * Returns a frame and also gives a 3D range, its size, through an out parameter.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IGoNearFrameProvider
    {
        Frame GetGoNearFrame(out Range3D outSize);
    }
}
