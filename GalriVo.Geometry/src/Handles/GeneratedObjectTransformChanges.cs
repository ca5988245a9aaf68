using System;


namespace GalriVo.Geometry.Handles
{

    /// <summary>
    /// The kind of geometric transformations.
    /// </summary>
    [Flags]
    public enum GeneratedObjectTransformChanges
    {
        /// <summary>
        /// No changes provided.
        /// </summary>
        None = 0,

        /// <summary>
        /// The translation.
        /// </summary>
        Position = 1,

        /// <summary>
        /// The rotation.
        /// </summary>
        Rotation = 2,

        /// <summary>
        /// The scale.
        /// </summary>
        Scale = 4,
    }
}
