using GalriVo.Base;
using GalriVo.Base.Context;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Configurations
{
	/// <summary>
	/// Represents a view model for the <see cref="Configuration"/> class.
	/// </summary>
	public sealed class EditConfigurationViewModel : ConfigurationViewModel
	{
		/// <summary>
		/// Gets a value describing if the Undo/Redo should be triggered.
		/// </summary>
		/// <value><c>true</c> if undo/redo should be anabled, <c>false</c> otherwise.</value>
		protected override bool ManageUndoRedo
		{
			get
			{
				// Edits made through this view model are recorded for undo and redo, unlike view
				// models that leave this off.
				return true;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditConfigurationViewModel"/> class.
		/// </summary>
		/// <param name="inTitle">The view model title.</param>
		/// <param name="inConfiguration">The <see cref="Configuration"/> associated to this view model.</param>
		public EditConfigurationViewModel(string inTitle, Configuration inConfiguration)
			: base(inTitle, inConfiguration)
		{

		}
	}
}
