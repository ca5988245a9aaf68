using GalriVo.Geometry.Assemblies;

namespace GalriVo.Geometry.UI
{
	/// <summary>
	/// Selection for a <see cref="IAssemblyReference"/>.
	/// </summary>
	public class AssemblySelection3D : Selection3D<IAssembly, IAssemblyReference>
	{
		/// <summary>
		/// Gets the assembly.
		/// </summary>
		/// <value>The assembly.</value>
		public IAssemblyReference Assembly => Reference;

		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblySelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The assembly.</param>
		/// <param name="inReference">The reference.</param>
		public AssemblySelection3D(IAssembly inItem, IAssemblyReference inReference)
			: base(inItem, inReference) {}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AssemblySelection3D"/> class.
		/// </summary>
		/// <param name="inItem">The assembly.</param>
		/// <param name="inReference">The reference.</param>
		/// <param name="inColor">Color of the in.</param>
		public AssemblySelection3D(IAssembly inItem, IAssemblyReference inReference, SelectionColor inColor)
			: base(inItem, inReference, inColor) {}
	}
}
