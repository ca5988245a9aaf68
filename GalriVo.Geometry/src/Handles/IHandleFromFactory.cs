using GalriVo.Core.Types;

namespace GalriVo.Geometry.Handles
{
	/// <summary>
	/// Represents a specialized factory to build handle-to.
	/// </summary>
	public interface IHandleFromFactory : IFactory
	{
		/// <summary>
		/// Creates the handle from instance.
		/// </summary>
		/// <param name="inGeneratorObject">The generator object.</param>
		/// <returns>Creates a new handle from instance.</returns>
		IHandleFrom CreateHandleFromInstance(object inGeneratorObject);
	}
}
