/*
 * Makes assembly selections from 3D hits. The shared SelectionMaker base does the hit checks and
 * applies the selection. This class supplies the assembly topology filter, cloning, and the
 * AssemblySelection3D built from the hit's assembly, its reference and the maker's color.
 */
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.UI;
using GalriVo.Geometry.Providers;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry.SelectionsMakers
{
	public sealed class AssemblySelectionMaker : SelectionMaker<IAssembly, IAssemblyReference, AssemblySelection3D>
	{
		/// <summary>
		/// Shared instance with the default predicate and the default color.
		/// </summary>
		public static readonly AssemblySelectionMaker Default = new AssemblySelectionMaker();

		public AssemblySelectionMaker()
		{
		}

		public AssemblySelectionMaker(CreateSelectionFromHitDelegate<AssemblySelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate)
		{
		}

		public AssemblySelectionMaker(ISelectionMakerDecorator<AssemblySelection3D> inDecorator) : base(inDecorator)
		{
		}

		public AssemblySelectionMaker(AssemblySelectionMaker inAssemblySelectionMaker) : base(inAssemblySelectionMaker)
		{
		}

		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Assemblies;

		public override SelectionMaker<IAssembly, IAssemblyReference, AssemblySelection3D> Clone()
		{
			return new AssemblySelectionMaker(this);
		}

		public override AssemblySelection3D GenerateSelection(Hit inHit, IAssembly inSelectedObject, IAssemblyReference inReference)
		{
			// The hit itself is not used; only the object, the reference and the current color
			// shape the selection.
			return new AssemblySelection3D(inSelectedObject, inReference, base.Color);
		}
	}
}
