using GalriVo.Geometry.Kinematics.Joints;

namespace GalriVo.Geometry.Configurations.States
{
    /// <summary>
    /// Describe a joint state belonging to a configuration.
    /// </summary>
    public interface IJointState : IState
    {
        /// <summary>
        /// Joint definition that contains the parameter to control in the configuration animation.
        /// </summary>
        JointDefinition Joint { get; }
    }
}
