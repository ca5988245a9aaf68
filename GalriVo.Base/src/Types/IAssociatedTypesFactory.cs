/*
 * Declares a factory keyed by associated type. The out modifier makes it covariant in T, so a
 * factory of a derived provider type can be used where a factory of its base is expected.
 */
using GalriVo.Core.Types;

namespace GalriVo.Base.Types
{
	public interface IAssociatedTypesFactory<out T> : IFactory where T : IAssociatedTypeProvider
	{
		System.Type GetTypeByAssociatedType(System.Type inType, bool inStrict);

		T CreateInstanceByAssociatedType(System.Type inType, bool inStrict);

		T GetOrCreateInstanceByAssociatedType(System.Type inType);

		T CreateInstance(System.Type inType);

		T GetOrCreateInstance(System.Type inType);
	}
}
