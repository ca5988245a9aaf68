using System;

namespace GalriVo.Geometry.Handles
{
    /// <summary>
    /// The kind of generated object contents changes.
    /// </summary>
    [Flags]
    public enum GeneratedObjectContentsChanges
    {
        /// <summary>
        /// No changes provided.
        /// </summary>
        None = 0,

        /// <summary>
        /// The mesh.
        /// </summary>
        Mesh = 1,

        /// <summary>
        /// The material.
        /// </summary>
        Material = 2,

        /// <summary>
        /// The texture.
        /// </summary>
        Texture = 4,

        /// <summary>
        /// All changes provided.
        /// </summary>
        All = Mesh | Material | Texture
    }
}
