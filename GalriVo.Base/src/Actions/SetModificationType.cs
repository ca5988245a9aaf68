using GalriVo.Core.Attributes;

namespace GalriVo.Base.Actions
{
    /// <summary>
    /// Specifies the type of modification to add or remove an object in a set.
    /// </summary>
    public enum SetModificationType
    {
        /// <summary>
        /// Add is zero and therefore the default value of this enum.
        /// </summary>
        Add,
        Remove
    }
}
