using GalriVo.Base.Editables;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Presets
{
    /// <summary>
    /// Defines an editable application presets manager.
    /// </summary>
    public interface IApplicationPresetsManager : IEditable
    {
        /// <summary>
        /// Settable, so the whole presets object can be swapped out between Load and Save.
        /// </summary>
        IApplicationPresets ApplicationPresets { get; set; }

        /// <summary>
        /// Loads this instance.
        /// </summary>
        bool Load();

        /// <summary>
        /// Saves this instance.
        /// </summary>
        bool Save();

		/// <summary>
		/// Sets the preset values back to their default values.
		/// </summary>
        bool Reset { get; set; }
    }
}
