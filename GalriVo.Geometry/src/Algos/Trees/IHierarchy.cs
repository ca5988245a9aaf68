using System.Collections.Generic;

namespace GalriVo.Geometry.Algos.Trees
{
  /// <summary>
  /// Implement this interface to search for elements in partitioning trees.
  /// </summary>
  /// <typeparam name="ElementT">The type of element to search for and retrieve afterwards.</typeparam>
  /// <typeparam name="BoxT">The type of Box used in node.</typeparam>
  public interface IHierarchy<ElementT, BoxT>
  {
    #region Methods

    /// <summary>
    /// Get the root node.
    /// </summary>
    IHierarchyNode GetRoot();

    /// <summary>
    /// Creates an element node for a given element.
    /// </summary>
    IHierarchyNode CreateElementNode(ElementT inElement);

    /// <summary>
    /// Gets the element stored in a given element node.
    /// </summary>
    ElementT GetElement(IHierarchyNode inElementNode);

    /// <summary>
    /// Gets all the elements contained in a given container node.
    /// </summary>
    IEnumerable<ElementT> GetContainedElements(IHierarchyNode inNode);

    /// <summary>
    /// Gets all the children containers contained in a given container node.
    /// </summary>
    IEnumerable<IHierarchyNode> GetChildrenContainers(IHierarchyNode inContainerNode);

    /// <summary>
    /// Gets the box stored in a given container node.
    /// </summary>
    BoxT GetNodeBox(IHierarchyNode inNode);

    /// <summary>
    /// Gets the volume of the box store in a given container node.
    /// </summary>
    double GetNodeBoxVolume(IHierarchyNode inNode);

    #endregion
  }
}
