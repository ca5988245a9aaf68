/*
 * Keyed bag of objects, enumerable as key/value pairs, with typed get by key, typed find by type,
 * add, and remove by key and object.
 */
using System.Collections.Generic;

namespace GalriVo.Base.Context
{
    public interface IContext : IEnumerable<KeyValuePair<string, object>>
    {
        object Context { get; }
        int ContextCount();
        T ContextGet<T>(string inKey);
        T ContextFind<T>();
        void ContextAdd(string inKey, object inObject);
        void ContextRemove(string inKey, object inObject);
    }
}
