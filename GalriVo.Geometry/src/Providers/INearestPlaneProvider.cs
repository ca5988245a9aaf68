/*
 * A scene object with a go-near frame and a layer that, given a point, a normal and a maximum
 * angle, returns a plane provider reference.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;
    using GalriVo.Geometry.Scenes;

    public interface INearestPlaneProvider : ISceneObject, IGoNearFrameProvider, ILayerProvider
    {
        IPlaneProviderReference TryGetNearestPlane(Point inPoint, Vector inNormal, double inAngleMax);
    }
}
