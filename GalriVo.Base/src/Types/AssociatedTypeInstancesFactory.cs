/*
 * Builds and caches one instance for each type in the inherited TypeList, and finds those
 * instances by their runtime type or by the type each one reports as AssociatedType. ItemList is
 * filled lazily through CreateInstances on first access. It is kept until Clear drops it, and the
 * next access rebuilds it. The generic overloads forward to the Type-based methods and cast the
 * result through object.
 */
using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Types
{
    public abstract class AssociatedTypeInstancesFactory<T> : AssociatedTypesFactory<T>, IAssociatedTypeInstancesFactory<T> 
        where T : IAssociatedTypeProvider
    {
        #region Accessors & Properties

        #region ItemList

        /// <summary>
        /// Cached instance list; null means it has not been built yet or Clear has dropped it.
        /// </summary>
        List<T> itemList;
        public List<T> ItemList
        {
            get
            {
                if (itemList == null)
                {
                    // If CreateInstances returns null, the field stays null and the next access
                    // tries to build the list again.
                    itemList = CreateInstances();
                }
                return itemList;
            }
        }

        #endregion

        #endregion
        
        #region Methods

        protected AssociatedTypeInstancesFactory()
        {
            itemList = null;
        }

        /// <summary>
        /// Returns null rather than an empty list when TypeList is null or empty; otherwise it
        /// keeps each non-default result of GetOrCreateInstance, in TypeList order.
        /// </summary>
        protected virtual List<T> CreateInstances()
        {
            if (TypeList == null)
            {
                return null;
            }
            var count = TypeList.Count;
            if (count == 0)
            {
                return null;
            }
            var list = new List<T>(count);
            foreach (var type in TypeList)
            {
                var instance = GetOrCreateInstance(type);
                if (!Equals(instance, default(T)))
                {
                    list.Add(instance);
                }
            }
            return list;
        }

        public override void Clear()
        {
            itemList = null;
            base.Clear();
        }

        #region IInstancesFactory

        public virtual T Get(Type inType)
        {
            // Matches the exact runtime type only, so an instance of a subclass of inType is not
            // found; Find returns default when nothing matches.
            return ItemList.Find(c => c.GetType() == inType);
        }

        public virtual TItem Get<TItem>() where TItem : T
        {
            return (TItem) (Object) Get(typeof (TItem));
        }

        public virtual bool TryFind(Type inType, out T outItem)
        {
            foreach (var item in ItemList)
            {
                // Unlike Get, this accepts derived or implementing types and returns the first
                // such item in list order.
                if (item.GetType().ImplementsOrIsSubclassOf(inType))
                {
                    outItem = item;
                    return true;
                }
            }
            outItem = default(T);
            return false;
        }

        public T GetByAssociatedType(Type inType, bool inStrict)
        {
            var item = ItemList.Find(c => inType == c.AssociatedType);
            // With inStrict true, a missing exact match returns default; otherwise the lookup
            // falls back to the first item whose AssociatedType inType implements or derives from.
            if (inStrict || !Equals(item, default(T)))
            {
                return item;
            }
            return ItemList.Find(c => inType.ImplementsOrIsSubclassOf(c.AssociatedType));
        }

        public TItem GetByAssociatedType<TItem>(bool inStrict) where TItem : T
        {
            return (TItem) (Object) GetByAssociatedType(typeof (TItem), inStrict);
        }
        #endregion

        #endregion
    }
}
