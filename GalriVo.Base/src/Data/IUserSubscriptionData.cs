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
	/// Subscription record that can also be displayed as a licence. Deadline and Revoked are
	/// separate fields, so code that checks validity must look at both. LicenseId is a Guid, while
	/// PurchaserId is an int.
	/// </summary>
	public interface IUserSubscriptionData : IDisplayableLicense, IObjectInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable {
		#region LicenseId

		/// <summary>
		/// Get or set the current LicenseId
		/// </summary>
		Guid LicenseId { get; set; }

		#endregion

		#region PurchaserId

		/// <summary>
		/// Get or set the current PurchaserId
		/// </summary>
		int PurchaserId { get; set; }

		#endregion

		#region Product

		/// <summary>
		/// Get or set the current Product
		/// </summary>
		string Product { get; set; }

		#endregion

		#region Features

		/// <summary>
		/// Get or set the current Features
		/// </summary>
		string Features { get; set; }

		#endregion

		#region Deadline

		/// <summary>
		/// Get or set the current Deadline
		/// </summary>
		DateTime Deadline { get; set; }

		#endregion

		#region DeviceId

		/// <summary>
		/// Get or set the current DeviceId
		/// </summary>
		string DeviceId { get; set; }

		#endregion

		#region Revoked

		/// <summary>
		/// Get or set the current Revoked
		/// </summary>
		bool Revoked { get; set; }

		#endregion

	}
}
