namespace GalriVo.Geometry.Kinematics
{
    /// <summary>
    /// Provides rigid group definition.
    /// </summary>
    public interface IRigidGroupDefinitionProvider
    {
        /// <summary>
        /// Determines whether a rigid group is provided.
        /// </summary>
        /// <returns>True if a rigid group is provided, else false.</returns>
        bool HasRigidGroup();

        /// <summary>
        /// Gets the provided rigid group definition.
        /// </summary>
        RigidGroupDefinition RigidGroupDefinition { get; }
    }
}
