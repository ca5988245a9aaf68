using GalriVo.Base;
using GalriVo.Base.Editables;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Geometry;
using GalriVo.Base.Extensions;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Layers
{
	/// <summary>
	/// Provides a base view model for layers.
	/// </summary>
	public abstract class LayerViewModel : EditableViewModel<Layer>
	{
		/// <summary>
		/// Initialize a new instance of the <see cref="LayerViewModel" /> class.
		/// </summary>
		protected LayerViewModel(string inTitle, Layer inLayer)
			: base(inTitle, inLayer)
		{
		}
	}
}
