/*
 * Turns a distance constraint between two axis providers into mechanism joints, and records which
 * axis type is taken from each side. AddToMechanism checks that both sides exist and offer the
 * chosen axes, and expresses each axis in its body's frame. It then adds either one cylindrical
 * joint, when the distance is zero, or an angle joint plus a point-on-cylinder joint. The two axis
 * types travel with the base data through copying, macro-action construction, comparison,
 * equalising and serialization. Files older than 1.0.1 carry no axis types, so they load as
 * Unknown.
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

namespace GalriVo.Geometry.Constraints
{
    [DebuggerDisplay("AxisOnAxisConstraint {ToString()}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class AxisOnAxisConstraint
        : DistanceConstraint<IAxisProviderReference, IAxisProviderReference>, IEquatable<AxisOnAxisConstraint>
    {
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for every instance, alongside the two
        /// factory delegates further down.
        /// </summary>
        private static readonly Guid TypeIdentifier = new("87A3B79C-930D-4662-9887-EC3571D44D0D");

        /// <summary>
        /// Chooses which axis of the Source provider is used; Source.HasAxis must accept it before
        /// any joint is built.
        /// </summary>
        private ProvidedAxisType sourceAxisType;
        /// <summary>
        /// Same role as sourceAxisType, for the Destination provider.
        /// </summary>
        private ProvidedAxisType destinationAxisType;

        #region Properties

        [EnumByteParameterType(Name = "AxisOnAxisConstraint_SourceAxisType",
            ResourceType = typeof(Resources), EnumType = typeof(ProvidedAxisType))]
        public ProvidedAxisType SourceAxisType
        {
            get => sourceAxisType;
            // Always passes true for inManageUndoRedo; call SetSourceAxisType directly to pass
            // false.
            set => SetSourceAxisType(value, true);
        }
        public void SetSourceAxisType(ProvidedAxisType inValue, bool inManageUndoRedo)
        {
            // The field is written and the change is raised with PropertyModifications.Value only
            // inside this lambda, so other code should go through SetValue rather than assigning
            // the field if listeners are to hear of it.
            this.SetValue(sourceAxisType, inValue, v =>
            {
                sourceAxisType = v;
                OnPropertyChanged(nameof(SourceAxisType), PropertyModifications.Value);
            }, nameof(SourceAxisType), inManageUndoRedo);
        }

        [EnumByteParameterType(Name = "AxisOnAxisConstraint_DestinationAxisType",
            ResourceType = typeof(Resources), EnumType = typeof(ProvidedAxisType))]
        public ProvidedAxisType DestinationAxisType
        {
            get => destinationAxisType;
            set => SetDestinationAxisType(value, true);
        }
        public void SetDestinationAxisType(ProvidedAxisType inValue, bool inManageUndoRedo)
        {
            // Mirrors SetSourceAxisType for the destination axis.
            this.SetValue(destinationAxisType, inValue, v =>
            {
                destinationAxisType = v;
                OnPropertyChanged(nameof(DestinationAxisType), PropertyModifications.Value);
            }, nameof(DestinationAxisType), inManageUndoRedo);
        }

        /// <summary>
        /// AddToMechanism honours this by flipping the source axis when IsReversed is set.
        /// </summary>
        public override bool IsReversible => true;

        #endregion //Properties

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public AxisOnAxisConstraint()
        {
            // Both axis types start as Unknown until the properties, a macro action or ReadRaw
            // fill them.
            sourceAxisType = ProvidedAxisType.Unknown;
            destinationAxisType = ProvidedAxisType.Unknown;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AxisOnAxisConstraint(IConstrainable inDestinationOwner)
            : base(inDestinationOwner)
        {
            sourceAxisType = ProvidedAxisType.Unknown;
            destinationAxisType = ProvidedAxisType.Unknown;
        }

        /// <summary>
        /// Constructor for deserialization.
        /// </summary>
        protected AxisOnAxisConstraint(IReader inReader)
            : base(inReader)
        {
            // Files older than 1.0.1 hold no axis-type bytes, so nothing is read and both types
            // fall back to Unknown; reading anyway would consume bytes that belong to whatever
            // follows.
            if (inReader.FileVersion.IsBefore(1, 0, 1))
            {
                sourceAxisType = ProvidedAxisType.Unknown;
                destinationAxisType = ProvidedAxisType.Unknown;
                return;
            }

            // Read order must match WriteRaw: the source byte first, then the destination byte.
            sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
            destinationAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("DestinationAxisType");
        }

        /// <summary>
        ///  Copy constructor.
        /// </summary>
        public AxisOnAxisConstraint(AxisOnAxisConstraint inAxisOnAxisConstraint)
            : this(inAxisOnAxisConstraint, null)
        { }

        /// <summary>
        ///  Copy constructor.
        /// </summary>
        public AxisOnAxisConstraint(AxisOnAxisConstraint inAxisOnAxisConstraint, CopyingInfos? inInfos)
            : base(inAxisOnAxisConstraint, inInfos)
        {
            // The axis types are plain enum values and are copied as they are, whatever inInfos
            // holds.
            sourceAxisType = inAxisOnAxisConstraint.sourceAxisType;
            destinationAxisType = inAxisOnAxisConstraint.destinationAxisType;
        }

        /// <summary>
        /// Constructor to construct from macro-action.
        /// </summary>
        public AxisOnAxisConstraint(IDocument inDocument, IAxisOnAxisConstraintMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // The macro action supplies the axis types, while the base constructor takes the rest
            // from it.
            sourceAxisType = inMacroAction.SourceAxisType;
            destinationAxisType = inMacroAction.DestinationAxisType;
        }

        #endregion //Constructors

        #region Methods

        public override bool Equals(object? obj)
        {
            // An argument of any other type becomes null through as, and so compares unequal.
            return Equals(obj as AxisOnAxisConstraint);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        protected override string GetImageResourceName()
        {
            // Manifest resource name of the icon, looked up in the assembly returned by
            // GetResourceAssembly.
            return "GalriVo.Geometry.Images.constraint.axisonaxis";
        }

        protected override Assembly GetResourceAssembly()
        {
            return typeof(Stores).GetTypeInfo().Assembly;
        }

        public override string Title => Resources.Constraint_AxisOnAxis;
        public override string Descr => Resources.Constraint_AxisOnAxis;

        /// <summary>
        /// Valid only when the reference is set and its provider offers the chosen axis type;
        /// AddToMechanism repeats the same two tests.
        /// </summary>
        public override bool HasSourceValid => Source != null && Source.HasAxis(sourceAxisType);
        public override bool HasDestinationValid => Destination != null && Destination.HasAxis(destinationAxisType);

        public override bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism)
        {
            // A missing side, or a missing axis on the next line, returns false before anything is
            // added to ioMechanism.
            if (Source == null || Destination == null) return false;

            if (!Source.HasAxis(sourceAxisType) || !Destination.HasAxis(destinationAxisType)) return false;

            // The source type is relative to its absolute children frame reference
            Axis axis1 = Source.GetAbsoluteAxis(sourceAxisType);
            // The axis is expressed relative to the first body's frame.
            axis1 = inFirstBody.Frame.ToRelative(axis1);
            // Only the source axis is flipped, after it is converted to the first body's frame, so
            // every joint built below receives the reversed direction.
            if (IsReversed) axis1.Reverse();

            // The destination type is relative to its absolute children frame reference
            Axis axis2 = Destination.GetAbsoluteAxis(destinationAxisType);
            // Each axis ends up in its own body's coordinates: the source in the first body's, the
            // destination in the second body's.
            axis2 = inSecondBody.Frame.ToRelative(axis2);

            Joint joint;

            // A distance within 1e-9 of zero counts as coincident axes. For example, Distance
            // 5e-10 gives one CylindricalJoint, while Distance 0.5 gives the angle joint plus the
            // point-on-cylinder joint.
            if (Distance.EqualsWithTol(0.0, 1e-9))
                joint = new CylindricalJoint(inFirstBody, inSecondBody, axis1, axis2);
            else
            {
                // With an offset, the axis directions (Vx) of both sides are tied by an angle
                // joint set to 0.0.
                var joint2 = new SpatialAngleJoint(inFirstBody, inSecondBody, axis1.Vx, axis2.Vx, 0.0);

                // Tagged with this constraint like the main joint, so both joints added for one
                // constraint point back to it.
                joint2.Tag = this;

                ioMechanism.AddJoint(joint2);

                // The source axis origin Po is tied to the destination axis with Distance as the
                // joint's offset.
                joint = new PointOnCylinderJoint(inFirstBody, inSecondBody, axis1.Po, axis2, Distance);
            }

            joint.Tag = this;

            // In the offset case the angle joint was already added, so ioMechanism ends up with
            // two joints for this constraint.
            ioMechanism.AddJoint(joint);

            return true;
        }

        public override IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
        {
            return new AxisOnAxisConstraintMacroAction(this, inPositionableSceneObject);
        }

        public override bool IsSimilar(object? inOther)
        {
            // Only the axis types are compared here; everything else is left to base.IsSimilar.
            if (inOther is not AxisOnAxisConstraint axisOnAxisConstraint) return false;
            if (sourceAxisType != axisOnAxisConstraint.sourceAxisType) return false;
            if (destinationAxisType != axisOnAxisConstraint.destinationAxisType) return false;
            return base.IsSimilar(axisOnAxisConstraint);
        }

        public bool Equals(AxisOnAxisConstraint? other)
        {
            // Equality needs both axis types to match and base.Equals to agree.
            if (other is null) return false;
            if (sourceAxisType != other.sourceAxisType) return false;
            if (destinationAxisType != other.destinationAxisType) return false;
            return base.Equals(other);
        }

        public override bool Equalise(object? inOther)
        {
            if (inOther is not AxisOnAxisConstraint otherAxisOnAxisConstraint) return false;
            bool equalised = false;
            // Assigns through the public setters, so each change raises its property notification
            // and passes true for inManageUndoRedo.
            if (sourceAxisType != otherAxisOnAxisConstraint.sourceAxisType) { SourceAxisType = otherAxisOnAxisConstraint.sourceAxisType; equalised = true; }
            if (destinationAxisType != otherAxisOnAxisConstraint.destinationAxisType) { DestinationAxisType = otherAxisOnAxisConstraint.destinationAxisType; equalised = true; }
            // The non-short-circuit | makes base.Equalise run even when a field here already
            // changed, so the base fields are synced as well.
            return equalised | base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Parameterless factory; the new instance has Unknown axis types until it is read or
            // set.
            return () => new AxisOnAxisConstraint();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Reader-based factory that runs the deserialization constructor, including its
            // version gate.
            return (reader) => new AxisOnAxisConstraint(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return [typeof(AxisOnAxisConstraint)];
        }

        public override object Clone()
        {
            // Equivalent to Copy with null CopyingInfos.
            return new AxisOnAxisConstraint(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new AxisOnAxisConstraint(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long sz = base.WriteRaw(inWriter);
            // Each axis type is written as one byte after the base data, and the sizes returned
            // are summed into the total.
            sz += inWriter.WriteEnumAsByte<ProvidedAxisType>("SourceAxisType", (byte)sourceAxisType);
            sz += inWriter.WriteEnumAsByte<ProvidedAxisType>("DestinationAxisType", (byte)destinationAxisType);
            return sz;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Same version gate as the deserialization constructor: before 1.0.1, no bytes are
            // read and both types reset to Unknown.
            if (inReader.FileVersion.IsBefore(1, 0, 1))
            {
                sourceAxisType = ProvidedAxisType.Unknown;
                destinationAxisType = ProvidedAxisType.Unknown;
                return;
            }

            sourceAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("SourceAxisType");
            destinationAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("DestinationAxisType");
        }

        #endregion //Methods
    }
}
