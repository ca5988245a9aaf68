/*
 * Wraps one IParameterType together with the ParameterTypeNode it sits under, so a parameter can
 * be reached from the root container object through a chain of properties. Every IParameterType
 * member forwards to the wrapped type. The chain starts at the item's own property and climbs
 * through each non-root node's SubNodesProperty. It drives equality, hashing, path strings, and
 * reflection reads and writes, and it is cached on first use in both orders. GetIdentifier turns
 * an item into a token-separated string, and GetParameterTypeNodeItemFromIdentifier walks the type
 * tree from the container type to find the matching item again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.ParameterInfos;
using GalriVo.Base.Parameters.Queries;
using GalriVo.Base.Parameters.Validation;

namespace GalriVo.Base.Parameters.ParameterTypes
{
#region public class ParameterTypeNodeItem : IParameterTypePath, IParameterType, ILocalisableDescription, IEquatable<ParameterTypeNodeItem>

    /// <summary>
    /// Describe a property of a <see cref="IParameter"/>
    /// </summary>
    [DebuggerDisplay("ParameterTypeNodeItem Type={ParameterType.Property.DeclaringType.FullName} PropertyName={ParameterType.Property.Name}")]
    public class ParameterTypeNodeItem : IParameterTypePath, IParameterType, ILocalisableDescription, IEquatable<ParameterTypeNodeItem>
    {
        #region Fields

        /// <summary>
        /// Chain cache with the item's own property at index 0 and the property nearest the root
        /// last. The first GetPropertyInfoTree(true) call fills it, and it is never rebuilt, so
        /// later changes to Property or to the node chain are not reflected.
        /// </summary>
        private List<PropertyInfo> propertiesFromDeepest;
        /// <summary>
        /// The same chain reversed, with the property nearest the root first; the first
        /// GetPropertyInfoTree(false) call fills it independently.
        /// </summary>
        private List<PropertyInfo> propertiesToDeepest;

        /// <summary>
        /// The node that holds this item. It may be null, in which case the chain is just
        /// ParameterType.Property and the item does not count as coming from a sub property.
        /// </summary>
        public readonly ParameterTypeNode Node;

        #endregion

        #region IParameterType

        /// <summary>
        /// See <see cref="ParameterType.ShortName"/>
        /// </summary>
        public string ShortName
        {
            // Members in this region hold no state of their own. Each getter, setter and method
            // passes straight through to ParameterType, so a setter here changes the wrapped type
            // object.
            get { return ParameterType.ShortName; }
            set { ParameterType.ShortName = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.Name"/>
        /// </summary>
        public string Name
        {
            get { return ParameterType.Name; }
            set { ParameterType.Name = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.Description"/>
        /// </summary>
        public string Description
        {
            get { return ParameterType.Description; }
            set { ParameterType.Description = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.Prompt"/>
        /// </summary>
        public string Prompt
        {
            get { return ParameterType.Prompt; }
            set { ParameterType.Prompt = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.GroupName"/>
        /// </summary>
        public string GroupName
        {
            get { return ParameterType.GroupName; }
            set { ParameterType.GroupName = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.IconResourceAssembly"/>
        /// </summary>
        public Assembly IconResourceAssembly
        {
            get { return ParameterType.IconResourceAssembly; }
            set { ParameterType.IconResourceAssembly = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.IconResourceAssemblyType"/>
        /// </summary>
        public Type IconResourceAssemblyType
        {
            get { return ParameterType.IconResourceAssemblyType; }
            set { ParameterType.IconResourceAssemblyType = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.IconResourceName"/>
        /// </summary>
        public string IconResourceName
        {
            get { return ParameterType.IconResourceName; }
            set { ParameterType.IconResourceName = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.ResourceType"/>
        /// </summary>
        public virtual Type ResourceType
        {
            get { return ParameterType.ResourceType; }
            set { ParameterType.ResourceType = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.AutoGenerateField"/>
        /// </summary>
        public bool AutoGenerateField
        {
            get { return ParameterType.AutoGenerateField; }
            set { ParameterType.AutoGenerateField = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.AutoGenerateFilter"/>
        /// </summary>
        public bool AutoGenerateFilter
        {
            get { return ParameterType.AutoGenerateFilter; }
            set { ParameterType.AutoGenerateFilter = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.Order"/>
        /// </summary>
        public int Order
        {
            get { return ParameterType.Order; }
            set { ParameterType.Order = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.GetShortName"/>
        /// </summary>
        public string GetShortName()
        {
            return ParameterType.GetShortName();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetName"/>
        /// </summary>
        public string GetName()
        {
            return ParameterType.GetName();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetDescription"/>
        /// </summary>
        public string GetDescription()
        {
            return ParameterType.GetDescription();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetPrompt"/>
        /// </summary>
        public string GetPrompt()
        {
            return ParameterType.GetPrompt();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetGroupName"/>
        /// </summary>
        public string GetGroupName()
        {
            return ParameterType.GetGroupName();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetIcon"/>
        /// </summary>
        public Stream GetIcon()
        {
            return ParameterType.GetIcon();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetAutoGenerateField"/>
        /// </summary>
        public bool? GetAutoGenerateField()
        {
            return ParameterType.GetAutoGenerateField();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetAutoGenerateFilter"/>
        /// </summary>
        public bool? GetAutoGenerateFilter()
        {
            return ParameterType.GetAutoGenerateFilter();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetOrder"/>
        /// </summary>
        public int? GetOrder()
        {
            return ParameterType.GetOrder();
        }

        /// <summary>
        /// See <see cref="ParameterType.GetShortName"/>
        /// </summary>
        public string LocalisedShortName
        {
            // The Localised properties return the Get method results, so they go through the same
            // forwarding.
            get { return GetShortName(); }
        }

        /// <summary>
        /// See <see cref="ParameterType.GetName"/>
        /// </summary>
        public string LocalisedName
        {
            get { return GetName(); }
        }

        /// <summary>
        /// See <see cref="ParameterType.GetDescription"/>
        /// </summary>
        public string LocalisedDescription
        {
            get { return GetDescription(); }
        }

        /// <summary>
        /// See <see cref="ParameterType.GetPrompt"/>
        /// </summary>
        public string LocalisedPrompt
        {
            get { return GetPrompt(); }
        }

        /// <summary>
        /// See <see cref="ParameterType.GetGroupName"/>
        /// </summary>
        public string LocalisedGroupName
        {
            get { return GetGroupName(); }
        }

        /// <summary>
        /// See <see cref="ParameterType.ParameterValueType"/>
        /// </summary>
        public Type ParameterValueType
        {
            get { return ParameterType.ParameterValueType; }
        }

        /// <summary>
        /// See <see cref="ParameterType.Property"/>
        /// </summary>
        public PropertyInfo Property
        {
            get { return ParameterType.Property; }
            set { ParameterType.Property = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.SubProperties"/>
        /// </summary>
        public IEnumerable<PropertyInfo> SubProperties
        {
            get { return ParameterType.SubProperties; }
        }


        /// <summary>
        /// See <see cref="ParameterType.Category"/>
        /// </summary>
        public string Category
        {
            get { return ParameterType.Category; }
            set { ParameterType.Category = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.ErrorIfNullOrEmpty"/>
        /// </summary>
        public bool ErrorIfNullOrEmpty
        {
            get { return ParameterType.ErrorIfNullOrEmpty; }
            set { ParameterType.ErrorIfNullOrEmpty = value; }
        }

        /// <summary>
        /// See <see cref="ParameterType.GenerateParameter"/>
        /// </summary>
        public IParameter GenerateParameter(IParametersContainer inOwner, IParameterTypePath inPath, IParameterInfo inInfo)
        {
            // This method and the query helpers below take an explicit path argument instead of
            // using this item.
            return ParameterType.GenerateParameter(inOwner, inPath, inInfo);
        }

        /// <summary>
        /// See <see cref="ParameterType.GenerateDefaultQueryCondition"/>
        /// </summary>
        public IQueryConditionData GenerateDefaultQueryCondition(IParameterTypePath inPath)
        {
            return ParameterType.GenerateDefaultQueryCondition(inPath);
        }

        /// <summary>
        /// See <see cref="ParameterType.IsNullOrEmpty"/>
        /// </summary>
        public bool IsNullOrEmpty(object inValue)
        {
            return ParameterType.IsNullOrEmpty(inValue);
        }

        /// <summary>
        /// See <see cref="ParameterType.AreEqual"/>
        /// </summary>
        public bool AreEqual(object inFirstValue, object inSecondValue)
        {
            return ParameterType.AreEqual(inFirstValue, inSecondValue);
        }

        /// <summary>
        /// See <see cref="ParameterType.Validate"/>
        /// </summary>
        public bool Validate(object inValue, out List<ValidationResult> outValidationResults)
        {
            return ParameterType.Validate(inValue, out outValidationResults);
        }

        /// <summary>
        /// See <see cref="ParameterType.Filter"/>
        /// </summary>
        public bool Filter(ParameterTypeFilters inFilter)
        {
            return ParameterType.Filter(inFilter);
        }

        /// <summary>
        /// See <see cref="ParameterType.CanUseCondition"/>
        /// </summary>
        public bool CanUseCondition(ConditionOperator inConditionOperator)
        {
            return ParameterType.CanUseCondition(inConditionOperator);
        }

        /// <summary>
        /// See <see cref="ParameterType.CanUseValue"/>
        /// </summary>
        public bool CanUseValue(object inValue)
        {
            return ParameterType.CanUseValue(inValue);
        }

        /// <summary>
        /// See <see cref="ParameterType.CanUseFunction"/>
        /// </summary>
        public bool CanUseFunction(QueryFunction inFunction)
        {
            return ParameterType.CanUseFunction(inFunction);
        }

        /// <summary>
        /// See <see cref="ParameterType.Select"/>
        /// </summary>
        public IEnumerable Select<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath)
        {
            return ParameterType.Select(inSource, inParameterTypePath);
        }

        /// <summary>
        /// See <see cref="ParameterType.GroupBy"/>
        /// </summary>
        public IQueryable<IEnumerable<TSource>> GroupBy<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath)
        {
            return ParameterType.GroupBy(inSource, inParameterTypePath);
        }

        /// <summary>
        /// See <see cref="ParameterType.Function"/>
        /// </summary>
        public double Function<TSource>(IQueryable<TSource> inSource, IParameterTypePath inParameterTypePath, QueryFunction inFunction)
        {
            return ParameterType.Function(inSource, inParameterTypePath, inFunction);
        }

        /// <summary>
        /// See <see cref="ParameterType.GetWhereExpression"/>
        /// </summary>
        public LambdaExpression GetWhereExpression(ConditionOperator inConditionOperator)
        {
            return ParameterType.GetWhereExpression(inConditionOperator);
        }

        /// <summary>
        /// See <see cref="ParameterType.GetSelectExpression"/>
        /// </summary>
        public LambdaExpression GetSelectExpression<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ParameterType.GetSelectExpression<TSource>(inParameterTypePath);
        }

        /// <summary>
        /// See <see cref="ParameterType.GetGroupByExpression"/>
        /// </summary>
        public LambdaExpression GetGroupByExpression<TSource>(IParameterTypePath inParameterTypePath)
        {
            return ParameterType.GetGroupByExpression<TSource>(inParameterTypePath);
        }

        /// <summary>
        /// See <see cref="ParameterType.Serialize"/>
        /// </summary>
        public string SerializeValue(object inValue)
        {
            // Serialization and the default value come from the wrapped type, so the node position
            // plays no part in the stored text.
            return ParameterType.SerializeValue(inValue);
        }

        /// <summary>
        /// See <see cref="ParameterType.Deserialize"/>
        /// </summary>
        public object DeserializeValue(string inString)
        {
            return ParameterType.DeserializeValue(inString);
        }

        /// <summary>
        /// See <see cref="ParameterType.DefaultValue"/>
        /// </summary>
        public object DefaultValue
        {
            get { return ParameterType.DefaultValue; }
        }

        /// <summary>
        /// The type of the binding node
        /// </summary>
        public IParameterType ParameterType { get; }

        #endregion

        /// <summary>
        /// True if this item is from an other PropertyType.
        /// </summary>
        public bool IsFromSubProperty
        {
            // True when the node has a SubPropertiesRoot; a null Node counts as not coming from a
            // sub property.
            get { return Node != null && Node.SubPropertiesRoot != null; }
        }

        /// <summary>
        /// Represent a formatted path in a tree
        /// </summary>
        public string PropertyPath
        {
            get
            {
                // The path is built lazily by joining the chain names root-first with '.'. For an
                // item Name under a node whose SubNodesProperty is Customer, the chain is [Name,
                // Customer] and the path is Customer.Name. The result is kept afterwards, like the
                // chain.
                if (string.IsNullOrEmpty(propertyPath))
                {
                    propertyPath = GeneratePropertyPath('.');
                }
                return propertyPath;
            }
        }

        private string propertyPath;
        private string generatedPropertyName;

        public string GeneratedPropertyName
        {
            get
            {
                // Uses the same chain as PropertyPath joined with '_', so the example above gives
                // Customer_Name; this result is also kept once built.
                if (string.IsNullOrEmpty(generatedPropertyName))
                {
                    generatedPropertyName = GeneratePropertyPath('_');
                }
                return generatedPropertyName;
            }
        }

        public string LocalizedPropertyPath
        {
            get
            {
                // Without a sub-property root this is just the localised name; otherwise it is
                // prefixed with SubPropertiesRoot's LocalizedPropertyPath followed by " - ",
                // giving for example Customer - Name.
                if (!IsFromSubProperty)
                {
                    return LocalisedName;
                }
                return Node.SubPropertiesRoot.LocalizedPropertyPath + " - " + LocalisedName;
            }
        }

        public ParameterTypeNodeItem(ParameterTypeNode inNode, IParameterType inParameterType)
        {
            Node = inNode;
            ParameterType = inParameterType;
            // All four caches start empty and are filled on first use by PropertyPath,
            // GeneratedPropertyName and GetPropertyInfoTree.
            propertyPath = null;
            generatedPropertyName = null;
            propertiesFromDeepest = null;
            propertiesToDeepest = null;
        }

        public override bool Equals(object obj)
        {
            var type = obj as ParameterTypeNodeItem;
            if (type == null)
            {
                return false;
            }

            // Anything that is not a ParameterTypeNodeItem, including null, is unequal; otherwise
            // the typed overload decides.
            return Equals(type);
        }

        public override int GetHashCode()
        {
            // The hash is built from the same property chain that Equals compares, so two equal
            // items have equal hashes.
            var hash = 17;
            foreach (var propertyInfo in GetPropertyInfoTree(true))
            {
                // For a two-property chain with hashes a and b, the result is (17 * 31 + a) * 31 +
                // b. The unchecked block lets the multiplication wrap instead of throwing in
                // checked builds.
                hash = unchecked(hash * 31 + (propertyInfo != null ? propertyInfo.GetHashCode() : 0));
            }
            return hash;
        }

        public bool Equals(ParameterTypeNodeItem other)
        {
            // Equality depends only on the property chains: they must have the same length and
            // element-wise equal PropertyInfo objects. The comparison uses the static
            // object.Equals, so two null entries match. The wrapped ParameterType's settings and
            // the Node instance are not compared.
            var thisPropertyInfos = GetPropertyInfoTree(true);
            var otherPropertyInfos = other.GetPropertyInfoTree(true);

            if (thisPropertyInfos.Count != otherPropertyInfos.Count)
            {
                return false;
            }

            for (var i = 0; i < thisPropertyInfos.Count; i++)
            {
                if (!Equals(thisPropertyInfos[i], otherPropertyInfos[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the list of <see cref="PropertyInfo"/> from this type to his root, 
        /// index [0] being the current type.
        /// </summary>
        public IList<PropertyInfo> GetPropertyInfoTree(bool inFromDeepestProperty)
        {
            // Each order is built once from EnumerateNodesProperty, and the false branch reverses
            // a fresh list rather than the other cache. For Customer.Name the two lists are [Name,
            // Customer] and [Customer, Name]. The cached list itself is returned, so callers must
            // not modify it.
            if (inFromDeepestProperty && propertiesFromDeepest == null)
            {
                propertiesFromDeepest = EnumerateNodesProperty().ToList();
            }
            else if (!inFromDeepestProperty && propertiesToDeepest == null)
            {
                propertiesToDeepest = EnumerateNodesProperty().ToList();
                propertiesToDeepest.Reverse();
            }

            return inFromDeepestProperty ? propertiesFromDeepest : propertiesToDeepest;
        }

        public Type OwnerType
        {
            // Index 0 of the root-first chain is the top-level property, so this is the type that
            // declares it; in the Customer.Name example it is the class declaring Customer.
            get { return GetPropertyInfoTree(false)[0].DeclaringType; }
        }

        /// <summary>
        /// Gets the deepest property of this type for the supplied <paramref name="inOwner"/>.
        /// </summary>
        public object GetDeepestOwner(object inOwner)
        {
            // Level 1 stops one step short of the item's own property, so for Customer.Name it
            // returns the Customer object that holds Name.
            return GetObject(inOwner, 1);
        }

        /// <summary>
        /// Gets the value of this <see cref="ParameterTypeNodeItem"/> for the supplied <paramref name="inOwner"/>.
        /// </summary>
        /// <param name="inOwner"></param>
        /// <returns></returns>
        public object GetValue(object inOwner)
        {
            // Level 0 follows the whole chain: it reads Customer from the owner and then Name from
            // that object.
            return GetObject(inOwner, 0);
        }

        public void SetValue(object inOwner, object inValue)
        {
            // Reads every intermediate object and writes only the last property in the chain.
            SetObject(inOwner, inValue, 0);
        }

        public string GetValueDescription(object inOwner)
        {
            var propertyInfoTree = GetPropertyInfoTree(true);
            var res = inOwner;
            for (var i = propertyInfoTree.Count - 1; i >= 0; i--)
            {
                // At index 0 the loop hands over res, which is still the object that owns the
                // item's property rather than that property's value, to
                // ParameterType.GetValueDescription.
                if (i == 0)
                {
                    return ParameterType.GetValueDescription(res);
                }
                res = propertyInfoTree[i].GetValue(res);
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the identifier of the speciefied <paramref name="inParameterTypeNodeItem"/>
        /// </summary>
        /// <param name="inParameterTypeNodeItem"></param>
        /// <returns></returns>
        public static string GetIdentifier(ParameterTypeNodeItem inParameterTypeNodeItem)
        {
            var res = new StringBuilder();
            // The identifier lists the root container type, then each node property name from the
            // root down, then the declaring type and the property name, all separated by
            // ParameterTypeExtensions.Token. For example: Shop.Order, Customer, Shop.Person, Name.
            // Node must not be null here.
            res.Append(inParameterTypeNodeItem.ParameterType.Property.DeclaringType.FullName);
            res.Append(ParameterTypeExtensions.Token);
            res.Append(inParameterTypeNodeItem.ParameterType.Property.Name);

            var iNode = inParameterTypeNodeItem.Node;
            // Walking from the item's node up to the root, each name is inserted at the front, so
            // the finished string lists the node properties root-first.
            while (!iNode.IsRootNode)
            {
                res.Insert(0, ParameterTypeExtensions.Token);
                res.Insert(0, iNode.SubNodesProperty.Name);
                iNode = iNode.ParentNode;
            }

            res.Insert(0, ParameterTypeExtensions.Token);
            // The root node contributes its ContainerType rather than a property name, and that
            // type is what the parser resolves first.
            res.Insert(0, iNode.ContainerType.FullName);

            return res.ToString();
        }

        /// <summary>
        /// Gets the <see cref="ParameterTypeNodeItem"/> for the <paramref name="inIdentifier"/>
        /// </summary>
        /// <param name="inIdentifier"></param>
        /// <returns></returns>
        public static ParameterTypeNodeItem GetParameterTypeNodeItemFromIdentifier(string inIdentifier)
        {
            if (string.IsNullOrEmpty(inIdentifier))
            {
                return null;
            }
            var strings = inIdentifier.Split(ParameterTypeExtensions.Token);

            // At least three parts are needed: the container type, the declaring type and the
            // property name. Anything between them is a node property name.
            if (strings.Length <= 2)
            {
                return null;
            }

            // Type names are resolved through ApplicationContext.Current.GetType, and an
            // unresolved container yields null.
            var containerType = ApplicationContext.Current.GetType(strings[0]);
            if (containerType == null)
            {
                return null;
            }

            var parameterTypeTree = containerType.GetParameterTypeTree();
            if (parameterTypeTree == null)
            {
                return null;
            }
            ParameterTypeNode iType = parameterTypeTree;

            #region Get Node

            // With four parts, only index 1 is a node segment; with three parts, the walk stays at
            // the root. Each segment moves to the child whose SubNodesProperty name matches
            // ordinally, and a segment with no match leaves iType where it was while the walk
            // continues.
            for (var i = 1; i < strings.Length - 2; i++)
            {
                var iStr = strings[i];
                for (var j = 0; j < iType.Count; j++)
                {
                    if (string.Equals(iType[j].SubNodesProperty.Name, iStr, StringComparison.Ordinal))
                    {
                        iType = iType[j];
                        break;
                    }
                }
            }

            #endregion

            if (iType == null)
            {
                return null;
            }

            // The resolved declaring type is compared with each item's Property.DeclaringType, the
            // same type GetIdentifier wrote, so an inherited property matches only under the name
            // of the class that declares it.
            var propertyParentType = ApplicationContext.Current.GetType(strings[strings.Length - 2]);
            var propertyName = strings[strings.Length - 1];
            for (var i = 0; i < iType.Items.Count; i++)
            {
                var parameterType = iType.Items[i];
                var propertyInfo = parameterType.ParameterType.Property;
                if (propertyInfo.DeclaringType != propertyParentType || !string.Equals(propertyInfo.Name, propertyName, StringComparison.Ordinal))
                {
                    continue;
                }
                // The first item whose declaring type and name both match is returned; if none
                // matches, the result is null.
                return parameterType;
            }

            return null;
        }

        private IEnumerable<PropertyInfo> EnumerateNodesProperty()
        {
            // Yields the item's own property first, then each ancestor node's SubNodesProperty. It
            // stops at a null node or at the root, which contributes nothing, so the list always
            // has at least one entry.
            yield return ParameterType.Property;
            ParameterTypeNode currentNode = Node;
            while (currentNode != null && !currentNode.IsRootNode)
            {
                yield return currentNode.SubNodesProperty;
                currentNode = currentNode.ParentNode;
            }
        }

        #region Private Methods

        private object GetObject(object inOwner, int inLevel)
        {
            var propertyInfoTree = GetPropertyInfoTree(true);
            var res = inOwner;
            // Walks the chain from the root end down to inLevel, feeding each property value into
            // the next read; a null intermediate object makes PropertyInfo.GetValue throw.
            for (var i = propertyInfoTree.Count - 1; i >= inLevel; i--)
            {
                res = propertyInfoTree[i].GetValue(res);
            }
            return res;
        }

        private void SetObject(object inOwner, object inValue, int inLevel)
        {
            var propertyInfoTree = GetPropertyInfoTree(true);
            var res = inOwner;
            for (var i = propertyInfoTree.Count - 1; i >= inLevel; i--)
            {
                // Every property above inLevel is only read, to reach the target object. Only the
                // property at inLevel is written, so the intermediate properties themselves are
                // never assigned.
                if (i == inLevel)
                {
                    propertyInfoTree[i].SetValue(res, inValue);
                }
                else
                {
                    res = propertyInfoTree[i].GetValue(res);
                }
            }
        }

        private string GeneratePropertyPath(char inDelimiter)
        {
            var propertyInfoTree = GetPropertyInfoTree(true);
            var res = new StringBuilder();
            for (var i = propertyInfoTree.Count - 1; i >= 0; i--)
            {
                // Names run from the root end down to index 0, with the delimiter placed between
                // names and never after the last one.
                res.Append(propertyInfoTree[i].Name);
                if (i != 0)
                {
                    res.Append(inDelimiter);
                }
            }

            return res.ToString();
        }

        #endregion
    }

#endregion
}
