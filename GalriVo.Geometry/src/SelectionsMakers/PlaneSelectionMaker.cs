/*
 * Makes plane selections from 3D hits. Any scene object is accepted, as long as the hit's
 * reference is a plane provider reference. The base class runs the checks and applies the
 * selection, and this class supplies the plane topology filter, cloning and the PlaneSelection3D
 * construction.
 */
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Providers;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.SelectionsMakers
{
	public sealed class PlaneSelectionMaker : SelectionMaker<ISceneObject, IPlaneProviderReference, PlaneSelection3D>
	{
		/// <summary>
		/// Shared instance with the default predicate and color.
		/// </summary>
		public static readonly PlaneSelectionMaker Default = new PlaneSelectionMaker();

		public PlaneSelectionMaker()
		{
		}

		public PlaneSelectionMaker(CreateSelectionFromHitDelegate<PlaneSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate)
		{
		}

		public PlaneSelectionMaker(ISelectionMakerDecorator<PlaneSelection3D> inDecorator) : base(inDecorator)
		{
		}

		public PlaneSelectionMaker(PlaneSelectionMaker inPlaneSelectionMaker) : base(inPlaneSelectionMaker)
		{
		}

		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Planes;

		public override SelectionMaker<ISceneObject, IPlaneProviderReference, PlaneSelection3D> Clone()
		{
			return new PlaneSelectionMaker(this);
		}

		public override PlaneSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, IPlaneProviderReference inReference)
		{
			// Built only from the scene object, the plane reference and the maker's current color.
			return new PlaneSelection3D(inSelectedObject, inReference, base.Color);
		}
	}
}
