using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Selection for a <see cref="IAxisProviderReference"/>.
	/// </summary>
	public class AxisSelection3D : Selection3D<ISceneObject, IAxisProviderReference>
	{
		/// <summary>
		/// Gets the axis.
		/// </summary>
		/// <value>The axis.</value>
		public IAxisProviderReference Axis => Reference;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AxisSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The scene object.</param>
		/// <param name="inReference">The in axis.</param>
		public AxisSelection3D(ISceneObject inItem, IAxisProviderReference inReference)
			: base(inItem, inReference) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AxisSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The scene object.</param>
		/// <param name="inReference">The in axis.</param>
		/// <param name="inColor">Color of the in.</param>
		public AxisSelection3D(ISceneObject inItem, IAxisProviderReference inReference, SelectionColor inColor)
			: base(inItem, inReference, inColor) {}
	}
}
