using GalriVo.Base.Geometry;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Micro Action.
    /// </summary>
    public interface IJointDefinitionMacroAction : ISceneObjectMacroAction
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the position at which the joint is displayed. The pair, link, gear and
        /// planar joint actions inherit it.
        /// </summary>
        Point DisplayPosition { get; set; }
    }
}
