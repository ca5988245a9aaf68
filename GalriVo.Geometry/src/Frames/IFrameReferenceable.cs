using GalriVo.Base.Macros;
using GalriVo.Geometry.Helpers;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Representations;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Frames
{
    /// <summary>
    /// A referenceable that builds a frame.
    /// </summary>
    public interface IFrameReferenceable : ISceneObject, IPositioningFrameProvider, IFrameProvider, IFrameRefProvider, IGoNearFrameProvider
    {

        /// <summary>
        /// Gets the macro of the object.
        /// </summary>
        /// <returns>The macro.</returns>
        IMacroAction GetMacroAction();
    }
}
