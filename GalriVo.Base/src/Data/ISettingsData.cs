using System.ComponentModel;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UI.Views;
using GalriVo.Base.UndoRedo;

namespace GalriVo.Base.Data {
	/// <summary>
	/// Settings record that can be edited, undone, serialized and validated. Serialization holds
	/// the settings as a string, so its format is set by whoever writes it.
	/// </summary>
	public interface ISettingsData : IObjectInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable {
		#region Name

		/// <summary>
		/// Get or set the current Name
		/// </summary>
		string Name { get; set; }

		#endregion

		#region Serialization

		/// <summary>
		/// Get or set the current Serialization
		/// </summary>
		string Serialization { get; set; }

		#endregion

	}
}
