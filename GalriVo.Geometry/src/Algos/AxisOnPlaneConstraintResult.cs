/*
 * Wraps three kinds of on-plane constraint (an axis, a box corner or a box face held on a
 * destination plane) as constraint results. Each result reports which source and destination
 * features its constraint uses, tests whether the constraint matches a candidate placement, and
 * measures how far a box lies from the destination plane. Every getter reads from the wrapped
 * Constraint, so with no constraint set they fall back to Unknown or UnitVector.NULL. IsSimilar
 * compares any of the three against another result whose constraint is an on-plane one, by
 * checking whether the destination planes are parallel.
 */
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Providers;

namespace GalriVo.Geometry.Algos
{
    /// <summary>
    /// Result for an axis held on a plane: only the source axis type is reported, and the source
    /// plane and point types are always Unknown.
    /// </summary>
    public class AxisOnPlaneConstraintResult : ConstraintResult<Constraints.AxisOnPlaneConstraint>
    {
        public override ProvidedPlaneType PlaneTypeSource => ProvidedPlaneType.Unknown;
        public override ProvidedAxisType AxisTypeSource => Constraint?.SourceAxisType ?? ProvidedAxisType.Unknown;
        public override ProvidedPointType PointTypeSource => ProvidedPointType.Unknown;
        public override ProvidedPlaneType PlaneTypeDestination => Constraint?.DestinationPlaneType ?? ProvidedPlaneType.Unknown;
        public override IPlaneProviderReference PlaneDestination => Constraint?.Destination;
        /// <summary>
        /// Z axis of the destination plane after it is resolved to absolute coordinates. A missing
        /// constraint short-circuits the whole chain, so the result is UnitVector.NULL.
        /// </summary>
        public override Base.Geometry.UnitVector NormalDestination => Constraint?.Destination.GetAbsolutePlane(Constraint.DestinationPlaneType).Vz ?? Base.Geometry.UnitVector.NULL;

        public AxisOnPlaneConstraintResult(Constraints.AxisOnPlaneConstraint inConstraint)
            : base(inConstraint)
        {
        }
        public override string ToString()
        {
            return $"{nameof(Constraints.AxisOnPlaneConstraint)} : Source {Constraint.Source} Destination {Constraint.Destination} {Constraint.DestinationPlaneType}";
        }
        /// <summary>
        /// A match needs the same destination owner, source target, destination target, destination
        /// plane type and reversal flag. plane0, point0 and inTakeAccountSourceAxisType are never
        /// read, so two axis constraints that differ only in source axis type count as the same.
        /// </summary>
        public override bool IsSame(Assemblies.IAssembly assemblyToConstrain, IConstrainable constrainableDestination, Shapes.IShape intersectedShape, ProvidedPlaneType plane0, ProvidedPointType point0
            , ProvidedPlaneType plane1, bool reverseNormal, bool inTakeAccountSourceAxisType)
        {
            if (Constraint.DestinationOwner != constrainableDestination)
                return false;
            // A null Source or Destination fails the match before GetTarget would be called on it.
            if (Constraint.Source == null)
                return false;
            if (Constraint.Source.GetTarget() != assemblyToConstrain)
                return false;
            if (Constraint.Destination == null)
                return false;
            if (Constraint.Destination.GetTarget() != intersectedShape)
                return false;
            if (Constraint.DestinationPlaneType != plane1)
                return false;
            if (Constraint.IsReversed != reverseNormal)
                return false;
            return true;
        }
        /// <summary>
        /// True only for reversed constraints; all three result classes use this same rule.
        /// </summary>
        public override bool CanCheck()
        {
            return Constraint.IsReversed;
        }
        /// <summary>
        /// Always returns 0 for an axis constraint, whatever box0 is. The out array still gets
        /// three slots, the same size the point variant fills.
        /// </summary>
        public override double GetDistance(OrientedBox3D box0, out ProvidedPlaneType[] outProvidedPlaneTypes)
        {
            outProvidedPlaneTypes = new ProvidedPlaneType[3];
            ProvidedPlaneType providedPlaneType = Constraint.DestinationPlaneType;
            var dstFrame = BoxDestination.GetPlaneFrame(providedPlaneType);

            return 0;
        }
        /// <summary>
        /// Similar means the other result's constraint is some on-plane constraint and its
        /// destination plane, taken in absolute coordinates, is parallel to this one. A result
        /// whose constraint is any other kind is never similar.
        /// </summary>
        public override bool IsSimilar(IConstraintResult inConstraintResult)
        {
            var otherConstraint = inConstraintResult.Constraint as Constraints.IOnPlaneConstraint;
            if (otherConstraint == null)
                return false;
            var plane0 = Constraint.Destination.GetAbsolutePlane(Constraint.DestinationPlaneType);
            var plane1 = otherConstraint.DestinationPlane.GetAbsolutePlane(otherConstraint.DestinationPlaneType);
            return plane0.IsParallelTo(plane1, true);
        }
    }
    /// <summary>
    /// Result for a box corner held on a plane; SourcePointType names the corner and is the only
    /// source type reported.
    /// </summary>
    public class PointOnPlaneConstraintResult : ConstraintResult<Constraints.PointOnPlaneConstraint>
    {
        public override ProvidedPlaneType PlaneTypeSource => ProvidedPlaneType.Unknown;
        public override ProvidedAxisType AxisTypeSource => ProvidedAxisType.Unknown;
        public override ProvidedPointType PointTypeSource => Constraint?.SourcePointType ?? ProvidedPointType.Unknown;
        public override ProvidedPlaneType PlaneTypeDestination => Constraint?.DestinationPlaneType ?? ProvidedPlaneType.Unknown;
        public override IPlaneProviderReference PlaneDestination => Constraint?.Destination;
        public override Base.Geometry.UnitVector NormalDestination => Constraint?.Destination.GetAbsolutePlane(Constraint.DestinationPlaneType).Vz ?? Base.Geometry.UnitVector.NULL;

        public PointOnPlaneConstraintResult(Constraints.PointOnPlaneConstraint inConstraint)
            : base(inConstraint)
        {
        }
        public override string ToString()
        {
            return $"{nameof(Constraints.PointOnPlaneConstraint)} : Source {Constraint.Source} {Constraint.SourcePointType} Destination {Constraint.Destination} {Constraint.DestinationPlaneType}";
        }
        /// <summary>
        /// Same checks as the axis variant, plus the source corner when the flag asks for it.
        /// plane0 is not consulted.
        /// </summary>
        public override bool IsSame(Assemblies.IAssembly assemblyToConstrain, IConstrainable constrainableDestination, Shapes.IShape intersectedShape, ProvidedPlaneType plane0, ProvidedPointType point0
            , ProvidedPlaneType plane1, bool reverseNormal, bool inTakeAccountSourcePointType)
        {
            if (Constraint.DestinationOwner != constrainableDestination)
                return false;
            if (Constraint.Source == null)
                return false;
            if (Constraint.Source.GetTarget() != assemblyToConstrain)
                return false;
            if (Constraint.Destination == null)
                return false;
            if (Constraint.Destination.GetTarget() != intersectedShape)
                return false;
            // With inTakeAccountSourcePointType off, any source corner matches, so an existing
            // constraint is found whichever corner it pins.
            if (inTakeAccountSourcePointType && Constraint.SourcePointType != point0)
                return false;
            if (Constraint.DestinationPlaneType != plane1)
                return false;
            if (Constraint.IsReversed != reverseNormal)
                return false;
            return true;
        }
        public override bool CanCheck()
        {
            return Constraint.IsReversed;
        }
        /// <summary>
        /// Measures from the frame of BoxDestination's destination face to the corner of box0 named
        /// by SourcePointType. It also reports in the out array the three box faces that meet at
        /// that corner.
        /// </summary>
        public override double GetDistance(OrientedBox3D box0, out ProvidedPlaneType[] outProvidedPlaneTypes)
        {
            outProvidedPlaneTypes = new ProvidedPlaneType[3];
            ProvidedPlaneType providedPlaneType = Constraint.DestinationPlaneType;
            var dstFrame = BoxDestination.GetPlaneFrame(providedPlaneType);

            double distance = dstFrame.GetDistance(box0.GetCorner(Constraint.SourcePointType));

            // Each letter of the corner name picks one face: X, Y or Z means the positive face on
            // that axis and O the negative one. For example, XOZ gives BoxPositiveX, BoxNegativeY,
            // BoxPositiveZ. Any other point type leaves all three entries at the enum's default.
            switch (Constraint.SourcePointType)
            {
                case ProvidedPointType.OOO:
                    outProvidedPlaneTypes[0] = ProvidedPlaneType.BoxNegativeX;
                    outProvidedPlaneTypes[1] = ProvidedPlaneType.BoxNegativeY;
                    outProvidedPlaneTypes[2] = ProvidedPlaneType.BoxNegativeZ;
                    break;
                case ProvidedPointType.XOO:
                    outProvidedPlaneTypes[0] = ProvidedPlaneType.BoxPositiveX;
                    outProvidedPlaneTypes[1] = ProvidedPlaneType.BoxNegativeY;
                    outProvidedPlaneTypes[2] = ProvidedPlaneType.BoxNegativeZ;
                    break;
                case ProvidedPointType.OYO:
                    outProvidedPlaneTypes[0] = ProvidedPlaneType.BoxNegativeX;
                    outProvidedPlaneTypes[1] = ProvidedPlaneType.BoxPositiveY;
                    outProvidedPlaneTypes[2] = ProvidedPlaneType.BoxNegativeZ;
                    break;
                case ProvidedPointType.OOZ:
                    outProvidedPlaneTypes[0] = ProvidedPlaneType.BoxNegativeX;
                    outProvidedPlaneTypes[1] = ProvidedPlaneType.BoxNegativeY;
                    outProvidedPlaneTypes[2] = ProvidedPlaneType.BoxPositiveZ;
                    break;
                case ProvidedPointType.XYO:
                    outProvidedPlaneTypes[0] = ProvidedPlaneType.BoxPositiveX;
                    outProvidedPlaneTypes[1] = ProvidedPlaneType.BoxPositiveY;
                    outProvidedPlaneTypes[2] = ProvidedPlaneType.BoxNegativeZ;
                    break;
                case ProvidedPointType.XOZ:
                    outProvidedPlaneTypes[0] = ProvidedPlaneType.BoxPositiveX;
                    outProvidedPlaneTypes[1] = ProvidedPlaneType.BoxNegativeY;
                    outProvidedPlaneTypes[2] = ProvidedPlaneType.BoxPositiveZ;
                    break;
                case ProvidedPointType.OYZ:
                    outProvidedPlaneTypes[0] = ProvidedPlaneType.BoxNegativeX;
                    outProvidedPlaneTypes[1] = ProvidedPlaneType.BoxPositiveY;
                    outProvidedPlaneTypes[2] = ProvidedPlaneType.BoxPositiveZ;
                    break;
                case ProvidedPointType.XYZ:
                    outProvidedPlaneTypes[0] = ProvidedPlaneType.BoxPositiveX;
                    outProvidedPlaneTypes[1] = ProvidedPlaneType.BoxPositiveY;
                    outProvidedPlaneTypes[2] = ProvidedPlaneType.BoxPositiveZ;
                    break;
            }

            return distance;
        }
        public override bool IsSimilar(IConstraintResult inConstraintResult)
        {
            var otherConstraint = inConstraintResult.Constraint as Constraints.IOnPlaneConstraint;
            if (otherConstraint == null)
                return false;
            var plane0 = Constraint.Destination.GetAbsolutePlane(Constraint.DestinationPlaneType);
            var plane1 = otherConstraint.DestinationPlane.GetAbsolutePlane(otherConstraint.DestinationPlaneType);
            return plane0.IsParallelTo(plane1, true);
        }
    }
    /// <summary>
    /// Result for a box face held on a plane; only the source plane type is reported on the source
    /// side.
    /// </summary>
    public class PlaneOnPlaneConstraintResult : ConstraintResult<Constraints.PlaneOnPlaneConstraint>
    {
        public override ProvidedPlaneType PlaneTypeSource => Constraint?.SourcePlaneType ?? ProvidedPlaneType.Unknown;
        public override ProvidedAxisType AxisTypeSource => ProvidedAxisType.Unknown;
        public override ProvidedPointType PointTypeSource => ProvidedPointType.Unknown;
        public override ProvidedPlaneType PlaneTypeDestination => Constraint?.DestinationPlaneType ?? ProvidedPlaneType.Unknown;
        public override IPlaneProviderReference PlaneDestination => Constraint?.Destination;
        public override Base.Geometry.UnitVector NormalDestination => Constraint?.Destination.GetAbsolutePlane(Constraint.DestinationPlaneType).Vz ?? Base.Geometry.UnitVector.NULL;

        public PlaneOnPlaneConstraintResult(Constraints.PlaneOnPlaneConstraint inConstraint)
            : base(inConstraint)
        {
        }
        public override string ToString()
        {
            return $"{nameof(Constraints.PlaneOnPlaneConstraint)} : Source {Constraint.Source} {Constraint.SourcePlaneType} Destination {Constraint.Destination} {Constraint.DestinationPlaneType}";
        }
        /// <summary>
        /// Unlike the point variant, the source face is always compared against plane0. point0 and
        /// the final flag are never read.
        /// </summary>
        public override bool IsSame(Assemblies.IAssembly assemblyToConstrain, IConstrainable constrainableDestination, Shapes.IShape intersectedShape, ProvidedPlaneType plane0, ProvidedPointType point0
            , ProvidedPlaneType plane1, bool reverseNormal, bool inTakeAccountSourcePointType)
        {
            if (Constraint.DestinationOwner != constrainableDestination)
                return false;
            if (Constraint.Source == null)
                return false;
            if (Constraint.Source.GetTarget() != assemblyToConstrain)
                return false;
            if (Constraint.Destination == null)
                return false;
            if (Constraint.Destination.GetTarget() != intersectedShape)
                return false;
            if (Constraint.SourcePlaneType != plane0)
                return false;
            if (Constraint.DestinationPlaneType != plane1)
                return false;
            if (Constraint.IsReversed != reverseNormal)
                return false;
            return true;
        }
        public override bool CanCheck()
        {
            return Constraint.IsReversed;
        }
        /// <summary>
        /// Distance from the destination face frame to the origin of box0's frame, minus half of
        /// box0's extent along the source face's axis. For example, an origin 12 away with a
        /// BoxPositiveZ source and ZSemiSpan 5 gives 7. The single out entry is the source plane
        /// type.
        /// </summary>
        public override double GetDistance(OrientedBox3D box0, out ProvidedPlaneType[] outProvidedPlaneTypes)
        {
            outProvidedPlaneTypes = new ProvidedPlaneType[1];
            ProvidedPlaneType providedPlaneType = Constraint.DestinationPlaneType;
            var dstFrame = BoxDestination.GetPlaneFrame(providedPlaneType);
            double distance = dstFrame.GetDistance(box0.Frame.Po);

            distance -= GetShift(box0, out ProvidedPlaneType ouSourcePlaneType);

            outProvidedPlaneTypes[0] = ouSourcePlaneType;

            return distance;
        }

        /// <summary>
        /// Positive and negative faces on one axis shift by the same semi-span, so the side of the
        /// face does not change the result. Any other plane type shifts by 0 but is still passed
        /// out as the source type.
        /// </summary>
        private double GetShift(OrientedBox3D box0, out ProvidedPlaneType ouSourcePlaneType)
        {
            ouSourcePlaneType = Constraint.SourcePlaneType;
            switch (ouSourcePlaneType)
            {
                case ProvidedPlaneType.BoxPositiveX:
                case ProvidedPlaneType.BoxNegativeX:
                    return box0.XSemiSpan;
                case ProvidedPlaneType.BoxPositiveY:
                case ProvidedPlaneType.BoxNegativeY:
                    return box0.YSemiSpan;
                case ProvidedPlaneType.BoxPositiveZ:
                case ProvidedPlaneType.BoxNegativeZ:
                    return box0.ZSemiSpan;
                default:
                    break;
            }

            return 0d;
        }

        public override bool IsSimilar(IConstraintResult inConstraintResult)
        {
            var otherConstraint = inConstraintResult.Constraint as Constraints.IOnPlaneConstraint;
            if (otherConstraint == null)
                return false;
            var plane0 = Constraint.Destination.GetAbsolutePlane(Constraint.DestinationPlaneType);
            var plane1 = otherConstraint.DestinationPlane.GetAbsolutePlane(otherConstraint.DestinationPlaneType);
            return plane0.IsParallelTo(plane1, true);
        }
    }
}
