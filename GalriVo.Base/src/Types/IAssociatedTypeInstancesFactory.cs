/*
 * Joins the instance and associated-type factory contracts and adds lookups by associated type.
 * The generic form fixes the result type at compile time.
 */
using GalriVo.Core.Types;

namespace GalriVo.Base.Types
{
	public interface IAssociatedTypeInstancesFactory<T> : IInstancesFactory<T>, IAssociatedTypesFactory<T> where T : IAssociatedTypeProvider
	{
		T GetByAssociatedType(System.Type inType, bool inStrict);
		TItem GetByAssociatedType<TItem>(bool inStrict) where TItem : T;
	}
}
