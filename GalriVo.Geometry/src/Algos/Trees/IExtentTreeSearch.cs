using GalriVo.Base.Geometry;

namespace GalriVo.Geometry.Algos.Trees
{
  /// <summary>
  /// Implement this interface to search for elements or leaves in partitioning trees.
  /// </summary>
  public interface IExtentTreeSearch
  {
    #region Methods

    /// <summary>
    /// Notify start of search.
    /// </summary>
    void NotifyStart();

    /// <summary>
    /// Notify end of search.
    /// </summary>
    void NotifyEnd();

    /// <summary>
    /// Will return 1 if the branch extent intersect the search criteria.
    /// Will return -1 if the branch extent is totally contained with respect to the search criteria.
    /// Will return 0 if the the branch extent doesn't intersects the search criteria.
    /// </summary>
    int TestBranchExtent(Range3D inExtent);

    /// <summary>
    /// This function test if the branch element is respecting the search criteria.
    /// </summary>
    bool TestLeafExtent(Range3D inExtent);

    /// <summary>
    /// Notify moving down into a branch
    /// </summary>
    void NotifyDown();

    /// <summary>
    /// Notify moving up into the tree.
    /// </summary>
    void NotifyUp();

    #endregion
  }
}
