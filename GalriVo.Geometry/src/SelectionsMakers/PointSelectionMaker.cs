using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Used to make a selection in Viewport 3D of a list of point.
	/// 
	/// Note that Viewport3D don't handle list of point.
	/// </summary>
	public sealed class PointSelectionMaker : SelectionMaker<ISceneObject, IPointProviderReference, PointSelection3D> {
		// ---------------------------------------------------
		public static readonly PointSelectionMaker Default = new PointSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public PointSelectionMaker() { }

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public PointSelectionMaker(CreateSelectionFromHitDelegate<PointSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) { }

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public PointSelectionMaker(ISelectionMakerDecorator<PointSelection3D> inDecorator) : base(inDecorator) { }

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public PointSelectionMaker(PointSelectionMaker inPointSelectionMaker) : base(inPointSelectionMaker) { }

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Points;

		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, IPointProviderReference, PointSelection3D> Clone() {
			return new PointSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection ... Use by Viewport3D internally, shouldn't be used.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override PointSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, IPointProviderReference inReference) {
			return new PointSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
