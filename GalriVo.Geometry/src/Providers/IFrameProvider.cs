/*
 * A geometry provider that reports whether a frame of the given kind exists and returns it in
 * relative coordinates.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IFrameProvider : IGeometryProvider
    {
        bool HasFrame(ProvidedFrameType inFrameType);

        Frame GetRelativeFrame(ProvidedFrameType inFrameType);
    }
}
