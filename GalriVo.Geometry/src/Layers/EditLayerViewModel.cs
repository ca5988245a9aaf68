using JetBrains.Annotations;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base;
using GalriVo.Base.Commands;
using GalriVo.Base.UI.Views;
using GalriVo.Geometry.Documents;

namespace GalriVo.Geometry.Layers
{
	/// <summary>
	/// Provides a view model for editing layers.
	/// </summary>
	public sealed class EditLayerViewModel : LayerViewModel
	{
		/// <summary>
		/// Initialize a new instance of the <see cref="EditLayerViewModel" /> class.
		/// </summary>
		public EditLayerViewModel(string inTitle, [NotNull]Layer inLayer)
			: base(inTitle, inLayer)
		{
		}
	}
}
