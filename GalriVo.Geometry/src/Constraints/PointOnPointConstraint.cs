/*
 * Turns a distance constraint between two point providers into a single mechanism joint, and
 * records which point type is taken from each side. AddToMechanism checks both sides and their
 * chosen points, and expresses each point in its body's frame. It then adds a spherical joint when
 * Distance is zero and a point-on-sphere joint otherwise. The two point types travel with the base
 * data through copying, macro-action construction, comparison, equalising and serialization. In
 * serialization each type is one byte after the base data, read back in the same order with no
 * file-version check.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Constraints;

[DebuggerDisplay("PointOnPointConstraint {ToString()}")]
[DataContract]
[KnownType("GetKnownType")]
public class PointOnPointConstraint
    : DistanceConstraint<IPointProviderReference, IPointProviderReference>, IEquatable<PointOnPointConstraint>
{
    /// <summary>
    /// Fixed identifier returned by GetTypeIdentifier for every instance of this class.
    /// </summary>
    private static readonly Guid TypeIdentifier = new("F03446D1-E398-4D03-96A2-BB35D5A106A1");

    /// <summary>
    /// Chooses which point of the Source provider is used; Source.HasPoint must accept it before a
    /// joint is built.
    /// </summary>
    private ProvidedPointType sourcePointType;
    /// <summary>
    /// Same role as sourcePointType, for the Destination provider.
    /// </summary>
    private ProvidedPointType destinationPointType;

    #region Properties

    [EnumByteParameterType(Name = "PointOnPointConstraint_SourcePointType",
        ResourceType = typeof(Resources), EnumType = typeof(ProvidedPointType))]
    public ProvidedPointType SourcePointType
    {
        get => sourcePointType;
        // Always passes true for inManageUndoRedo; call SetSourcePointType directly to pass false.
        set => SetSourcePointType(value, true);
    }
    public void SetSourcePointType(ProvidedPointType inValue, bool inManageUndoRedo)
    {
        // Storing the field and raising the change notification happen together inside the lambda
        // handed to SetValue.
        this.SetValue(sourcePointType, inValue, v =>
        {
            sourcePointType = v;
            OnPropertyChanged(nameof(SourcePointType), PropertyModifications.Value);
        }, nameof(SourcePointType), inManageUndoRedo);
    }

    [EnumByteParameterType(Name = "PointOnPointConstraint_DestinationPointType",
        ResourceType = typeof(Resources), EnumType = typeof(ProvidedPointType))]
    public ProvidedPointType DestinationPointType
    {
        get => destinationPointType;
        set => SetDestinationPointType(value, true);
    }
    /// <summary>
    /// Mirrors SetSourcePointType for the destination point.
    /// </summary>
    public void SetDestinationPointType(ProvidedPointType inValue, bool inManageUndoRedo)
    {
        this.SetValue(destinationPointType, inValue, v =>
        {
            destinationPointType = v;
            OnPropertyChanged(nameof(DestinationPointType), PropertyModifications.Value);
        }, nameof(DestinationPointType), inManageUndoRedo);
    }

    public override bool IsReversible => true;

    #endregion //Properties

    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public PointOnPointConstraint()
    {
        // Both point types start as Unknown until set, copied, taken from a macro action or read.
        sourcePointType = ProvidedPointType.Unknown;
        destinationPointType = ProvidedPointType.Unknown;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public PointOnPointConstraint(IConstrainable inDestinationOwner)
        : base(inDestinationOwner)
    {
        sourcePointType = ProvidedPointType.Unknown;
        destinationPointType = ProvidedPointType.Unknown;
    }

    /// <summary>
    /// Constructor for deserialization.
    /// </summary>
    protected PointOnPointConstraint(IReader inReader)
        : base(inReader)
    {
        // Both bytes are read unconditionally, in the same order WriteRaw writes them.
        sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
        destinationPointType = (ProvidedPointType)inReader.ReadEnumAsByte("DestinationPointType");
    }

    /// <summary>
    ///  Copy constructor.
    /// </summary>
    public PointOnPointConstraint(PointOnPointConstraint inPointOnPointConstraint)
        : this(inPointOnPointConstraint, null)
    { }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    public PointOnPointConstraint(PointOnPointConstraint inPointOnPointConstraint, CopyingInfos? inInfos)
        : base(inPointOnPointConstraint, inInfos)
    {
        // Plain enum values, copied as they are whatever inInfos holds.
        sourcePointType = inPointOnPointConstraint.sourcePointType;
        destinationPointType = inPointOnPointConstraint.destinationPointType;
    }

    /// <summary>
    /// Constructor to construct from macro-action.
    /// </summary>
    public PointOnPointConstraint(IDocument inDocument, IPointOnPointConstraintMacroAction inMacroAction)
        : base(inDocument, inMacroAction)
    {
        // The point types come from the macro action, and the base constructor takes the rest from
        // it.
        sourcePointType = inMacroAction.SourcePointType;
        destinationPointType = inMacroAction.DestinationPointType;
    }

    #endregion //Constructors

    #region Methods

    public override bool Equals(object? obj)
    {
        // An argument of another type becomes null through as, and so is unequal.
        return Equals(obj as PointOnPointConstraint);
    }

    public override int GetHashCode()
    {
        return RuntimeHelpers.GetHashCode(this);
    }

    protected override string GetImageResourceName()
    {
        // Manifest resource name of the icon, resolved in the assembly holding Stores.
        return "GalriVo.Geometry.Images.constraint.pointonpoint";
    }

    protected override Assembly GetResourceAssembly()
    {
        return typeof(Stores).GetTypeInfo().Assembly;
    }

    public override string Title => Resources.Constraint_PointOnPoint;
    public override string Descr => Resources.Constraint_PointOnPoint;

    /// <summary>
    /// Requires a set reference whose provider offers the chosen point type; AddToMechanism applies
    /// the same tests.
    /// </summary>
    public override bool HasSourceValid => Source != null && Source.HasPoint(sourcePointType);
    public override bool HasDestinationValid => Destination != null && Destination.HasPoint(destinationPointType);

    public override bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism)
    {
        // Missing references or points return false and leave ioMechanism untouched.
        if (Source == null || Destination == null) return false;

        if (!Source.HasPoint(sourcePointType) || !Destination.HasPoint(destinationPointType)) return false;

        // The source type is relative to its absolute children frame reference
        Point firstPoint = Source.GetAbsolutePoint(sourcePointType);

        // The point is expressed relative to the first body's frame.
        firstPoint = inFirstBody.Frame.ToRelative(firstPoint);

        // The destination type is relative to its absolute children frame reference
        Point secondPoint = Destination.GetAbsolutePoint(destinationPointType);
        // Each point is now in its own body's coordinates, which is how both joint kinds receive
        // them.
        secondPoint = inSecondBody.Frame.ToRelative(secondPoint);

        Joint joint;

        // Uses EqualsWithTol's default tolerance rather than an explicit one. Zero gives a
        // SphericalJoint joining the two points, while a distance such as 2.0 gives a
        // PointOnSphereJoint carrying that 2.0.
        if (Distance.EqualsWithTol(0.0))
            joint = new SphericalJoint(inFirstBody, inSecondBody, firstPoint, secondPoint);
        else
            joint = new PointOnSphereJoint(inFirstBody, inSecondBody, firstPoint, secondPoint, Distance);

        // The tag lets the joint be traced back to this constraint.
        joint.Tag = this;

        // Exactly one joint is added per call that passes the checks.
        ioMechanism.AddJoint(joint);

        return true;
    }

    public override IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
    {
        return new PointOnPointConstraintMacroAction(this, inPositionableSceneObject);
    }

    public override bool IsSimilar(object? inOther)
    {
        // Point types are compared here; the rest is decided by base.IsSimilar.
        if (inOther is not PointOnPointConstraint pointOnPointConstraint) return false;
        if (sourcePointType != pointOnPointConstraint.sourcePointType) return false;
        if (destinationPointType != pointOnPointConstraint.destinationPointType) return false;

        return base.IsSimilar(pointOnPointConstraint);
    }

    public bool Equals(PointOnPointConstraint? other)
    {
        // Both point types must match and base.Equals must agree.
        if (other is null) return false;
        if (sourcePointType != other.sourcePointType) return false;
        if (destinationPointType != other.destinationPointType) return false;
        return base.Equals(other);
    }

    public override bool Equalise(object? inOther)
    {
        if (inOther is not PointOnPointConstraint otherPointOnPointConstraint) return false;
        bool equalised = false;
        // Goes through the public setters, so each change raises its notification with
        // inManageUndoRedo set to true.
        if (sourcePointType != otherPointOnPointConstraint.sourcePointType) { SourcePointType = otherPointOnPointConstraint.sourcePointType; equalised = true; }
        if (destinationPointType != otherPointOnPointConstraint.destinationPointType) { DestinationPointType = otherPointOnPointConstraint.destinationPointType; equalised = true; }
        // The single | keeps base.Equalise running even after a local change, and the result is
        // true if either side changed anything.
        return equalised | base.Equalise(inOther);
    }

    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
        // Called by name through the KnownType attribute so the DataContract serializer learns
        // every type the factory lists.
        return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    public override Guid GetTypeIdentifier()
    {
        return TypeIdentifier;
    }

    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
        // Parameterless factory; point types stay Unknown until read or set.
        return () => new PointOnPointConstraint();
    }

    public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
    {
        // Reader-based factory using the deserialization constructor.
        return (reader) => new PointOnPointConstraint(reader);
    }

    public override Type[] GetKnownTypes()
    {
        return [typeof(PointOnPointConstraint)];
    }

    public override object Clone()
    {
        // Same as Copy with null CopyingInfos.
        return new PointOnPointConstraint(this);
    }

    public override object Copy(CopyingInfos inInfos)
    {
        return new PointOnPointConstraint(this, inInfos);
    }

    protected override long WriteRaw(IWriter inWriter)
    {
        long sz = base.WriteRaw(inWriter);
        // One byte per point type after the base data, with the returned sizes added into the
        // total.
        sz += inWriter.WriteEnumAsByte<ProvidedPointType>("SourcePointType", (byte)sourcePointType);
        sz += inWriter.WriteEnumAsByte<ProvidedPointType>("DestinationPointType", (byte)destinationPointType);
        return sz;
    }

    protected override void ReadRaw(IReader inReader)
    {
        base.ReadRaw(inReader);
        // Must stay in step with WriteRaw: base data, then the source byte, then the destination
        // byte.
        sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
        destinationPointType = (ProvidedPointType)inReader.ReadEnumAsByte("DestinationPointType");
    }

    #endregion //Methods
}
