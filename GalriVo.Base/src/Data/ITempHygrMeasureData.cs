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
	/// Measure record that carries a temperature and a hygrometry together. It derives from
	/// IMeasureData, not from IObjectInEditable as the other records here do.
	/// </summary>
	public interface ITempHygrMeasureData : IMeasureData, IUndoable, IKnownObject, IWritable, IReadable, ITitleProvider, IDescriptionProvider, INotifyPropertyChanged, IParametersContainer, IViewProvider, IViewModelProvider, IValidatable {
		#region Temperature

		/// <summary>
		/// Get or set the current Temperature
		/// </summary>
		double Temperature { get; set; }

		#endregion

		#region Hygrometry

		/// <summary>
		/// Get or set the current Hygrometry
		/// </summary>
		double Hygrometry { get; set; }

		#endregion

	}
}
