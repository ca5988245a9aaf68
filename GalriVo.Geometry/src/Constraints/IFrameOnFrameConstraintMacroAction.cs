/*
 * Pair-constraint macro action relating two frames, each chosen by its own ProvidedFrameType,
 * through three offsets and three rotations, all read-write doubles.
 */
using GalriVo.Core.Attributes;
using GalriVo.Base.Macros;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Providers;


namespace GalriVo.Geometry.Constraints
{
    public interface IFrameOnFrameConstraintMacroAction : IPairConstraintMacroAction
    {
        ProvidedFrameType SourceFrameType { get; set; }
        ProvidedFrameType DestinationFrameType { get; set; }

        double XOffset { get; set; }
        double YOffset { get; set; }
        double ZOffset { get; set; }

        double XRotation { get; set; }
        double YRotation { get; set; }
        double ZRotation { get; set; }
    }
}
