using GalriVo.Geometry.Shapes;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Selection for a <see cref="IShapeReference"/>.
	/// </summary>
	public class ShapeSelection3D : Selection3D<IShape, IShapeReference>
	{
		/// <summary>
		/// Gets the shape.
		/// </summary>
		/// <value>The shape.</value>
		public IShapeReference Shape => Reference;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The shape.</param>
		/// <param name="inReference">The reference.</param>
		public ShapeSelection3D(IShape inItem, IShapeReference inReference)
			: base(inItem, inReference) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ShapeSelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The shape.</param>
		/// <param name="inReference">The reference.</param>
		/// <param name="inColor">Color of the in.</param>
		public ShapeSelection3D(IShape inItem, IShapeReference inReference, SelectionColor inColor)
			: base(inItem, inReference, inColor) {}
	}
}
