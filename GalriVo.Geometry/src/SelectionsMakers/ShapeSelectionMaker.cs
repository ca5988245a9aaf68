/*
 * Makes whole-shape selections from 3D hits. The hit's scene object must be a shape and its
 * reference a shape reference. The shared base class runs the checks and the selection toggle, and
 * this class supplies the shape topology filter, cloning and the ShapeSelection3D construction.
 */
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Providers;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.SelectionsMakers
{
	public sealed class ShapeSelectionMaker : SelectionMaker<IShape, IShapeReference, ShapeSelection3D>
	{
		/// <summary>
		/// Shared instance with the default predicate and color.
		/// </summary>
		public static readonly ShapeSelectionMaker Default = new ShapeSelectionMaker();

		public ShapeSelectionMaker()
		{
		}

		public ShapeSelectionMaker(CreateSelectionFromHitDelegate<ShapeSelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate)
		{
		}

		public ShapeSelectionMaker(ISelectionMakerDecorator<ShapeSelection3D> inDecorator) : base(inDecorator)
		{
		}

		public ShapeSelectionMaker(ShapeSelectionMaker inShapeSelectionMaker) : base(inShapeSelectionMaker)
		{
		}

		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Shapes;

		public override SelectionMaker<IShape, IShapeReference, ShapeSelection3D> Clone()
		{
			return new ShapeSelectionMaker(this);
		}

		public override ShapeSelection3D GenerateSelection(Hit inHit, IShape inSelectedObject, IShapeReference inReference)
		{
			// The hit is unused; the selection takes the shape, its reference and the current
			// color.
			return new ShapeSelection3D(inSelectedObject, inReference, base.Color);
		}
	}
}
