using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.UI;

namespace GalriVo.Geometry.SelectionsMakers {
	/// <summary>
	/// Uses to make a selection in Viewport3D of a list of assemblies.
	/// </summary>
	public sealed class AssemblyListSelectionMaker : SelectionMaker<IAssembly, IAssemblyReference, AssemblySelection3D> {
		// ---------------------------------------------------
		public static readonly AssemblyListSelectionMaker Default = new AssemblyListSelectionMaker();

		// ---------------------------------------------------
		/// <summary>
		/// Default constructor.
		/// </summary>
		public AssemblyListSelectionMaker() { }

		/// <summary>
		/// Constructor by delegate.
		/// </summary>
		/// <param name="inCreateSelectionFromHitDelegate">If NULL, use GenerateSelection as default.</param>
		public AssemblyListSelectionMaker(CreateSelectionFromHitDelegate<AssemblySelection3D> inCreateSelectionFromHitDelegate) : base(inCreateSelectionFromHitDelegate) {}

		/// <summary>
		/// Constructor by decorator.
		/// </summary>
		public AssemblyListSelectionMaker(ISelectionMakerDecorator<AssemblySelection3D> inDecorator) : base(inDecorator) {}

		/// <summary>
		/// Constructor by another instance.
		/// </summary>
		public AssemblyListSelectionMaker(AssemblyListSelectionMaker inAssemblyListSelectionMaker) : base(inAssemblyListSelectionMaker) {}

		// ---------------------------------------------------
		public override Highlight3DTopologyFilters AcceptedTopologies => Highlight3DTopologyFilters.Assemblies;

		// ---------------------------------------------------
		public override SelectionMaker<IAssembly, IAssemblyReference, AssemblySelection3D> Clone() {
			// The clone is made from this instance, so its colour and filters match the original
			// when it is created.
			return new AssemblyListSelectionMaker(this);
		}

		/// <summary>
		/// Generate a selection ... Use by Viewport3D internally, shouldn't be used.
		/// </summary>
		/// <param name="inSelectedObject">Scene object</param>
		/// <param name="inReference">The reference given by OCCT</param>
		/// <returns>The new generated selection</returns>
		public override AssemblySelection3D GenerateSelection(Hit inHit, IAssembly inSelectedObject, IAssemblyReference inReference) {
			// The maker's Color is read at creation time, so each selection keeps the colour that
			// was set when it was made.
			return new AssemblySelection3D(inSelectedObject, inReference, Color);
		}
	}
}
