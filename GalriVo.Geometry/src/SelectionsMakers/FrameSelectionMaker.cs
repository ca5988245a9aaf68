using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Used to make a selection in Viewport 3D of a list of frames
	/// </summary>
	public sealed class FrameSelectionMaker : SelectionMaker<ISceneObject, IFrameProviderReference, FrameSelection3D> {
		// ---------------------------------------------------
		public static readonly FrameSelectionMaker Default = new FrameSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public FrameSelectionMaker() { }

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public FrameSelectionMaker(CreateSelectionFromHitDelegate<FrameSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate){ }
	
		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public FrameSelectionMaker(ISelectionMakerDecorator<FrameSelection3D> inDecorator) : base(inDecorator) { }

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public FrameSelectionMaker(FrameSelectionMaker inFrameSelectionMaker) : base(inFrameSelectionMaker) { }

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Frames;

		// ---------------------------------------------------
		public override SelectionMaker<ISceneObject, IFrameProviderReference, FrameSelection3D> Clone() {
			// The clone is built from this maker, so its colour and filters are the same as the
			// source's.
			return new FrameSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection given the provided scene object and the reference of the topology.
		/// 
		/// Users shouldn't use this method.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override FrameSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, IFrameProviderReference inReference) {
			// The frame reference says which frame of the scene object was hit, and the colour is
			// taken at this moment.
			return new FrameSelection3D(inSelectedObject, inReference, Color);
		}
	}
}
