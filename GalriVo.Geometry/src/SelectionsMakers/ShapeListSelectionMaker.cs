using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Uses to make a selection in Viewport3D of a list of shapes.
	/// </summary>
	public sealed class ShapeListSelectionMaker : SelectionMaker<IShape, IShapeReference, ShapeSelection3D> {
		// ---------------------------------------------------
		public static readonly ShapeListSelectionMaker Default = new ShapeListSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ShapeListSelectionMaker() {}

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public ShapeListSelectionMaker(CreateSelectionFromHitDelegate<ShapeSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) {}

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public ShapeListSelectionMaker(ISelectionMakerDecorator<ShapeSelection3D> inDecorator) : base(inDecorator) {}

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public ShapeListSelectionMaker(ShapeListSelectionMaker inShapeListSelectionMaker) : base(inShapeListSelectionMaker) {}

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Shapes;

		// ---------------------------------------------------
		public override SelectionMaker<IShape, IShapeReference, ShapeSelection3D> Clone() {
			// The copy constructor keeps the source's settings, so the clone behaves the same
			// until one of them is changed.
			return new ShapeListSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection ... Use by Viewport3D internally, shouldn't be used.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override ShapeSelection3D GenerateSelection(Hit inHit, IShape inSelectedObject, IShapeReference inReference) {
			// Hits on sub-parts such as faces or edges are not accepted here, so the selection
			// always refers to a whole shape.
			return new ShapeSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
