namespace GalriVo.Geometry.Algos.Trees
{
  /// <summary>
  /// Implement this interface to define a node with algorithm that defines the node type.
  /// Element node contain element.
  /// Leaf node is also element node but with the bounding element contained.
  /// Container node contains element node.  
  /// </summary>
  public interface IHierarchyNode
  {
    #region Methods

    /// <summary>
    /// Get info about the node type.
    /// </summary>
    HierarchyNodeType GetNodeType();

    #endregion
  }
}
