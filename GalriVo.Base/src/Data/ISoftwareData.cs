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
	/// Software record with the same editing, undo and serialization contracts as the settings
	/// record.
	/// </summary>
	public interface ISoftwareData : IObjectInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable {
		#region Name

		/// <summary>
		/// Get or set the current Name
		/// </summary>
		string Name { get; set; }

		#endregion

		#region Description

		/// <summary>
		/// Get or set the current Description
		/// </summary>
		string Description { get; set; }

		#endregion

	}
}
