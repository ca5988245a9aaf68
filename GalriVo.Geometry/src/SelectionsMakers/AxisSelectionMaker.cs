/*
 * Makes axis selections from 3D hits. Any scene object is accepted, as long as the hit's reference
 * is an axis provider reference. The base class does the filtering and applies the selection, and
 * this class only picks the axis topology and builds an AxisSelection3D.
 */
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Providers;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.SelectionsMakers
{
	public sealed class AxisSelectionMaker : SelectionMaker<ISceneObject, IAxisProviderReference, AxisSelection3D>
	{
		/// <summary>
		/// Shared instance using the default predicate and color.
		/// </summary>
		public static readonly AxisSelectionMaker Default = new AxisSelectionMaker();

		public AxisSelectionMaker()
		{
		}

		public AxisSelectionMaker(CreateSelectionFromHitDelegate<AxisSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate)
		{
		}

		public AxisSelectionMaker(ISelectionMakerDecorator<AxisSelection3D> inDecorator) : base(inDecorator)
		{
		}

		public AxisSelectionMaker(AxisSelectionMaker inAxisSelectionMaker) : base(inAxisSelectionMaker)
		{
		}

		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Axes;

		public override SelectionMaker<ISceneObject, IAxisProviderReference, AxisSelection3D> Clone()
		{
			return new AxisSelectionMaker(this);
		}

		public override AxisSelection3D GenerateSelection(Hit inHit, ISceneObject inSelectedObject, IAxisProviderReference inReference)
		{
			// The selection carries whatever color the maker has when the hit is processed.
			return new AxisSelection3D(inSelectedObject, inReference, base.Color);
		}
	}
}
