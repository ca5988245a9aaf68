/*
 * Lists types, optionally filtered by a base type. The instances variant also returns or tries to
 * find an instance by Type.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Core.Types
{
    public interface IFactory
    {
        void Clear();
        List<Type> GetTypes();
        List<Type> GetTypes(Type inBaseType);
    }

	public interface IInstancesFactory<T> : IFactory
	{
		T Get(Type inType);
		TItem Get<TItem>() where TItem : T;
		bool TryFind(Type inType, out T outItem);
	}
}
