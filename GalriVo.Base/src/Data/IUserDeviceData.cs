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
	/// Device record for a user. Id is a string, so it is compared by its text and not by any
	/// parsed form.
	/// </summary>
	public interface IUserDeviceData : IObjectInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable {
		#region FriendlyName

		/// <summary>
		/// Get or set the current FriendlyName
		/// </summary>
		string FriendlyName { get; set; }

		#endregion

		#region Id

		/// <summary>
		/// Get or set the current Id
		/// </summary>
		string Id { get; set; }

		#endregion

		#region OperatingSystem

		/// <summary>
		/// Get or set the current OperatingSystem
		/// </summary>
		string OperatingSystem { get; set; }

		#endregion

	}
}
