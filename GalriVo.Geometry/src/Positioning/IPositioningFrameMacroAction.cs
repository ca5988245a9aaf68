/*
 * A frame-reference macro action that stores an original frame, a current frame and the list of
 * constraint macro actions tied to it.
 */
namespace GalriVo.Geometry.Positioning
{
    using GalriVo.Geometry.Constraints;
    using GalriVo.Geometry.Frames;
    using System.Collections.Generic;

    public interface IPositioningFrameMacroAction : IFrameRefMacroAction
    {
        GalriVo.Base.Geometry.Frame OriginalFrame { get; set; }

        GalriVo.Base.Geometry.Frame Frame { get; set; }

        List<IConstraintMacroAction> ConstraintMacroActions { get; set; }
    }
}
