using System;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Micro action.
    /// </summary>
    public interface ILinkJointDefinitionMacroAction : IJointDefinitionMacroAction
    {
        /// <summary>
        /// Gets or sets the first joint identifier.
        /// </summary>
        Guid FirstJointIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the second joint identifier.
        /// </summary>
        Guid SecondJointIdentifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the link is reversed.
        /// </summary>
        bool IsReversed { get; set; }
    }
}
