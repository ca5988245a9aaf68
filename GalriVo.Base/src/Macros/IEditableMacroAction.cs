using GalriVo.Core.Logs;
using GalriVo.Base.Editables;
using GalriVo.Base.Data;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Macros
{
    /// <summary>
    /// Represents an editable macro action.
    /// </summary>
    /// <seealso cref="IMacroAction" />
    /// <inheritdoc cref="IMacroAction" />
    public interface IEditableMacroAction : IMacroAction, IReferenceable
    {
        /// <summary>
        /// Gets the editable user name.
        /// </summary>
        string EditableUserName { get; set; }

        /// <summary>
        /// Gets the editable user description.
        /// </summary>
        string EditableUserDescr { get; set; }
    }
}
