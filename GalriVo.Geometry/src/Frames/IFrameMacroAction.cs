using GalriVo.Base.Macros;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Frames
{
    /// <summary>
    /// A macro that has the same content as a frame, 
    /// without the contents that are not serializable.
    /// </summary>
    public interface IFrameMacroAction : ISceneObjectMacroAction
    {
        /// <summary>
        /// Gets the actual scene object based on its current content.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <returns>The actual scene object.</returns>
        ConstructionFrame GetSceneObject(GalriVo.Base.Documents.IDocument inDocument);
    }
}
