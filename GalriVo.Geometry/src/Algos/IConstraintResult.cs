using GalriVo.Base.Geometry;
using GalriVo.Geometry.Constraints;
using GalriVo.Geometry.Assemblies;
using GalriVo.Geometry.Positioning.Constraints;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Shapes;
using GalriVo.Geometry.Algos.Solvers;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Algos
{
  /// <summary>
  /// Outcome of matching a source component against a destination component for a pair constraint.
  /// Box, plane and point members come in source and destination pairs.
  /// </summary>
  public interface IConstraintResult
  {
    bool CanDelete { get; set; }

    /// <summary>
    /// The bounding box of the SourceComponent.
    /// </summary>
    OrientedBox3D BoxSource { get; set; }

    ProvidedPlaneType PlaneTypeSource { get; }

    ProvidedAxisType AxisTypeSource { get; }

    ProvidedPointType PointTypeSource { get; }

    /// <summary>
    /// The bounding box of the TargetComponent.
    /// </summary>
    OrientedBox3D BoxDestination { get; set; }

    ProvidedPlaneType PlaneTypeDestination { get; }

    IPlaneProviderReference PlaneDestination { get; }

    UnitVector NormalDestination { get; }

    /// <summary>
    /// The distance between the estimate and the target point.
    /// </summary>
    double Distance { get; set; }

    /// <summary>
    /// Closest points on the source box and on the destination box, one for each.
    /// </summary>
    Point ClosestPointBoxSource { get; set; }
    Point ClosestPointBoxDestination { get; set; }

    IPairConstraint Constraint { get; }

    ConstraintSolveState ConstraintSolveState { get; set; }

    /// <summary>
    /// Determine if it is the same bounding pairing using the assembly of component configuration.
    /// This manages the ACCP_rem_identicalLP and ACCP_def_identicalLP.
    /// </summary>
    bool IsSame(IAssembly assemblyToConstrain, IConstrainable constrainableDestination, IShape intersectedShape,
      ProvidedPlaneType plane0, ProvidedPointType point0, ProvidedPlaneType plane1, bool reverseNormal, bool inTakeAccountSourcePointType);

    /// <summary>
    /// Reports whether this result may be checked at all.
    /// </summary>
    bool CanCheck();

    /// <param name="box0">the bounding box of the Transformed Component.</param>
    double GetDistance(OrientedBox3D box0, out ProvidedPlaneType[] outProvidedPlaneTypes);

    /// <summary>
    /// Unlike IsSame, this compares two results directly, with no assembly configuration or
    /// explicit plane and point types.
    /// </summary>
    bool IsSimilar(IConstraintResult inConstraintResult);
  }
}
