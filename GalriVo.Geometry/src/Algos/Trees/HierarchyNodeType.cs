namespace GalriVo.Geometry.Algos.Trees
{
  /// <summary>
  /// Type of a node in a partitioning tree.
  /// </summary>
  public enum HierarchyNodeType : byte
  {
    /// <summary>
    /// Values start at 1, so a zeroed byte is not a valid node type.
    /// </summary>
    Element = 1,
    Leaf = 2,
    Container = 3
  }
}
