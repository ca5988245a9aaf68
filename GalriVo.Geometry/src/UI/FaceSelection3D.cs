using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Selection for a <see cref="IFaceProviderReference"/>.
	/// </summary>
	public class FaceSelection3D : Selection3D<IWithFacesShape, IFaceProviderReference>
	{
		/// <summary>
		/// Gets the provider face.
		/// </summary>
		/// <value>The face.</value>
		public IFaceProviderReference Face => Reference;

		/// <summary>
		/// Initializes a new instance of the <see cref="FaceSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The shape.</param>
		/// <param name="inReference">The face.</param>
		/// <param name="inColor">Color of the in.</param>
		public FaceSelection3D(IWithFacesShape inItem, IFaceProviderReference inReference, SelectionColor inColor)
			: base(inItem, inReference, inColor) {}
	}
}
