using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Frames
{
    /// <summary>
    /// Reference to a frame object: gives the target's frames.
    /// </summary>
    public interface IFrameReference : ISceneObjectReference, IFrameProviderReference
    {
    }
}
