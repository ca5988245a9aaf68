using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Uses to make a selection in Viewport3D an object of the SceneObject type.
	/// 
	/// As this selection maker is designed for SceneObject, it should rarely be used externally.
	/// </summary>
	public sealed class SceneObjectListSelectionMaker : SelectionMaker<ISceneObject, ISceneObjectReference, SceneObjectSelection3D> {
		// ---------------------------------------------------
		public static readonly SceneObjectListSelectionMaker Default = new SceneObjectListSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public SceneObjectListSelectionMaker() { }

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public SceneObjectListSelectionMaker(CreateSelectionFromHitDelegate<SceneObjectSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) {	}

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public SceneObjectListSelectionMaker(ISelectionMakerDecorator<SceneObjectSelection3D> inDecorator) : base(inDecorator) {}

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public SceneObjectListSelectionMaker(SceneObjectListSelectionMaker inSceneObjectListSelectionMaker) : base(inSceneObjectListSelectionMaker) {}

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Shapes | Highlight3DTopologyFilters.Assemblies;

		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, ISceneObjectReference, SceneObjectSelection3D> Clone() {
			// The copy constructor keeps the settings, and the clone accepts both shapes and
			// assemblies just as the original does.
			return new SceneObjectListSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection given the provided scene object and the reference of the topology.
		/// 
		/// Users shouldn't use this method.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override SceneObjectSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, ISceneObjectReference inReference) {
			// Shapes and assemblies both come through here as plain scene objects, so this one
			// selection type covers both kinds.
			return new SceneObjectSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
