/*
 * Discovers the set of types related to a target type once, on demand, and serves that set to
 * subclasses. Factory fills the set lazily under one static lock, first from the application
 * context's type list and otherwise by scanning assemblies by name, with ValidateType letting a
 * subclass map each candidate to the types it keeps. InstancesFactory turns the set into a lazily
 * built list of objects. KnownObjectFactory also fills Guid-keyed lookup tables while the set is
 * discovered, so its lookups run discovery first. Clear drops cached state so that the next read
 * discovers again.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GalriVo.Base.Types
{
    /// <summary>
    /// Default Implementation of IFactory
    /// </summary>
    public abstract class Factory : IFactory
    {
        /// <summary>
        /// The thread lock,
        /// </summary>
        private static readonly object ThreadLock = new object();

        /// <summary>
        /// Copy of TypeList made on the first GetTypes call. The same list instance is returned to
        /// every later caller until Clear resets it.
        /// </summary>
        private List<Type> cache = null;
        /// <summary>
        /// Target type handed to the discovery helpers in FindAllType; it is set once by the
        /// constructor.
        /// </summary>
        private readonly Type typeToFind;

        /// <summary>
        /// The type list
        /// </summary>
        protected HashSet<Type> typeList;

        /// <summary>
        /// Lazily discovered type set. It is null only if FindAllType yields null, and in that case
        /// discovery runs again on the next read.
        /// </summary>
        public HashSet<Type> TypeList
        {
            get
            {
                // ThreadLock is static, so discovery in one factory blocks TypeList reads in every
                // other factory. EnsureTypeList takes it too; Clear and GetTypes do not take this lock.
                lock (ThreadLock)
                {
                    if (typeList == null)
                    {
                        typeList = FindAllType();
                    }
                    return typeList;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of T.
        /// </summary>
        protected Factory(Type inType)
        {
            this.typeToFind = inType;
            this.typeList = null;
        }


        /// <summary>
        /// Same lazy fill as TypeList, under the same ThreadLock.
        /// </summary>
        protected void EnsureTypeList()
        {
            // KnownObjectFactory lookups call this because they need the tables that FindAllType
            // fills as a side effect, not the returned set.
            lock (ThreadLock)
            {
                if (typeList == null)
                {
                    typeList = FindAllType();
                }
            }
        }

        /// <summary>
        /// Find all type of type T.
        /// </summary>
        /// <returns>HashSet&lt;Type&gt;.</returns>
        protected virtual HashSet<Type> FindAllType()
        {
            // The context's prepared type list is preferred. An empty context list, or a search of
            // it that matches nothing, falls through to the assembly scan below, so an empty
            // result from this branch is never returned.
            if (ApplicationContext.Current.AllTypes.Count > 0)
            {
                HashSet<Type> result = new HashSet<Type>();
                // ValidateType is passed in so that a subclass decides what each candidate adds to
                // the set.
                this.typeToFind.FindAllType(result, true, ApplicationContext.Current.AllTypes, this.ValidateType);
                if (result.Count > 0)
                {
                    return result;
                }
            }
            // Fallback scan, limited by the assembly name prefixes and excluded suffixes held in
            // TypeExtensions.
            return this.typeToFind.FindAllType(true, Extensions.TypeExtensions.MyAssemblyPrefixesNames, Extensions.TypeExtensions.MyExcludeAssemblySuffixesNames, this.ValidateType);
        }

        /// <summary>
        /// The default mapping keeps each candidate as itself; overrides may return other types or
        /// null.
        /// </summary>
        protected virtual Type[] ValidateType(Type inType)
        { 
            return new Type[] { inType };
        }

       
        


        /// <summary>
        /// Clears this instance.
        /// </summary>
        public virtual void Clear()
        {
            // Both caches are dropped, so GetTypes and TypeList rebuild from a fresh discovery on
            // next use.
            this.cache = null;
            this.typeList = null;
        }




        /// <summary>
        /// Gets the types.
        /// </summary>
        /// <returns>List&lt;Type&gt;.</returns>
        public virtual List<Type> GetTypes()
        {
            if (cache == null)
            {
                // Copies the HashSet into a list; HashSet enumeration order is not defined, so
                // callers should not rely on the list order.
                this.cache = new List<Type>(this.TypeList);
            }
            return this.cache;
        }

        /// <summary>
        /// Gets the types.
        /// </summary>
        /// <returns>List&lt;Type&gt;.</returns>
        public virtual List<Type> GetTypes(Type inBaseType)
        {
            // The filtered result is recomputed on every call; unlike the parameterless overload,
            // nothing is cached.
            return this.TypeList.Filter(inBaseType, true);
        }
    }

    /// <summary>
    /// Default implementation of IInstancesFactory
    /// </summary>
    public abstract class InstancesFactory<T> : Factory, IInstancesFactory<T>
    {
        /// <summary>
        /// Built on the first ItemList read and kept until Clear. If TypeList is null,
        /// CreateInstances returns null and the field stays null, so the next read tries again.
        /// </summary>
        private List<T> itemList = null;
        public List<T> ItemList
        {
            get
            {
                if (this.itemList == null)
                {
                    itemList = this.CreateInstances();
                }
                return this.itemList;
            }

        }
        /// <summary>
        /// Initializes a new instance of <see cref="IInstancesFactory{T}" />.
        /// </summary>
        protected InstancesFactory()
            : base(typeof(T))
        {
        }


        /// <summary>
        /// Create types of type T
        /// </summary>
        /// <returns></returns>
        protected virtual List<T> CreateInstances()
        {
            if (this.TypeList == null)
            {
                return null;
            }
            // Creating an instance of each discovered type is left to the CreateInstances
            // extension.
            return this.TypeList.CreateInstances<T>();
        }



        /// <summary>
        /// Clears this instance.
        /// </summary>
        public override void Clear()
        {
            // The item list is dropped before the base clears the type set, so the next ItemList
            // read builds new objects from a new discovery.
            this.itemList = null;
            base.Clear();
        }

        /// <summary>
        /// Gets an instance of type inType.
        /// </summary>
        /// <param name="inType">The type to get.</param>
        /// <returns></returns>
        public virtual T Get(Type inType)
        {
            // Matches the exact runtime type only, so an instance of a subclass of inType is not
            // returned; when nothing matches, Find gives default(T).
            return this.ItemList.Find(c => c.GetType() == inType);
        }

        /// <summary>
        /// Gets an instance of type T.
        /// </summary>
        /// <typeparam name="TItem">The type of the item.</typeparam>
        /// <returns>TItem.</returns>
        public virtual TItem Get<TItem>() where TItem : T
        {
            // Looks up by the exact type TItem, so an instance of a subclass of TItem is not found
            // here.
            return (TItem)this.Get(typeof(TItem));
        }

        /// <summary>
        /// Determines whether [contains] [the specified in type].
        /// </summary>
        /// <param name="inType">The in type.</param>
        /// <param name="outItem">The out item.</param>
        /// <returns></returns>
        public virtual bool TryFind(Type inType, out T outItem)
        {
            var itemList = this.ItemList;
            // Unlike Get, this returns the first item in list order for which
            // ImplementsOrIsSubclassOf holds. For example, asking for a shared base type yields
            // whichever matching instance comes first in ItemList.
            for (int i = 0; i < itemList.Count; i++)
            {
                T item = itemList[i];
                if (item.GetType().ImplementsOrIsSubclassOf(inType))
                {
                    outItem = item;
                    return true;
                }
            }
            outItem = default(T);
            return false;

        }
    }

    /// <summary>
    /// Defines a Factory which hand all kind of object.
    /// </summary>
    public class KnownObjectFactory : Factory, IKnownObjectFactory
    {
        /// <summary>
        /// Four tables filled together in FindAllType, each holding one entry per identified type:
        /// type by identifier, the two creation delegates by identifier, and identifier by type.
        /// </summary>
        private readonly Dictionary<Guid, Type> typeFromTypeIdentifier;
        private readonly Dictionary<Guid, InstanciateKnownObjectDelegate> delegateFromTypeIdentifier;
        private readonly Dictionary<Guid, InstanciateWithReaderKnownObjectDelegate> delegateWithReaderFromTypeIdentifier;
        private readonly Dictionary<Type, Guid> typeIdentifierFromType;

        public KnownObjectFactory()
            : base(typeof(IKnownObject))
        {
            // An initial capacity of 5000 presizes each table so it does not regrow while entries
            // are added.
            this.typeFromTypeIdentifier = new Dictionary<Guid, Type>(5000);
            this.delegateFromTypeIdentifier = new Dictionary<Guid, InstanciateKnownObjectDelegate>(5000);
            this.delegateWithReaderFromTypeIdentifier = new Dictionary<Guid, InstanciateWithReaderKnownObjectDelegate>(5000);
            this.typeIdentifierFromType = new Dictionary<Type, Guid>(5000);
        }


        protected override Type[] ValidateType(Type inType)
        {
            // Each candidate is instantiated. A type that is not an IKnownObject maps to null;
            // otherwise the instance's GetKnownTypes result decides what enters the set.
            IKnownObject item = inType.CreateInstance() as IKnownObject;
            if (item == null)
            {
                return null;
            }
            return item.GetKnownTypes();
        }

        protected override HashSet<Type> FindAllType()
        {
            // The tables are emptied before refilling, so a rediscovery does not meet keys left
            // from an earlier run. Two types that report the same identifier still make Add throw.
            var result = base.FindAllType();
            typeFromTypeIdentifier.Clear();
            delegateFromTypeIdentifier.Clear();
            delegateWithReaderFromTypeIdentifier.Clear();
            typeIdentifierFromType.Clear();
            foreach (Type item in result)
            {
                // Each type in the set is instantiated again, apart from the instance made in
                // ValidateType, to read its identifier and delegates.
                var knownObject = item.CreateInstance() as IKnownObject;
                if (knownObject != null)
                {
                    Guid typeIdentifier = knownObject.GetTypeIdentifier();
                    // Types whose identifier is Guid.Empty stay in the returned set but get no
                    // table entries.
                    if (typeIdentifier != Guid.Empty)
                    {
                        typeFromTypeIdentifier.Add(typeIdentifier, item);
                        delegateFromTypeIdentifier.Add(typeIdentifier, knownObject.GetInstanciateKnownObjectDelegate());
                        delegateWithReaderFromTypeIdentifier.Add(typeIdentifier, knownObject.GetInstanciateWithReaderKnownObjectDelegate());
                        typeIdentifierFromType.Add(item, typeIdentifier);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Gets all instances of type T.
        /// </summary>
        /// <returns></returns>
        public List<Type> GetAll()
        {
            return this.GetTypes();
        }

        /// <summary>
        /// Gets all instances of type inType.
        /// </summary>
        /// <param name="inBaseType">The base type.</param>
        /// <returns></returns>
        public List<Type> GetAll(Type inBaseType)
        {
            return this.GetTypes(inBaseType);
        }

        public bool TryGetTypeFromTypeIdentifier(Guid inTypeIdentifier, out Type outType)
        {
            // An empty table is taken to mean discovery has not run, so EnsureTypeList triggers
            // FindAllType. If the type set is already cached, nothing is refilled.
            if (this.typeFromTypeIdentifier.Count == 0)
            {
                EnsureTypeList();
            }
            return this.typeFromTypeIdentifier.TryGetValue(inTypeIdentifier, out outType);
        }

        public bool TryGetTypeIdentifierFromType(Type inType, out Guid outTypeIdentifier)
        {
            if (this.typeIdentifierFromType.Count == 0)
            {
                EnsureTypeList();
            }
            return this.typeIdentifierFromType.TryGetValue(inType, out outTypeIdentifier);
        }

        [Unity.IL2CPP.CompilerServices.Il2CppSetOption(Unity.IL2CPP.CompilerServices.Option.NullChecks, false)]
        public object CreateInstanceFromTypeIdentifier(Guid inTypeIdentifier)
        {
            if (this.delegateFromTypeIdentifier.Count == 0)
            {
                EnsureTypeList();
            }

            if (this.delegateFromTypeIdentifier.TryGetValue(inTypeIdentifier, out var del))
            {
                return del();
            }
            // An unknown identifier throws KnownObjectException rather than returning null, unlike
            // the Try lookups.
            throw new KnownObjectException($"Can not find object in {nameof(KnownObjectFactory)} with this identifier : '{inTypeIdentifier}'");
        }


        /// <summary>
        /// Same flow as the parameterless overload, but it uses the delegate that takes a reader
        /// and passes inReader to it.
        /// </summary>
        public object CreateInstanceFromTypeIdentifier(Guid inTypeIdentifier, RW.Serializers.IReader inReader)
        {
            if (this.delegateWithReaderFromTypeIdentifier.Count == 0)
            {
                EnsureTypeList();
            }

            if (this.delegateWithReaderFromTypeIdentifier.TryGetValue(inTypeIdentifier, out var del))
            {
                return del(inReader);
            }
            throw new KnownObjectException($"Can not find object in {nameof(KnownObjectFactory)} with this identifier : '{inTypeIdentifier}'");
        }
    }

}
