/*
 * Makes face selections from 3D hits on shapes that have faces. The hit's reference must be a face
 * provider reference. The shared base decides whether to select, and this class sets the face
 * topology filter, cloning, and the FaceSelection3D construction.
 */
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Providers;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.SelectionsMakers
{
	public sealed class FaceSelectionMaker : SelectionMaker<IWithFacesShape, IFaceProviderReference, FaceSelection3D>
	{
		/// <summary>
		/// Shared instance with the default predicate and color.
		/// </summary>
		public static readonly FaceSelectionMaker Default = new FaceSelectionMaker();

		public FaceSelectionMaker()
		{
		}

		public FaceSelectionMaker(CreateSelectionFromHitDelegate<FaceSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate)
		{
		}

		public FaceSelectionMaker(ISelectionMakerDecorator<FaceSelection3D> inDecorator) : base(inDecorator)
		{
		}

		public FaceSelectionMaker(FaceSelectionMaker inFaceSelectionMaker) : base(inFaceSelectionMaker)
		{
		}

		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Faces;

		public override SelectionMaker<IWithFacesShape, IFaceProviderReference, FaceSelection3D> Clone()
		{
			return new FaceSelectionMaker(this);
		}

		public override FaceSelection3D GenerateSelection(Hit inHit, IWithFacesShape inSelectedObject, IFaceProviderReference inReference)
		{
			// The hit is ignored; the selection is built from the shape, the face reference and
			// the current color.
			return new FaceSelection3D(inSelectedObject, inReference, base.Color);
		}
	}
}
