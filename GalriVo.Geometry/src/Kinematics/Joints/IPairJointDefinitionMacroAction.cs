using GalriVo.Base.Geometry;
using GalriVo.Geometry.Macros;
using System;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Represents an action from a pair joint definition.
    /// </summary>
    public interface IPairJointDefinitionMacroAction : IJointDefinitionMacroAction
    {
        /// <summary>
        /// Gets or sets the first rigid group identifier.
        /// </summary>
        /// <remarks>Must be at index zero.</remarks>
        Guid FirstRigidGroupIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the second rigid group identifier.
        /// </summary>
        /// <remarks>Must be at index one.</remarks>
        Guid SecondRigidGroupIdentifier { get; set; }
    }
}
