using GalriVo.Base.Editables;
using GalriVo.Geometry.Macros;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Represents a planar definition action.
    /// </summary>
    public interface IPlanarJointDefinitionMacroAction : IPairJointDefinitionMacroAction
    {
        /// <summary>
        /// Gets or sets the plane identifier.
        /// </summary>
        IReferenceableIdentifier PlaneIdentifier { get; set; }
    }
}
