using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Used to make a selection in Viewport 3D of a list of directions
	/// </summary>
	public sealed class DirectionSelectionMaker : SelectionMaker<ISceneObject, IDirectionProviderReference, DirectionSelection3D> {
		// ---------------------------------------------------
		public static readonly DirectionSelectionMaker Default = new DirectionSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DirectionSelectionMaker() { }

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public DirectionSelectionMaker(CreateSelectionFromHitDelegate<DirectionSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate){ }

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public DirectionSelectionMaker(ISelectionMakerDecorator<DirectionSelection3D> inDecorator) : base(inDecorator) { }

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public DirectionSelectionMaker(DirectionSelectionMaker inDirectionSelectionMaker) : base(inDirectionSelectionMaker) { }

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Directions;


		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, IDirectionProviderReference, DirectionSelection3D> Clone() {
			// The clone is made through the copy constructor, so it keeps this maker's settings
			// and stays a DirectionSelectionMaker.
			return new DirectionSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection given the provided scene object and the reference of the topology.
		/// 
		/// Users shouldn't use this method.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override DirectionSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, IDirectionProviderReference inReference) {
			// Each hit on a direction makes a new selection that takes Color at creation time, so
			// a later colour change leaves it unaffected.
			return new DirectionSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
