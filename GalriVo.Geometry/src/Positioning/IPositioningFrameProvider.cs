/*
 * Exposes four positioning frames, one for each pairing of relative or absolute with plain or
 * display; implementers decide how each one is computed.
 */
namespace GalriVo.Geometry.Positioning
{
    using GalriVo.Base.Geometry;

    public interface IPositioningFrameProvider
    {
        Frame PositioningFrame { get; }

        Frame DisplayPositioningFrame { get; }

        Frame AbsolutePositioningFrame { get; }

        Frame AbsoluteDisplayPositioningFrame { get; }
    }
}
