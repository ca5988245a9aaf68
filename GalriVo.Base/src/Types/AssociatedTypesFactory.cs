using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalriVo.Base.Comparers;
using GalriVo.Base.Extensions;
using GalriVo.Core.Types;

namespace GalriVo.Base.Types
{
    /// <summary>
    /// Default implementation of IAssociatedTypesFactory
    /// </summary>
    public abstract partial class AssociatedTypesFactory<T> : Factory, IAssociatedTypesFactory<T>
        where T : IAssociatedTypeProvider
    {
        /// <summary>
        /// Gets the exact associations between AssociatedType and TypeProvider
        /// </summary>
        /// <value>The exact associations between AssociatedType and TypeProvider.</value>
        public Dictionary<Type, Type> ExactAssociations
        {
            // Either getter fills associations and exactAssociations together, and Clear resets
            // both. The exact copy uses default Type equality, while Associations keeps
            // InheritanceTypeComparer.
            get
            {
                // When discovery yields null, this returns null and nothing is cached, so every
                // access tries again.
                if (TypeList == null)
                {
                    return null;
                }
                if (associations == null)
                {
                    associations = SearchTypes(TypeList, this.ValidateAssociatedTypeProvider);
                    exactAssociations = new Dictionary<Type, Type>(associations);
                }
                return this.exactAssociations;
            }
        }

        Dictionary<Type, Type> exactAssociations = null;
        SortedDictionary<Type, Type> associations = null;
        private readonly SortedDictionary<Type, T> objectsCache;

        /// <summary>
        /// Gets the associations between AssociatedType and TypeProvider.
        /// </summary>
        /// <value>The associations between AssociatedType and TypeProvider.</value>
        public SortedDictionary<Type, Type> Associations
        {
            get
            {
                if (TypeList == null)
                {
                    return null;
                }
                if (associations == null)
                {
                    associations = SearchTypes(TypeList, this.ValidateAssociatedTypeProvider);
                    exactAssociations = new Dictionary<Type, Type>(associations);
                }
                return associations;
            }
        }

        /// <summary>
        /// Initializes a new instance of T.
        /// </summary>
        protected AssociatedTypesFactory()
            : base(typeof(T))
        {
            // The cache uses the same comparer as Associations, so lookups by associated type
            // follow InheritanceTypeComparer rather than plain Type equality.
            this.objectsCache = new SortedDictionary<Type, T>(new InheritanceTypeComparer());
        }


        /// <summary>
        /// Clear this instance.
        /// </summary>
        public override void Clear()
        {
            this.exactAssociations = null;
            this.associations = null;
            this.objectsCache.Clear();
            base.Clear();
        }

        /// <summary>
        /// Create the instance of the Type <paramref name="inType"/> to instanciate.
        ///  Return the Type associated to the Type <paramref name="inType"/> in the TypeProvider list (IAssociatedTypeProvider).
        ///  Note that:
        ///  Return null if not found.
        /// </summary>
        /// <param name="inType">The associated Type.</param>
        /// <param name="inStrict">If true the <paramref name="inType"/> must be equals to the associated Type.</param>
        /// <returns></returns>
        public virtual T CreateInstanceByAssociatedType(Type inType, bool inStrict)
        {
            Type associateType = GetTypeByAssociatedType(inType, inStrict);
            if (associateType == null)
            {
                return default(T);
            }
            return (T)Activator.CreateInstance(associateType);
        }

        /// <summary>
        /// Gets or create an instance of the Type <paramref name="inType" /> to instanciate.
        /// Return the Type associated to the Type <paramref name="inType"/> in the T list.
        /// Note that
        /// Return null if not found.
        /// </summary>
        /// <param name="inType">The in type.</param>
        /// <returns></returns>
        public virtual T GetOrCreateInstanceByAssociatedType(Type inType)
        {

            if (this.objectsCache.TryGetValue(inType, out T instance))
            {
                return instance;
            }
            // This is a strict lookup. A default result is never cached, so a missing type is
            // searched again on every call.
            instance = this.CreateInstanceByAssociatedType(inType, true);
            if (object.Equals(instance, default(T)))
            {
                return default(T);
            }
            objectsCache.Add(inType, instance);
            return instance;
        }

        /// <summary>
        /// Create an an instance ot the Type<paramref name="inType"/>.
        /// </summary>
        /// <param name="inType">Type to instanciate.</param>
        /// <returns></returns>
        public virtual T CreateInstance(Type inType)
        {
            // Only provider types kept by SearchTypes can be created; any other type returns
            // default. ContainsValue is a linear scan.
            if (!this.Associations.ContainsValue(inType))
            {
                return default(T);
            }
            return (T)Activator.CreateInstance(inType);
        }

        /// <summary>
        /// Gets or create an instance of the Type <paramref name="inType" />.
        /// </summary>
        /// <param name="inType">The in type.</param>
        /// <returns></returns>
        public virtual T GetOrCreateInstance(Type inType)
        {
            // Matches the exact runtime provider type with a linear scan, because cache keys are
            // associated types, not provider types.
            foreach (var cacheItem in this.objectsCache)
            {
                if (cacheItem.Value.GetType() == inType)
                {
                    return cacheItem.Value;
                }
            }
            var result = this.CreateInstance(inType);
            if (object.Equals(result, default(T)))
            {
                return default(T);
            }
            // SortedDictionary.Add throws on an equal key, so this relies on nothing already being
            // cached under this AssociatedType.
            objectsCache.Add(result.AssociatedType, result);
            return result;
        }

        /// <summary>
        /// Validates the associated type provider.
        /// </summary>
        /// <param name="inAssociatedTypeProvider">The in associated type provider.</param>
        /// <returns></returns>
        protected virtual bool ValidateAssociatedTypeProvider(T inAssociatedTypeProvider)
        {
            // By default, only providers whose IsAvailable is true take part in the association
            // search.
            return inAssociatedTypeProvider.IsAvailable;
        }

        /// <summary>
        /// Search the types.
        /// </summary>
        /// <param name="inList">The list of type to search.</param>
        /// <param name="inValidation">The validation function.</param>
        /// <returns></returns>
        static SortedDictionary<Type, Type> SearchTypes(HashSet<Type> inList, ValidateAssociatedTypeProviderDelegate<T> inValidation)
        {
            // Every concrete type with a default constructor is instantiated just to read
            // AssociatedType, so constructor side effects run on first access of Associations.
            if (inList == null)
            {
                return null;
            }

            var result = new SortedDictionary<Type, Type>(new InheritanceTypeComparer());
            foreach (var item in inList)
            {
                if (item == null || item.GetTypeInfo().IsAbstract)
                {
                    continue;
                }

                var constructor = item.GetDefaultConstructor();
                if (constructor == null)
                {
                    continue;
                }
                var instance = (T)constructor.Invoke(new object[] { });

                if (object.Equals(instance, default(T)))
                {
                    continue;
                }

                var associatedType = instance.AssociatedType;
                // Providers with a null AssociatedType, or that fail validation, are dropped
                // entirely.
                if (associatedType == null || !inValidation(instance))
                {
                    continue;
                }

                // On a clash, the newcomer replaces the registered provider only if its
                // OverridedTypes lists that provider's type. Otherwise the first one found stays.
                // HashSet order is unspecified, so without an override the winner is not fixed.
                if (result.TryGetValue(associatedType, out var res))
                {
                    var overridedTypes = instance.OverridedTypes;
                    if (overridedTypes != null && overridedTypes.Contains(res))
                    {
                        result.Remove(associatedType);
                    }
                    else
                    {
                        continue;
                    }


                }
                result.Add(associatedType, item);
            }
            return result;
        }
    }
}
