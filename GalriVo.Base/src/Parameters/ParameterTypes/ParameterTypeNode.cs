/*
 * One node of a tree of parameter types. The node is itself a list of child nodes, and it keeps
 * its own items, its parent and the PropertyInfo it was reached through. SubPropertiesRoot stays
 * null for ordinary nodes and is set for nodes reached through sub-properties, and the tree's item
 * filter reads it. ContainerType reports the declaring type of that property, while the root tree
 * overrides it with its own type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GalriVo.Base.Parameters.ParameterTypes
{
    [System.Diagnostics.DebuggerDisplay("ParameterTypeNode ContainerType={ContainerType.FullName} Items={Items.Count} SubNodes={this.Count}")]
    public class ParameterTypeNode : List<ParameterTypeNode>
    {
        /// <summary>
        /// Null for the root tree, which passes null to this constructor.
        /// </summary>
        public readonly ParameterTypeNode       ParentNode;
        public readonly PropertyInfo            SubNodesProperty;
        public readonly List<ParameterTypeNodeItem>
                                                Items;

        public readonly ParameterTypeNodeItem   SubPropertiesRoot;

        public virtual bool IsRootNode
        {
            get { return false; }
        }

        public virtual Type ContainerType
        {
            // Reads SubNodesProperty, which is null on the root. ParameterTypeTree overrides this
            // to return its root type instead.
            get { return SubNodesProperty.DeclaringType; }
        }

        public ParameterTypeNode(ParameterTypeNode inParentNode, PropertyInfo inPropertyInfo)
            : base(5)
        {
            ParentNode           = inParentNode;
            SubNodesProperty     = inPropertyInfo;
            Items                = new List<ParameterTypeNodeItem>(10);
            // A null SubPropertiesRoot makes the tree include this node's items without the
            // GetSubProperties filter.
            SubPropertiesRoot    = null;
        }

        public ParameterTypeNode(ParameterTypeNode inParentNode, PropertyInfo inPropertyInfo, ParameterTypeNodeItem inSubPropertiesRoot)
            : base(5)
        {
            ParentNode           = inParentNode;
            SubNodesProperty     = inPropertyInfo;
            Items                = new List<ParameterTypeNodeItem>(10);
            SubPropertiesRoot    = inSubPropertiesRoot;
        }


    }
}
