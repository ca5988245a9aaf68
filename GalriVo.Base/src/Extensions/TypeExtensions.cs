/*
 * Reflection helpers that find, filter and instantiate types drawn from the assemblies of the
 * current ApplicationContext, selected by assembly-name prefixes and excluded suffixes. Member
 * lookups walk a type and, on request, its base classes from most derived upward. GetProperties
 * feeds those walks into the scans for ParameterTypeAttribute. The scans build either a
 * ParameterTypeTree or a flat attribute list, and each result is stored in static dictionaries
 * keyed by type, so a type is scanned only on first request. The public prefix and suffix arrays
 * are shared static state whose setters clear the context's factories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalriVo.Base.Context;
using GalriVo.Base.Parameters.ParameterTypes;
using GalriVo.Base.Attributes;
using GalriVo.Base.Types;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;

namespace GalriVo.Base.Extensions
{
    /// <summary>
    /// Class of Extension Methods used to search types dynamically
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Name of the Assembly that holds the model framework and the contract
        /// </summary>
        private static string[] myAssemblyPrefixesNames = new string[] { "GalriVo.", "Le2.", "Ew." };
        /// <summary>
        /// Assigning a new array also clears the context's factories. Editing the returned array in
        /// place changes the prefixes without that clearing.
        /// </summary>
        public static string[] MyAssemblyPrefixesNames
        {
            get { return myAssemblyPrefixesNames; }
            set
            {
                myAssemblyPrefixesNames = value;
                ApplicationContext.Current.ClearFactories();
            }
        }

        /// <summary>
        /// By default, assemblies whose name ends in ".UnitTest" are excluded. The setter clears
        /// the context's factories just as the prefix setter does.
        /// </summary>
        private static string[] myExcludeAssemblySuffixesNames = new string[] { ".UnitTest" };
        public static string[] MyExcludeAssemblySuffixesNames
        {
            get { return myExcludeAssemblySuffixesNames; }
            set
            {
                myExcludeAssemblySuffixesNames = value;
                ApplicationContext.Current.ClearFactories();
            }
        }

        /// <summary>
        /// Find all Types in DomainAssemblies
        /// </summary>
        /// <returns></returns>
        public static HashSet<Type> GetAllTypeInAssemblies(string[] inAssemblyPrefixes)
        {
            // Prefixes are matched against simple assembly names and must be non-null here. No
            // suffix exclusion applies, unlike FindAllType. Only exported types are gathered, and
            // the set keeps each type once.
            HashSet<Type> types = new HashSet<Type>();

            // Getting all type from Core Assemblies
            var assemblies = ApplicationContext.Current.Assemblies;
            foreach (var assembly in assemblies)
            {
                AssemblyName assemblyName = assembly.GetName();
                if (assemblyName.Name.StartsWithMulti(inAssemblyPrefixes))
                {
                    foreach (var objType in assembly.ExportedTypes)
                    {
                        if (!types.Contains(objType))
                        {
                            types.Add(objType);
                        }
                    }
                }
            }

            return types;
        }

        public static Type GetTypeInAssemblies(this string inFullName, string[] inAssemblyPrefixes)
        {
            // Type.GetType resolves assembly-qualified names, and plain names in the calling
            // assembly or the core library. Anything else falls through to the context's type
            // list, then to a lookup in each prefixed assembly, in that order. Null means no stage
            // found it.
            Type foundType = Type.GetType(inFullName);

            if (foundType != null)
            {
                return foundType;
            }

            // The type list is skipped when empty. Its match is ordinal on FullName, so nested
            // types need the '+' form, as in "Ns.Outer+Inner".
            if (ApplicationContext.Current.AllTypes.Count > 0)
            {
                foundType = ApplicationContext.Current.AllTypes.FirstOrDefault((t) => string.Equals(t.FullName, inFullName, StringComparison.Ordinal));
                if (foundType != null)
                {
                    return foundType;
                }
            }

            var assemblies = ApplicationContext.Current.Assemblies;
            foreach (var assembly in assemblies)
            {
                AssemblyName assemblyName = assembly.GetName();
                if (assemblyName.Name.StartsWithMulti(inAssemblyPrefixes))
                {
                    foundType = assembly.GetType(inFullName);

                    if (foundType != null)
                    {
                        return foundType;
                    }
                }
            }

            return null;
        }

        public static List<T> CreateInstances<T>(bool inExcludeAbstract, string[] inAssemblyPrefixes, string[] inExcludeAssemblySuffixes, ValidateTypeDelegate inValidateTypeDelegate)
        {
            // FindAllType returns a set, so an empty discovery reaches the overload below, which
            // answers null rather than an empty list.
            var types = FindAllType(typeof(T), inExcludeAbstract, inAssemblyPrefixes, inExcludeAssemblySuffixes, inValidateTypeDelegate);
            if (types == null)
            {
                return null;
            }

            return CreateInstances<T>(types);
        }

        /// <summary>
        /// Returns null for an empty set. Otherwise the list may be shorter than the set. Each
        /// constructed object must be castable to T, or the cast throws. This matters when a
        /// validation delegate returned types unrelated to T.
        /// </summary>
        public static List<T> CreateInstances<T>(this ICollection<Type> inTypeSet)
        {
            int count = inTypeSet.Count;
            if (count == 0)
            {
                return null;
            }

            List<T> objects = new List<T>(count);
            foreach (var type in inTypeSet)
            {
                // Abstract types and types without a non-private parameterless constructor are
                // skipped rather than failing.
                var constructor = GetDefaultConstructor(type);
                if (constructor != null && !type.GetTypeInfo().IsAbstract)
                {
                    // An exception thrown inside a constructor reaches the caller wrapped in
                    // TargetInvocationException.
                    objects.Add((T)constructor.Invoke(new object[0]));
                }
            }

            return objects;
        }

        /// <summary>
        /// Uses the first non-private parameterless constructor. Without one, only structs get
        /// Activator's zero-filled default, while enums, primitives and classes lacking such a
        /// constructor yield null. Example: a struct with no declared constructors comes back
        /// zeroed, and typeof(int) gives null.
        /// </summary>
        public static object CreateInstance(this Type inType)
        {
            var constructor = inType.GetDefaultConstructor();
            if (constructor == null)
            {
                var typeInfo = inType.GetTypeInfo();
                if (typeInfo.IsValueType && !typeInfo.IsAbstract && !typeInfo.IsClass &&
                    !typeInfo.IsArray && !typeInfo.IsEnum && !typeInfo.IsPrimitive)
                {
                    return Activator.CreateInstance(inType);
                }
                return null;
            }

            return constructor.Invoke(new object[0]);
        }

        /// <summary>
        /// When T is a value type answered with null, such as int, the unboxing cast throws
        /// NullReferenceException. For reference types a null result passes through.
        /// </summary>
        public static T CreateInstance<T>()
        {
            return (T)CreateInstance(typeof(T));
        }

        public static T CreateInstance<T>(this Type inType)
        {
            return (T)CreateInstance(inType);
        }

        /// <summary>
        /// Only constructors declared on the type itself are searched, in declaration order.
        /// Protected and internal ones qualify, while private ones and a static constructor do not.
        /// </summary>
        public static ConstructorInfo GetDefaultConstructor(this Type inType)
        {
            var typeInfo = inType.GetTypeInfo();
            foreach (var constructorInfo in typeInfo.DeclaredConstructors)
            {
                if (constructorInfo != null && !constructorInfo.IsPrivate)
                {
                    if (constructorInfo.GetParameters() == null || !constructorInfo.GetParameters().Any())
                    {
                        return constructorInfo;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Null or empty parameter types defer to GetDefaultConstructor, which also accepts
        /// non-public constructors. Otherwise only public constructors with the same parameter
        /// count are tried, and the first match wins. Strict mode demands identical types at each
        /// position, while non-strict mode also accepts subclasses or implementations. Example: for
        /// ctor(Stream) and { typeof(MemoryStream) }, strict fails and non-strict matches.
        /// </summary>
        public static ConstructorInfo GetConstructor(this Type inType, Type[] inParameters, bool inStrict)
        {
            if (inParameters == null || inParameters.Length == 0)
            {
                return GetDefaultConstructor(inType);
            }

            var typeInfo = inType.GetTypeInfo();
            foreach (var constructorInfo in typeInfo.DeclaredConstructors)
            {
                if (constructorInfo != null && constructorInfo.IsPublic)
                {
                    var constructorParamaters = constructorInfo.GetParameters();

                    if (constructorParamaters != null && constructorParamaters.Length == inParameters.Length)
                    {
                        bool match = true;
                        for (int i = 0; i < constructorParamaters.Length; i++)
                        {
                            Type paramDeclarationType = constructorParamaters[i].ParameterType;
                            Type paramInvocationType = inParameters[i];

                            if (paramDeclarationType != paramInvocationType)
                            {
                                if (inStrict || !paramInvocationType.ImplementsOrIsSubclassOf(paramDeclarationType))
                                {
                                    match = false;
                                    break;
                                }
                            }
                        }

                        if (match)
                        {
                            return constructorInfo;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true for the same type or a subclass. When the reference type is an interface,
        /// it is also true for an implementer, including interfaces inherited through base classes.
        /// Types are compared exactly, so an open generic such as IEnumerable&lt;&gt; does not
        /// match IEnumerable&lt;int&gt;.
        /// </summary>
        public static bool ImplementsOrIsSubclassOf(this Type inType, Type inReferenceType)
        {
            var typeInfo = inType.GetTypeInfo();
            if (inType == inReferenceType || typeInfo.IsSubclassOf(inReferenceType))
            {
                return true;
            }
            return inReferenceType.GetTypeInfo().IsInterface ? typeInfo.ImplementedInterfaces.Contains(inReferenceType) : false;
        }

        /// <summary>
        /// Method to get all Types that derive from or implement our type, searched in the Assemblies of the
        /// application context. When prefixes are given, only Assemblies prefixed will be checked, and
        /// Assemblies ending with one of the excluded suffixes are skipped.
        /// </summary>
        public static HashSet<Type> FindAllType(this Type inType, bool inExcludeAbstract,
            string[] inAssemblyPrefixes, string[] inExcludeAssemblySuffixes, ValidateTypeDelegate inValidateTypeDelegate)
        {

            ValidateTypeDelegate validateTypeDelegate = inValidateTypeDelegate;

            HashSet<Type> retVal = new HashSet<Type>();

            var assemblies = ApplicationContext.Current.Assemblies;
            foreach (var assembly in assemblies)
            {
                string filteredName = assembly.GetName().Name;

                // Null prefixes admit every assembly. The suffix exclusion runs after the prefix
                // test, so "GalriVo.Base.UnitTest" passes "GalriVo." but is then skipped by
                // ".UnitTest".
                if (inAssemblyPrefixes != null && !filteredName.StartsWithMulti(inAssemblyPrefixes))
                {
                    continue;
                }

                if (inExcludeAssemblySuffixes != null && filteredName.EndsWithMulti(inExcludeAssemblySuffixes))
                {
                    continue;
                }

                // Find all in the given assembly
                inType.FindAllType(retVal, inExcludeAbstract, assembly.ExportedTypes, validateTypeDelegate);
            }

            // One set is shared across all assemblies, so a type found twice is kept once.
            return retVal;
        }

        public static void FindAllType(this Type inType, HashSet<Type> inSetToFill, bool inExcludeAbstract, IEnumerable<Type> inTypes,
            ValidateTypeDelegate inValidateTypeDelegate)
        {
            ValidateTypeDelegate validateTypeDelegate = inValidateTypeDelegate;

            // For an interface, only implementers match and the interface itself never does. For a
            // class, the class itself matches as well as its subclasses. Interfaces and abstract
            // classes both count as abstract, so inExcludeAbstract drops both.
            bool typeIsInterface = inType.GetTypeInfo().IsInterface;
            foreach (var assemblyType in inTypes)
            {
                var assemblyTypeInfo = assemblyType.GetTypeInfo();

                if (inExcludeAbstract && assemblyTypeInfo.IsAbstract)
                {
                    continue;
                }

                if (typeIsInterface)
                {
                    // Checking if the type implements the interface
                    if (!assemblyTypeInfo.ImplementedInterfaces.Contains(inType))
                    {
                        continue;
                    }
                }
                else
                {
                    // Checking if the type derives type
                    if (assemblyType != inType && !assemblyTypeInfo.IsSubclassOf(inType))
                    {
                        continue;
                    }
                }

                // Excluding all open-type
                if (assemblyTypeInfo.ContainsGenericParameters)
                {
                    continue;
                }

                // Using Method built to return a set of type
                if (validateTypeDelegate != null)
                {
                    // The delegate replaces the matched type with whatever it returns. Null or an
                    // empty array adds nothing, null entries are dropped, and the returned types
                    // are not checked again against inType or the abstract filter.
                    Type[] validatedTypes = validateTypeDelegate(assemblyType);
                    if (validatedTypes != null)
                    {
                        // Adding all relevant types to the types
                        foreach (var validatedType in validatedTypes)
                        {
                            if (validatedType != null)
                            {
                                inSetToFill.Add(validatedType);
                            }
                        }
                    }
                }
                else
                {
                    inSetToFill.Add(assemblyType);
                }
            }
        }

        /// <summary>
        /// Unlike FindAllType, a class base type keeps only strict subclasses, never the base
        /// itself. An interface base keeps its implementers. The result follows the set's
        /// enumeration order.
        /// </summary>
        public static List<Type> Filter(this HashSet<Type> inTypeSet, Type inBaseType, bool inExcludeAbstract)
        {
            TypeInfo typeInfo = inBaseType.GetTypeInfo();
            bool isInterfaceType = typeInfo.IsInterface;
            bool isClassType = typeInfo.IsClass;
            bool isStructType = typeInfo.IsValueType && !typeInfo.IsAbstract && !typeInfo.IsClass &&
                !typeInfo.IsArray && !typeInfo.IsEnum && !typeInfo.IsPrimitive;

            var types = inTypeSet.ToList();
            int count = types.Count;
            List<Type> filteredTypeSet = new List<Type>(count);

            for (int i = 0; i < count; i++)
            {
                var type = types[i];
                TypeInfo typeIntoInfo = type.GetTypeInfo();
                if (inExcludeAbstract && typeIntoInfo.IsAbstract)
                {
                    continue;
                }

                // && binds tighter than ||, so the interface test and the subclass test are two
                // separate alternatives.
                if ((isInterfaceType || isStructType) && typeIntoInfo.ImplementedInterfaces.Contains(inBaseType) ||
                    (isClassType && typeIntoInfo.IsSubclassOf(inBaseType)))
                {
                    filteredTypeSet.Add(type);
                }
            }
            return filteredTypeSet;
        }

        /// <summary>
        /// The name match is ordinal and case-sensitive, and the first hit wins. GetAll lists the
        /// most derived type first, so a property redeclared in a subclass is found before the base
        /// one.
        /// </summary>
        public static PropertyInfo SearchPropertyInfoByName(this TypeInfo inTypeInfo, string inPropertyName, bool inRecursive)
        {
            var properties = inTypeInfo.GetProperties(inRecursive);
            foreach (var propertyInfo in properties)
            {
                if (propertyInfo.Name == inPropertyName)
                {
                    return propertyInfo;
                }
            }
            return null;
        }

        /// <summary>
        /// This and HasProxyType delegate to the resolver held by the current ApplicationContext.
        /// </summary>
        public static Type GetObjectType(this Type inType)
        {
            return ApplicationContext.Current.ObjectTypeResolver.GetObjectType(inType);
        }

        public static Type HasProxyType(this Type inType)
        {
            return ApplicationContext.Current.ObjectTypeResolver.HasProxyType(inType);
        }

        #region TypeInfo methods
        /// <summary>
        /// Declared members include non-public and static ones. With recursion, a member overridden
        /// in a subclass appears once for each class that declares it.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetProperties(this TypeInfo inTypeInfo, bool inRecursive)
        {
            return GetAll(inTypeInfo, (ti) => ti.DeclaredProperties, inRecursive);
        }

        public static IEnumerable<ConstructorInfo> GetConstructors(this TypeInfo inTypeInfo, bool inRecursive)
        {
            return GetAll(inTypeInfo, (ti) => ti.DeclaredConstructors, inRecursive);
        }

        public static IEnumerable<EventInfo> GetEvents(this TypeInfo inTypeInfo, bool inRecursive)
        {
            return GetAll(inTypeInfo, (ti) => ti.DeclaredEvents, inRecursive);
        }

        public static IEnumerable<FieldInfo> GetFields(this TypeInfo inTypeInfo, bool inRecursive)
        {
            return GetAll(inTypeInfo, (ti) => ti.DeclaredFields, inRecursive);
        }

        public static IEnumerable<MemberInfo> GetMembers(this TypeInfo inTypeInfo, bool inRecursive)
        {
            return GetAll(inTypeInfo, (ti) => ti.DeclaredMembers, inRecursive);
        }

        public static MethodInfo GetMethod(this Type inType, string inMethodName, Type[] inMethodParameters, bool inRecursive)
        {
            return GetMethod(inType.GetTypeInfo(), inMethodName, inMethodParameters, inRecursive);
        }

        /// <summary>
        /// Method names are compared ordinally. A null parameter array takes the first method of
        /// that name whatever its overload, while an empty array matches only parameterless
        /// methods. Otherwise every parameter type must be identical at its position, with no
        /// assignability.
        /// </summary>
        public static MethodInfo GetMethod(this TypeInfo inTypeInfo, string inMethodName, Type[] inMethodParameters, bool inRecursive)
        {
            foreach (var methodInfo in inTypeInfo.GetMethods(inRecursive))
            {
                if (string.Equals(methodInfo.Name, inMethodName, StringComparison.Ordinal))
                {
                    if (inMethodParameters != null)
                    {
                        var parameters = methodInfo.GetParameters();
                        if (parameters.Length != inMethodParameters.Length)
                        {
                            continue;
                        }

                        bool found = true;
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            if (parameters[i].ParameterType != inMethodParameters[i])
                            {
                                found = false;
                                break;
                            }
                        }

                        if (!found)
                        {
                            continue;
                        }
                    }
                    return methodInfo;
                }
            }
            return null;
        }


        public static IEnumerable<MethodInfo> GetMethods(this TypeInfo inTypeInfo, bool inRecursive)
        {
            return GetAll(inTypeInfo, (ti) => ti.DeclaredMethods, inRecursive);
        }

        /// <summary>
        /// Lazily yields members from inTypeInfo up its BaseType chain to System.Object, stopping
        /// after the first level when not recursive. Interfaces have no BaseType, so members of
        /// their base interfaces are not included.
        /// </summary>
        private static IEnumerable<T> GetAll<T>(TypeInfo inTypeInfo, Func<TypeInfo, IEnumerable<T>> inAccessor, bool inRecursive)
        {
            for (TypeInfo currentInfo = inTypeInfo; currentInfo != null; currentInfo = currentInfo.BaseType?.GetTypeInfo())
            {
                foreach (T item in inAccessor(currentInfo))
                {
                    yield return item;
                }
                if (!inRecursive)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// A type whose scan finds no attribute is cached as null. It is not scanned again, and
        /// every later call also returns null.
        /// </summary>
        public static ParameterTypeTree GetParameterTypeTree(this Type inTypeToScan)
        {
            if (!treeCache.ContainsKey(inTypeToScan))
            {
                ParameterTypeTree paramTree = new ParameterTypeTree(inTypeToScan);
                if (!GetParameterTypeNode(inTypeToScan.GetTypeInfo(), paramTree, null))
                {
                    paramTree = null;
                }
                treeCache.Add(inTypeToScan, paramTree);
            }
            return treeCache[inTypeToScan];
        }

        // This method returns a Boolean value indicating if attributes have been found ir not.
        private static bool GetParameterTypeNode(TypeInfo inTypeInfoToScan, ParameterTypeNode inParameterTypeNode, ParameterTypeNodeItem inIsFromSubProperty)
        {
            bool found = false;
            // The scan covers inherited properties too, derived first. A property carrying
            // ParameterTypeAttribute becomes an item of the current node. Otherwise, if the
            // property's type implements IObjectInEditable, that type is scanned into a child
            // node, which is attached only if something was found beneath it.
            foreach (var prop in inTypeInfoToScan.GetProperties(true))
            {
                var propTypeInfo = prop.PropertyType.GetTypeInfo();

                // If we have a ParameterTypeAttribute
                var paramAttribute = prop.GetCustomAttribute(typeof(ParameterTypeAttribute), true) as ParameterTypeAttribute;
                if (paramAttribute != null)
                {
                    var parameterType = paramAttribute.ParameterType;
                    parameterType.Property = prop;

                    // Add this property to the current ParameterTypeNode
                    var paramTreeItem = new ParameterTypeNodeItem(inParameterTypeNode, parameterType);
                    inParameterTypeNode.Items.Add(paramTreeItem);
                    found = true;

                    // Check if there is subproperties in the found attribute
                    foreach (var item in parameterType.SubProperties)
                    {
                        // Sub-properties are followed only when declared on a type implementing
                        // IEditable. A sub-property whose type equals the item's OwnerType is
                        // skipped, so the scan does not descend straight back into that type.
                        if (item.DeclaringType.GetTypeInfo().ImplementedInterfaces.Contains(typeof(IEditable)))
                        {
                            if (item.PropertyType == paramTreeItem.OwnerType)
                            {
                                continue;
                            }
                            ParameterTypeNode subTreeNode = new ParameterTypeNode(inParameterTypeNode, item, paramTreeItem);
                            // The sub-node is kept only if its own scan found attributes. found is
                            // already true from the attribute above, whatever this result is.
                            if (GetParameterTypeNode(item.PropertyType.GetTypeInfo(), subTreeNode, paramTreeItem))
                            {
                                inParameterTypeNode.Add(subTreeNode);
                            }
                        }
                    }
                }
                else if (propTypeInfo.ImplementedInterfaces.Contains(typeof(IObjectInEditable)))
                {
                    // This allow to add to the selector all what can be editable in the generic constructors
                    ParameterTypeNode node = new ParameterTypeNode(inParameterTypeNode, prop, inIsFromSubProperty);
                    // inIsFromSubProperty is passed down unchanged, so nodes nested below a
                    // sub-property keep the item they came from.
                    if (GetParameterTypeNode(propTypeInfo, node, inIsFromSubProperty))
                    {
                        inParameterTypeNode.Add(node);
                        found = true;
                    }
                }
            }
            return found;
        }

        public static IList<ParameterTypeAttribute> GetParameterAttributes(this Type inTypeToScan, bool inScanObjectInEditable)
        {
            return SearchParameterAttributes(inTypeToScan.GetTypeInfo(), inScanObjectInEditable);
        }

        private static IList<ParameterTypeAttribute> SearchParameterAttributes(System.Reflection.TypeInfo inTypeInfoToScan, bool inScanObjectInEditable)
        {
            var type = inTypeInfoToScan.AsType();
            // Results are cached by type, separately for each inScanObjectInEditable setting.
            var selectedCache = inScanObjectInEditable ? nestedCache : cache;
            if (!selectedCache.ContainsKey(type))
            {
                // Results are materialized with ToList before caching. Nested scans of property
                // types run during this call and fill the cache for those types first.
                var values = ScanParameterAttributes(inTypeInfoToScan, inScanObjectInEditable).ToList();
                selectedCache.Add(type, values);
            }
            return selectedCache[type];
        }

        private static IEnumerable<ParameterTypeAttribute> ScanParameterAttributes(System.Reflection.TypeInfo inTypeInfoToScan, bool inScanObjectInEditable)
        {
            foreach (var prop in inTypeInfoToScan.GetProperties(true))
            {
                var propTypeInfo = prop.PropertyType.GetTypeInfo();
                // For each property, attributes found inside an IObjectInEditable property type
                // are yielded before the property's own attribute. With inScanObjectInEditable
                // false, nothing nested is visited.
                if (inScanObjectInEditable && propTypeInfo.ImplementedInterfaces.Contains(typeof(IObjectInEditable)))
                {
                    foreach (var item in SearchParameterAttributes(propTypeInfo, inScanObjectInEditable))
                    {
                        yield return item;
                    }
                }

                var paramAttr = prop.GetCustomAttribute(typeof(ParameterTypeAttribute), true) as ParameterTypeAttribute;
                if (paramAttr != null)
                {
                    // The ParameterType is tagged with its property on every scan, before the
                    // attribute is yielded.
                    paramAttr.ParameterType.Property = prop;
                    yield return paramAttr;
                }
            }
        }

        /// <summary>
        /// Static caches keyed by type, filled on first request and never cleared here. treeCache
        /// can hold null for types without attributes. cache serves flat scans, and nestedCache
        /// serves the scans that descend into IObjectInEditable properties.
        /// </summary>
        private static readonly Dictionary<Type, ParameterTypeTree> treeCache = new Dictionary<Type, ParameterTypeTree>();
        private static readonly Dictionary<Type, IList<ParameterTypeAttribute>> cache = new Dictionary<Type, IList<ParameterTypeAttribute>>();
        private static readonly Dictionary<Type, IList<ParameterTypeAttribute>> nestedCache = new Dictionary<Type, IList<ParameterTypeAttribute>>();
        #endregion TypeInfo methods
    }
}
