namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// Represents a joinr providing.
    /// </summary>
    public interface IJointDefinitionProvider
    {
        /// <summary>
        /// Determines whether a joint is present.
        /// </summary>
        /// <returns>True if a joint is present, else false.</returns>
        bool HasJoint();

        /// <summary>
        /// Gets the provided joint definition.
        /// </summary>
        JointDefinition JointDefinition { get; }
    }
}
