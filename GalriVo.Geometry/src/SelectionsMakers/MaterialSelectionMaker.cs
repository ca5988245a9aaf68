using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Used to make a selection in Viewport 3D of a material
	/// </summary>
	public sealed class MaterialSelectionMaker : SelectionMaker<ISceneObject, ISceneObjectReference, MaterialSelection3D> {
		// ---------------------------------------------------
		public static readonly MaterialSelectionMaker Default = new MaterialSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public MaterialSelectionMaker() {}

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public MaterialSelectionMaker(CreateSelectionFromHitDelegate<MaterialSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) {}

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public MaterialSelectionMaker(ISelectionMakerDecorator<MaterialSelection3D> inDecorator) : base(inDecorator) {}

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public MaterialSelectionMaker(MaterialSelectionMaker inMaterialSelectionMaker) : base(inMaterialSelectionMaker) {}

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Materials;

		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, ISceneObjectReference, MaterialSelection3D> Clone() {
			// The copy constructor carries the settings over, so the clone can be changed without
			// affecting the original.
			return new MaterialSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection given the provided scene object and the reference of the topology.
		/// 
		/// Users shouldn't use this method.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override MaterialSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, ISceneObjectReference inReference) {
			// A material hit is stored as a scene object plus its reference, and the selection
			// takes the maker's current Color.
			return new MaterialSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
