using JetBrains.Annotations;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.Layers
{
	/// <summary>
	///   Provides a view model for adding layers.
	/// </summary>
	public sealed class AddLayerViewModel : LayerViewModel
	{
		/// <summary>
		/// Initialize a new instance of the <see cref="AddLayerViewModel" /> class.
		/// </summary>
		public AddLayerViewModel(string inTitle, [NotNull]Layer inLayer)
			: base(inTitle, inLayer)
		{
		}
	}
}
