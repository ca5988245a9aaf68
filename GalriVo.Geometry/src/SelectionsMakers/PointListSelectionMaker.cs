using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Uses to make a selection in Viewport3D of a list of point.
	/// 
	/// Note that Viewport3D don't handle list of point.
	/// </summary>
	public sealed class PointListSelectionMaker : SelectionMaker<ISceneObject, IPointProviderReference, PointSelection3D> {
		// ---------------------------------------------------
		public static readonly PointListSelectionMaker Default = new PointListSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public PointListSelectionMaker() {}

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public PointListSelectionMaker(CreateSelectionFromHitDelegate<PointSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) {}
		
		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public PointListSelectionMaker(ISelectionMakerDecorator<PointSelection3D> inDecorator) : base(inDecorator) {}

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public PointListSelectionMaker(PointListSelectionMaker inPointListSelectionMaker) : base(inPointListSelectionMaker) {}
	
		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Points;

		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, IPointProviderReference, PointSelection3D> Clone() {
			// The copy constructor carries this maker's settings into the new instance, so a clone
			// starts configured like the original and later changes to either stay separate.
			return new PointListSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection ... Use by Viewport3D internally, shouldn't be used.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override PointSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, IPointProviderReference inReference) {
			// Each call builds a new selection that takes the current Color, so changing Color
			// affects only selections made after the change.
			return new PointSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
