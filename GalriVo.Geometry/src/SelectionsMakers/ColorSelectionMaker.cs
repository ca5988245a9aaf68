using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Used to make a selection in Viewport 3D of a list of colors
	/// </summary>
	public sealed class ColorSelectionMaker : SelectionMaker<ISceneObject, IColorProviderReference, ColorSelection3D> {
		// ---------------------------------------------------
		public static readonly ColorSelectionMaker Default = new ColorSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ColorSelectionMaker(){ }

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public ColorSelectionMaker(CreateSelectionFromHitDelegate<ColorSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate){ }

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public ColorSelectionMaker(ISelectionMakerDecorator<ColorSelection3D> inDecorator) : base(inDecorator) { }

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public ColorSelectionMaker(ColorSelectionMaker inColorSelectionMaker) : base(inColorSelectionMaker) { }

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Colors;

		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, IColorProviderReference, ColorSelection3D> Clone() {
			// The clone goes through the copy constructor, so it keeps the source's settings.
			return new ColorSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection given the provided scene object and the reference of the topology.
		/// 
		/// Users shouldn't use this method.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override ColorSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, IColorProviderReference inReference) {
			// A new ColorSelection3D is made for each hit and takes the maker's current Color, so
			// later colour changes do not alter it.
			return new ColorSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
