using GalriVo.Geometry.GatheringPlaces;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Used to make a selection in Viewport 3D of a gathering place.
	/// </summary>
	public sealed class GatheringPlaceSelectionMaker : SelectionMaker<IGatheringPlace, IGatheringPlaceReference, GatheringPlaceSelection3D> {
		// ---------------------------------------------------
		public static readonly GatheringPlaceSelectionMaker Default = new GatheringPlaceSelectionMaker();
		
		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public GatheringPlaceSelectionMaker() { }

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public GatheringPlaceSelectionMaker(CreateSelectionFromHitDelegate<GatheringPlaceSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) { }

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public GatheringPlaceSelectionMaker(ISelectionMakerDecorator<GatheringPlaceSelection3D> inDecorator) : base(inDecorator) { }

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public GatheringPlaceSelectionMaker(GatheringPlaceSelectionMaker inGatheringPlaceSelectionMaker) : base(inGatheringPlaceSelectionMaker) { }

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.GatheringPlaces;

		// ---------------------------------------------------
		public override SelectionMaker<IGatheringPlace, IGatheringPlaceReference, GatheringPlaceSelection3D> Clone() {
			// The copy constructor carries the settings over, so callers can change the clone
			// without touching Default or the source maker.
			return new GatheringPlaceSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection given the provided scene object and the reference of the topology.
		/// 
		/// Users shouldn't use this method.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override GatheringPlaceSelection3D GenerateSelection(Hit inHit, IGatheringPlace inSelectedObject, IGatheringPlaceReference inReference) {
			// A new selection is made for every hit and takes the maker's Color at that moment, so
			// a later colour change leaves existing selections as they are.
			return new GatheringPlaceSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
