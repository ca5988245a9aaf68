/*
 * A reference to a frame provider that adds the absolute-coordinate frame for a selector.
 */
namespace GalriVo.Geometry.Providers
{
    using GalriVo.Base.Geometry;

    public interface IFrameProviderReference : IFrameProvider, IProviderReference
    {
        IFrameRefProvider FrameRefProvider { get; }

        Frame GetAbsoluteFrame(ProvidedFrameType inFrameType);
    }
}
