using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Selection for a <see cref="IPlaneProviderReference"/>.
	/// </summary>
	public class PlaneSelection3D : Selection3D<ISceneObject, IPlaneProviderReference>
	{
		/// <summary>
		/// Gets the plane.
		/// </summary>
		/// <value>The plane.</value>
		public IPlaneProviderReference Plane => Reference;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PlaneSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The scene object.</param>
		/// <param name="inReference">The plane.</param>
		public PlaneSelection3D(ISceneObject inItem, IPlaneProviderReference inReference)
			: base(inItem, inReference) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="PlaneSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The scene object.</param>
		/// <param name="inReference">The plane.</param>
		/// <param name="inColor">Color of the in.</param>
		public PlaneSelection3D(ISceneObject inItem, IPlaneProviderReference inReference, SelectionColor inColor)
			: base(inItem, inReference, inColor) {}
	}
}
