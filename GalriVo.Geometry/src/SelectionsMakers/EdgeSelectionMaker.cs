using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Uses to make a selection in Viewport3D of an edge.
	/// 
	/// Note that Viewport3D don't handle edges.
	/// </summary>
	public sealed class EdgeSelectionMaker : SelectionMaker<IWithFacesShape, IEdgeProviderReference, EdgeSelection3D> {
		// ---------------------------------------------------
		public static readonly EdgeSelectionMaker Default = new EdgeSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public EdgeSelectionMaker() {}

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public EdgeSelectionMaker(CreateSelectionFromHitDelegate<EdgeSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) {}
		
		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public EdgeSelectionMaker(ISelectionMakerDecorator<EdgeSelection3D> inDecorator) : base(inDecorator) {}

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public EdgeSelectionMaker(EdgeSelectionMaker inEdgeSelectionMaker) : base(inEdgeSelectionMaker) {}

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Edges;

		// ---------------------------------------------------
		public override SelectionMaker<IWithFacesShape, IEdgeProviderReference, EdgeSelection3D> Clone() {
			// The clone is built through the copy constructor, so the new maker starts with this
			// maker's settings.
			return new EdgeSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection ... Use by Viewport3D internally, shouldn't be used.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override EdgeSelection3D GenerateSelection(Hit inHit, IWithFacesShape inSelectedObject, IEdgeProviderReference inReference) {
			// The edge reference is paired with the shape that owns it, so the selection points to
			// that edge on that shape.
			return new EdgeSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
