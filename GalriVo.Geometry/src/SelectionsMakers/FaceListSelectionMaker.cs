using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Uses to make a selection in Viewport3D of a list of faces.
	/// 
	/// Note that Viewport3D don't handle list of faces.
	/// </summary>
	public sealed class FaceListSelectionMaker : SelectionMaker<IWithFacesShape, IFaceProviderReference, FaceSelection3D> {
		// ---------------------------------------------------
		public static readonly FaceListSelectionMaker Default = new FaceListSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public FaceListSelectionMaker() {}

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public FaceListSelectionMaker(CreateSelectionFromHitDelegate<FaceSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) {}

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public FaceListSelectionMaker(ISelectionMakerDecorator<FaceSelection3D> inDecorator) : base(inDecorator) {}

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public FaceListSelectionMaker(FaceListSelectionMaker inFaceListSelectionMaker) : base(inFaceListSelectionMaker) {}

		/// <summary>
		/// Only face hits are accepted here, so hits on edges or points of the same shape never
		/// reach GenerateSelection.
		/// </summary>
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Faces;

		// ---------------------------------------------------
		public override SelectionMaker<IWithFacesShape, IFaceProviderReference, FaceSelection3D> Clone() {
			// The copy constructor passes this instance on, so the clone keeps the same settings,
			// and it stays a FaceListSelectionMaker rather than only the base type.
			return new FaceListSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection ... Use by Viewport3D internally, shouldn't be used.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override FaceSelection3D GenerateSelection(Hit inHit, IWithFacesShape inSelectedObject, IFaceProviderReference inReference) {
			// Color is read at creation time, so a selection that already exists keeps the colour
			// it was made with.
			return new FaceSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
