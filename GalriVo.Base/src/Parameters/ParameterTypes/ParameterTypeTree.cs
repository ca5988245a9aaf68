/*
 * Root of a parameter-type tree built for one Type, which it reports as its container type. It
 * walks the tree depth first, yielding each node's own items before those of its children, with
 * children in index order. The filtered walk drops items under a sub-properties root unless
 * GetSubProperties is requested. It drops Editable's IsSelected, IsExpanded and IsReadOnly unless
 * the matching include flag is set, and then drops whatever the item's own Filter reports. All
 * sequences are lazy iterators, so the tree is walked again on each enumeration.
 */
using System;
using System.Collections.Generic;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    public class ParameterTypeTree : ParameterTypeNode, IParameterTypeTree
    {
        public readonly Type RootType;


        public override bool IsRootNode
        {
            get { return true; }
        }

        public override Type ContainerType
        {
            get { return RootType; }
        }

        /// <summary>
        /// The root has no parent or property, which is why IsRootNode and ContainerType are
        /// overridden here.
        /// </summary>
        public ParameterTypeTree(Type inType)
            : base(null, null)
        {
            RootType = inType;
            
        }

        public IEnumerable<IParameterTypePath> GetParameterTypePaths(ParameterTypeFilters inFilter)
        {
            // Yields the same filtered items, viewed as parameter paths.
            return GetParameterTypeNodeItems(inFilter);
        }

        public IEnumerable<ParameterTypeNodeItem> GetParameterTypeNodeItems(ParameterTypeFilters inFilter)
        {
            foreach (var parameterTypeNodeItem in GetParameterTypeNodeItems(this))
            {
                if (parameterTypeNodeItem.Node.SubPropertiesRoot == null || inFilter.Contains(ParameterTypeFilters.GetSubProperties))
                {
                    // && binds tighter than ||, so items not declared on Editable pass. Items
                    // declared on Editable pass only when none of the three flagged names is
                    // excluded. For example, Editable.IsSelected passes only with
                    // IncludeIsSelected.
                    if (parameterTypeNodeItem.Property.DeclaringType != typeof(Editables.Editable)
                        || (inFilter.Contains(ParameterTypeFilters.IncludeIsSelected) || !string.Equals(parameterTypeNodeItem.Property.Name, "IsSelected", StringComparison.Ordinal))
                        && (inFilter.Contains(ParameterTypeFilters.IncludeIsExpanded) || !string.Equals(parameterTypeNodeItem.Property.Name, "IsExpanded", StringComparison.Ordinal))
                        && (inFilter.Contains(ParameterTypeFilters.IncludeIsReadOnly) || !string.Equals(parameterTypeNodeItem.Property.Name, "IsReadOnly", StringComparison.Ordinal)))
                    {
                        // The item's own Filter has the last word, and returning true removes the
                        // item.
                        if (!parameterTypeNodeItem.Filter(inFilter))
                        {
                            yield return parameterTypeNodeItem;
                        }
                    }
                }
            }
        }

        private static IEnumerable<ParameterTypeNodeItem> GetParameterTypeNodeItems(ParameterTypeNode inParameterTypeNode)
        {
            // This node's items come before anything from its children, giving depth-first,
            // pre-order output.
            for (int i = 0; i < inParameterTypeNode.Items.Count; i++)
            {
                yield return inParameterTypeNode.Items[i];
            }
            for (int i = 0; i < inParameterTypeNode.Count; i++)
            {
                // Recursion goes one level per nested node, and each level re-yields its child's
                // items.
                foreach (ParameterTypeNodeItem parameterTypeNodeItem in GetParameterTypeNodeItems(inParameterTypeNode[i]))
                    yield return parameterTypeNodeItem;
            }
        }
    }
}
