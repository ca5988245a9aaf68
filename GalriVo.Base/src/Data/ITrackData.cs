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
	/// Metadata for one audio track. Year, TrackId and BeatsPerMinute are plain ints, so a value of
	/// 0 cannot be told apart from one that was never set. Everything else is free text, which may
	/// be null or empty.
	/// </summary>
	public interface ITrackData : IObjectInEditable, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable {
		#region Title

		/// <summary>
		/// Get or set the current Title
		/// </summary>
		string Title { get; set; }

		#endregion

		#region Subtitle

		/// <summary>
		/// Get or set the current Subtitle
		/// </summary>
		string Subtitle { get; set; }

		#endregion

		#region Year

		/// <summary>
		/// Get or set the current Year
		/// </summary>
		int Year { get; set; }

		#endregion

		#region TrackId

		/// <summary>
		/// Get or set the current TrackId
		/// </summary>
		int TrackId { get; set; }

		#endregion

		#region Publisher

		/// <summary>
		/// Get or set the current Publisher
		/// </summary>
		string Publisher { get; set; }

		#endregion

		#region Genre

		/// <summary>
		/// Get or set the current Genre
		/// </summary>
		string Genre { get; set; }

		#endregion

		#region FileOwner

		/// <summary>
		/// Get or set the current FileOwner
		/// </summary>
		string FileOwner { get; set; }

		#endregion

		#region Encoder

		/// <summary>
		/// Get or set the current Encoder
		/// </summary>
		string Encoder { get; set; }

		#endregion

		#region EncodingSettings

		/// <summary>
		/// Get or set the current EncodingSettings
		/// </summary>
		string EncodingSettings { get; set; }

		#endregion

		#region CustomText

		/// <summary>
		/// Get or set the current CustomText
		/// </summary>
		string CustomText { get; set; }

		#endregion

		#region Copyright

		/// <summary>
		/// Get or set the current Copyright
		/// </summary>
		string Copyright { get; set; }

		#endregion

		#region Conductor

		/// <summary>
		/// Get or set the current Conductor
		/// </summary>
		string Conductor { get; set; }

		#endregion

		#region Band

		/// <summary>
		/// Get or set the current Band
		/// </summary>
		string Band { get; set; }

		#endregion

		#region Album

		/// <summary>
		/// Get or set the current Album
		/// </summary>
		string Album { get; set; }

		#endregion

		#region BeatsPerMinute

		/// <summary>
		/// Get or set the current BeatsPerMinute
		/// </summary>
		int BeatsPerMinute { get; set; }

		#endregion

	}
}
