using GalriVo.Base.Documents;
using GalriVo.Base.Geometry;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Micro action.
    /// </summary>
    public interface IGearJointDefinitionMacroAction : ILinkJointDefinitionMacroAction
    {
        /// <summary>
        /// Gets or sets the first angle of the joint.
        /// </summary>
        double FirstAngle { get; set; }

        /// <summary>
        /// Gets or sets the second angle of the joint.
        /// </summary>
        double SecondAngle { get; set; }
    }
}
