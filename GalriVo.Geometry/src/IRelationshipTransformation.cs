using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Geometry.Representations;
using GalriVo.Base.Editables;

namespace GalriVo.Geometry
{
  /// <summary>
  /// Links a source and a destination representation item through a frame.
  /// </summary>
  public interface IRelationshipTransformation : IReferenceable
  {
    /// <summary>
    /// Returns the Frame defining this RelationshipTransformation in a link representation.
    /// </summary>
    Frame GetRelationshipTransformationFrame();

    /// <summary>
    /// Reverse and ReverseRaw follow the same split as SetIsVisible and SetIsVisibleRaw, where only
    /// the first takes an undo/redo flag.
    /// </summary>
    void Reverse();
    void ReverseRaw();

    /// <summary>
    /// Source and destination of the relationship. Reverse may swap what these return.
    /// </summary>
    IRepresentationItem GetSource();
    IRepresentationItem GetDestination();

    #region IsVisible

    /// <summary>
    /// Get/Set visibility of ConfigurationNexusConnexion.
    /// </summary>
    bool IsVisible { get; set; }

    /// <summary>
    /// Set visibility of ConfigurationNexusConnexion.
    /// </summary>
    void SetIsVisible(bool inValue, bool inManageUndoRedo);

    /// <summary>
    /// Set visibility of ConfigurationNexusConnexion.
    /// </summary>
    void SetIsVisibleRaw(bool inValue);

    #endregion
  }
}
