using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Used to make a selection in Viewport 3D of a rigid group
	/// </summary>
	public sealed class RigidGroupSelectionMaker : SelectionMaker<ISceneObject, ISceneObjectReference, RigidGroupSelection3D> {
		// ---------------------------------------------------
		public static readonly RigidGroupSelectionMaker Default = new RigidGroupSelectionMaker();
		
		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public RigidGroupSelectionMaker() { }

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public RigidGroupSelectionMaker(CreateSelectionFromHitDelegate<RigidGroupSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) { }

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public RigidGroupSelectionMaker(ISelectionMakerDecorator<RigidGroupSelection3D> inDecorator) : base(inDecorator) { }

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public RigidGroupSelectionMaker(RigidGroupSelectionMaker inRigidGroupSelectionMaker) : base(inRigidGroupSelectionMaker) { }

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.RigidGroups;

		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, ISceneObjectReference, RigidGroupSelection3D> Clone() {
			// The copy constructor keeps the settings, so the clone starts out identical to this
			// maker.
			return new RigidGroupSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection given the provided scene object and the reference of the topology.
		/// 
		/// Users shouldn't use this method.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override RigidGroupSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, ISceneObjectReference inReference) {
			// Each hit makes a new selection with the maker's current Color, and the reference
			// points to the rigid group that was hit.
			return new RigidGroupSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
