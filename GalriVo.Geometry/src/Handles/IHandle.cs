using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Handles
{
	/// <summary>
	/// Represents a handle on a specific object.
	/// </summary>
	public interface IHandle : IAssociatedTypeProvider
	{
		/// <summary>
		/// Generates the specified in context.
		/// </summary>
		/// <param name="inContext">The in context.</param>
		void Generate(HandleContext inContext);

		/// <summary>
		/// Destroys this instance and release resources.
		/// </summary>
		void Destroy();
	}
}
