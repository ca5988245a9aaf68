using System;
using GalriVo.Core.Logs;
using GalriVo.Base.Editables;
using GalriVo.Base.Data;

namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Represents a specific macro action item related to a certain domain.
    /// </summary>
    /// <inheritdoc cref="IReferenceableMacroAction" />
    /// <seealso cref="IReferenceableMacroAction" />
    public interface IIdentifiableMacroAction : IReferenceableMacroAction
    {
        /// <summary>
        /// Gets the item identifier for display purpose in the UI.
        /// (eg. Wall, Room, Balcony, etc.)
        /// </summary>
        Guid Identifier { get; set; }
    }
}
