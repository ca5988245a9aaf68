using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Selection for a <see cref="IPointProviderReference"/>.
	/// </summary>
	public class PointSelection3D : Selection3D<ISceneObject, IPointProviderReference>
	{
		/// <summary>
		/// Gets the provider point.
		/// </summary>
		/// <value>The point.</value>
		public IPointProviderReference Point => Reference;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PointSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The scene object.</param>
		/// <param name="inReference">The point.</param>
		public PointSelection3D(ISceneObject inItem, IPointProviderReference inReference)
			: base(inItem, inReference) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PointSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The scene object.</param>
		/// <param name="inReference">The point.</param>
		/// <param name="inColor">Color of the in.</param>
		public PointSelection3D(ISceneObject inItem, IPointProviderReference inReference, SelectionColor inColor)
			: base(inItem, inReference, inColor) {}
	}
}
