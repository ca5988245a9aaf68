using System;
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
	/// Licence file record for a user. File holds the whole content as a byte array, and
	/// CreationDate is a plain DateTime with no stated kind.
	/// </summary>
	public interface IUserLicenseFileData : IObjectInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable {
		#region Name

		/// <summary>
		/// Get or set the current Name
		/// </summary>
		string Name { get; set; }

		#endregion

		#region CreationDate

		/// <summary>
		/// Get or set the current CreationDate
		/// </summary>
		DateTime CreationDate { get; set; }

		#endregion

		#region File

		/// <summary>
		/// Get or set the current File
		/// </summary>
		byte[] File { get; set; }

		#endregion

	}
}
