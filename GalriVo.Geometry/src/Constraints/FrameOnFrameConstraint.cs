/*
 * Holds a constraint that fixes a frame chosen on a source reference onto a frame chosen on a
 * destination reference. The destination frame can be shifted by three lengths and turned by three
 * angles. Each value has three setters: a public property setter, a Set method with an undo/redo
 * flag that routes through SetValue, SetLength or SetAngle, and a Raw setter that only writes the
 * field. When a mechanism is built, AddToMechanism turns both chosen frames into body-relative
 * frames, offsets and rotates the destination one, and adds a FrameOnFrameJoint. The reader
 * constructor, ReadRaw and WriteRaw all handle the same eight fields in the same order.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// KnownType names the static GetKnownType method further down, which the data contract
    /// serializer calls to learn which types it may meet.
    /// </summary>
    [DebuggerDisplay("FrameOnFrameConstraint {ToString()}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public class FrameOnFrameConstraint : PairConstraint<IFrameProviderReference, IFrameProviderReference>, IEquatable<FrameOnFrameConstraint>
    {
        #region Properties

        /// <summary>
        /// Returned by GetTypeIdentifier, together with the factory delegates that build instances
        /// from nothing or from a reader.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("9444DA4F-43D7-4004-A6E0-E1AEEFDD3820");

        /// <summary>
        /// Chooses which frame of the source is used; HasSourceValid and AddToMechanism pass it to
        /// HasFrame and GetAbsoluteFrame.
        /// </summary>
        private ProvidedFrameType sourceFrameType;
        /// <summary>
        /// Gets or sets the source frame type
        /// </summary>
        [EnumByteParameterType(Name = nameof(Properties.Resources.FrameOnFrameConstraint_SourceFrameType), ResourceType = typeof(Properties.Resources), EnumType = typeof(ProvidedFrameType))]
        public ProvidedFrameType SourceFrameType { get { return sourceFrameType; } set { SetSourceFrameType(value, true); } }
        /// <summary>
        /// SetValue gets the old value, the new value, a delegate that stores the field and raises
        /// a Parameters change, the property name and the undo flag. The public property setter
        /// always passes true, while ApplyUnits passes false.
        /// </summary>
        public void SetSourceFrameType(ProvidedFrameType inValue, bool inManageUndoRedo)
        {
            SetValue(sourceFrameType, inValue, v => { sourceFrameType = v; OnPropertyChanged(nameof(SourceFrameType), Base.Editables.PropertyModifications.Parameters); }, nameof(SourceFrameType), inManageUndoRedo);
        }

        /// <summary>
        /// Chooses which frame of the destination is used, in the same way that sourceFrameType
        /// does for the source.
        /// </summary>
        private ProvidedFrameType destinationFrameType;
        /// <summary>
        /// Gets or sets the destination frame type
        /// </summary>
        [EnumByteParameterType(Name = nameof(Properties.Resources.FrameOnFrameConstraint_DestinationFrameType), ResourceType = typeof(Properties.Resources), EnumType = typeof(ProvidedFrameType))]
        public ProvidedFrameType DestinationFrameType { get { return destinationFrameType; } set { SetDestinationFrameType(value, true); } }
        public void SetDestinationFrameType(ProvidedFrameType inValue, bool inManageUndoRedo)
        {
            SetValue(destinationFrameType, inValue, v => { destinationFrameType = v; OnPropertyChanged(nameof(DestinationFrameType), Base.Editables.PropertyModifications.Parameters); }, nameof(DestinationFrameType), inManageUndoRedo);
        }

        /// <summary>
        /// A length added along the destination frame's Vx axis in AddToMechanism, and scaled by
        /// the length factor in ApplyUnits and ApplyUnitsRaw.
        /// </summary>
        private double xOffset;
        /// <summary>
        /// Gets or sets the X offset
        /// </summary>
        [LengthParameterType(Name = nameof(Properties.Resources.FrameOnFrameConstraint_XOffset), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double XOffset { get { return xOffset; } set { SetXOffset(value, true); } }
        /// <summary>
        /// Like the frame-type setters, except that the value goes through SetLength, the helper
        /// used for length parameters.
        /// </summary>
        public void SetXOffset(double inValue, bool inManageUndoRedo)
        {
            SetLength(xOffset, inValue, v => { xOffset = v; OnPropertyChanged(nameof(XOffset), Base.Editables.PropertyModifications.Parameters); }, nameof(XOffset), inManageUndoRedo);
        }
        /// <summary>
        /// Writes the field with no change event and no undo entry; ApplyUnitsRaw uses it.
        /// </summary>
        public void SetXOffsetRaw(double inValue)
        {
            xOffset = inValue;
        }

        /// <summary>
        /// A length added along the destination frame's Vy axis, after the X offset.
        /// </summary>
        private double yOffset;
        /// <summary>
        /// Gets or sets the Y offset
        /// </summary>
        [LengthParameterType(Name = nameof(Properties.Resources.FrameOnFrameConstraint_YOffset), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double YOffset { get { return yOffset; } set { SetYOffset(value, true); } }
        public void SetYOffset(double inValue, bool inManageUndoRedo)
        {
            SetLength(yOffset, inValue, v => { yOffset = v; OnPropertyChanged(nameof(YOffset), Base.Editables.PropertyModifications.Parameters); }, nameof(YOffset), inManageUndoRedo);
        }
        public void SetYOffsetRaw(double inValue)
        {
            yOffset = inValue;
        }

        /// <summary>
        /// A length added along the destination frame's Vz axis, after the X and Y offsets.
        /// </summary>
        private double zOffset;
        /// <summary>
        /// Gets or sets the Z offset
        /// </summary>
        [LengthParameterType(Name = nameof(Properties.Resources.FrameOnFrameConstraint_ZOffset), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double ZOffset { get { return zOffset; } set { SetZOffset(value, true); } }
        public void SetZOffset(double inValue, bool inManageUndoRedo)
        {
            SetLength(zOffset, inValue, v => { zOffset = v; OnPropertyChanged(nameof(ZOffset), Base.Editables.PropertyModifications.Parameters); }, nameof(ZOffset), inManageUndoRedo);
        }
        public void SetZOffsetRaw(double inValue)
        {
            zOffset = inValue;
        }

        /// <summary>
        /// An angle passed to RotateX once all three offsets are applied; equality checks compare
        /// it within Tolerances.AngleRadian.
        /// </summary>
        private double xRotation;
        /// <summary>
        /// Gets or sets the X rotation
        /// </summary>
        [AngleParameterType(Name = nameof(Properties.Resources.FrameOnFrameConstraint_XRotation), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double XRotation { get { return xRotation; } set { SetXRotation(value, true); } }
        /// <summary>
        /// Goes through SetAngle, the helper used for angle parameters, rather than SetLength.
        /// </summary>
        public void SetXRotation(double inValue, bool inManageUndoRedo)
        {
            SetAngle(xRotation, inValue, v => { xRotation = v; OnPropertyChanged(nameof(XRotation), Base.Editables.PropertyModifications.Parameters); }, nameof(XRotation), inManageUndoRedo);
        }
        public void SetXRotationRaw(double inValue)
        {
            xRotation = inValue;
        }

        /// <summary>
        /// An angle passed to RotateY, after the X rotation.
        /// </summary>
        private double yRotation;
        /// <summary>
        /// Gets or sets the Y rotation
        /// </summary>
        [AngleParameterType(Name = nameof(Properties.Resources.FrameOnFrameConstraint_YRotation), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double YRotation { get { return yRotation; } set { SetYRotation(value, true); } }
        public void SetYRotation(double inValue, bool inManageUndoRedo)
        {
            SetAngle(yRotation, inValue, v => { yRotation = v; OnPropertyChanged(nameof(YRotation), Base.Editables.PropertyModifications.Parameters); }, nameof(YRotation), inManageUndoRedo);
        }
        public void SetYRotationRaw(double inValue)
        {
            yRotation = inValue;
        }

        /// <summary>
        /// An angle passed to RotateZ, which is the last rotation applied.
        /// </summary>
        private double zRotation;
        /// <summary>
        /// Gets or sets the Z rotation
        /// </summary>
        [AngleParameterType(Name = nameof(Properties.Resources.FrameOnFrameConstraint_ZRotation), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double ZRotation { get { return zRotation; } set { SetZRotation(value, true); } }
        public void SetZRotation(double inValue, bool inManageUndoRedo)
        {
            SetAngle(zRotation, inValue, v => { zRotation = v; OnPropertyChanged(nameof(ZRotation), Base.Editables.PropertyModifications.Parameters); }, nameof(ZRotation), inManageUndoRedo);
        }
        public void SetZRotationRaw(double inValue)
        {
            zRotation = inValue;
        }

        /// <summary>
        /// The constraint is not reversible, once applied, it cannot be reversed.
        /// </summary>
        public override bool IsReversible { get { return false; } }
        #endregion // Properties

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public FrameOnFrameConstraint()
            : base()
        {
            // A new constraint starts with Unknown frame types and zero offsets and angles, so the
            // destination frame is used unchanged until these are edited.
            sourceFrameType = ProvidedFrameType.Unknown;
            destinationFrameType = ProvidedFrameType.Unknown;
            xOffset = 0;
            yOffset = 0;
            zOffset = 0;
            xRotation = 0;
            yRotation = 0;
            zRotation = 0;
        }

        /// <summary>
        /// Same defaults as the parameterless constructor; the destination owner is only handed to
        /// the base.
        /// </summary>
        public FrameOnFrameConstraint(IConstrainable inDestinationOwner)
            : base(inDestinationOwner)
        {
            sourceFrameType = ProvidedFrameType.Unknown;
            destinationFrameType = ProvidedFrameType.Unknown;
            xOffset = 0;
            yOffset = 0;
            zOffset = 0;
            xRotation = 0;
            yRotation = 0;
            zRotation = 0;
        }

        /// <summary>
        /// Constructor from a reader
        /// </summary>
        protected FrameOnFrameConstraint(IReader inReader)
            : base(inReader)
        {
            // Reads in the same order and under the same names that WriteRaw writes, after the
            // base constructor has read its own part. Changing one side without the other
            // misaligns the stream.
            sourceFrameType = (ProvidedFrameType)inReader.ReadEnumAsByte(nameof(SourceFrameType));
            destinationFrameType = (ProvidedFrameType)inReader.ReadEnumAsByte(nameof(DestinationFrameType));
            xOffset = inReader.ReadDouble(nameof(XOffset));
            yOffset = inReader.ReadDouble(nameof(YOffset));
            zOffset = inReader.ReadDouble(nameof(ZOffset));
            xRotation = inReader.ReadDouble(nameof(XRotation));
            yRotation = inReader.ReadDouble(nameof(YRotation));
            zRotation = inReader.ReadDouble(nameof(ZRotation));
        }

        #region Cloning & copying

        /// <summary>
        /// Clone path: delegates to the copy constructor with null copying infos.
        /// </summary>
        public FrameOnFrameConstraint(FrameOnFrameConstraint inFrameOnFrameConstraint)
            : this(inFrameOnFrameConstraint, null)
        {
        }

        /// <summary>
        /// Copies the fields directly instead of calling the setters, so the copy raises no change
        /// events and records no undo steps.
        /// </summary>
        public FrameOnFrameConstraint(FrameOnFrameConstraint inFrameOnFrameConstraint, CopyingInfos inInfos)
            : base(inFrameOnFrameConstraint, inInfos)
        {
            sourceFrameType = inFrameOnFrameConstraint.sourceFrameType;
            destinationFrameType = inFrameOnFrameConstraint.destinationFrameType;
            xOffset = inFrameOnFrameConstraint.xOffset;
            yOffset = inFrameOnFrameConstraint.yOffset;
            zOffset = inFrameOnFrameConstraint.zOffset;
            xRotation = inFrameOnFrameConstraint.xRotation;
            yRotation = inFrameOnFrameConstraint.yRotation;
            zRotation = inFrameOnFrameConstraint.zRotation;
        }

        #endregion // Cloning & copying

        /// <summary>
        /// Constructor from the macro action
        /// </summary>
        public FrameOnFrameConstraint(IDocument inDocument, IFrameOnFrameConstraintMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // Takes every parameter from the macro action, which CreateMacroAction builds from an
            // existing constraint.
            sourceFrameType = inMacroAction.SourceFrameType;
            destinationFrameType = inMacroAction.DestinationFrameType;
            xOffset = inMacroAction.XOffset;
            yOffset = inMacroAction.YOffset;
            zOffset = inMacroAction.ZOffset;
            xRotation = inMacroAction.XRotation;
            yRotation = inMacroAction.YRotation;
            zRotation = inMacroAction.ZRotation;
        }

        /// <summary>
        /// Uses reference identity, so the hash stays the same while the offsets, angles and frame
        /// types are edited.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion // Construction

        #region Methods

        /// <summary>
        /// Multiplies each offset by LengthFactorFromUnit and each angle by AngleFactorFromUnit.
        /// For example, with a factor of 1000, an xOffset of 0.25 becomes 250. The setters get
        /// false, so change events fire but no undo entries are made. Only the base result is
        /// returned, whatever changed here.
        /// </summary>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            {
                var factor = inConfiguration.LengthFactorFromUnit();

                SetXOffset(xOffset * factor, false);
                SetYOffset(yOffset * factor, false);
                SetZOffset(zOffset * factor, false);
            }
            {
                var factor = inConfiguration.AngleFactorFromUnit();

                SetXRotation(xRotation * factor, false);
                SetYRotation(yRotation * factor, false);
                SetZRotation(zRotation * factor, false);
            }

            return base.ApplyUnits(inConfiguration);
        }
        /// <summary>
        /// Does the same scaling as ApplyUnits, but through the Raw setters, so no change events
        /// and no undo entries occur.
        /// </summary>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            {
                var factor = inConfiguration.LengthFactorFromUnit();

                SetXOffsetRaw(xOffset * factor);
                SetYOffsetRaw(yOffset * factor);
                SetZOffsetRaw(zOffset * factor);
            }
            {
                var factor = inConfiguration.AngleFactorFromUnit();

                SetXRotationRaw(xRotation * factor);
                SetYRotationRaw(yRotation * factor);
                SetZRotationRaw(zRotation * factor);
            }

            return base.ApplyUnitsRaw(inConfiguration);
        }

        /// <summary>
        /// Gets the constraint title
        /// </summary>
        public override string Title => Properties.Resources.Constraint_FrameOnFrame;

        /// <summary>
        /// Gets the constraint description
        /// </summary>
        public override string Descr => Properties.Resources.Constraint_FrameOnFrame;

        /// <summary>
        /// False when there is no source, or when the source cannot provide the chosen frame type.
        /// </summary>
        public override bool HasSourceValid
        {
            get
            {
                return Source != null && Source.HasFrame(sourceFrameType);
            }
        }

        /// <summary>
        /// False when there is no destination, or when the destination cannot provide the chosen
        /// frame type.
        /// </summary>
        public override bool HasDestinationValid
        {
            get
            {
                return Destination != null && Destination.HasFrame(destinationFrameType);
            }
        }

        /// <summary>
        /// Repeats the two validity checks and returns false, adding no joint, if either check
        /// fails. On success it returns true after exactly one joint has been added.
        /// </summary>
        public override bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism)
        {
            if (Source == null || Destination == null)
                return false;

            if (!Source.HasFrame(sourceFrameType) || !Destination.HasFrame(destinationFrameType))
                return false;

            // Fetched in absolute form first, so that it can be made relative to the first body.
            var bodyFrame = Source.GetAbsoluteFrame(sourceFrameType);
            // The source frame is expressed relative to the first body's frame.
            bodyFrame = inFirstBody.Frame.ToRelative(bodyFrame);
            var geomBody = Destination.GetAbsoluteFrame(destinationFrameType);
            // The destination frame is made relative to the second body's frame, as the source is
            // to the first body's.
            geomBody = inSecondBody.Frame.ToRelative(geomBody);
            // Each offset is scaled by the frame's own axis vector, taken after the frame was made
            // relative and before any rotation. For example, with Po at (0,0,0), Vx equal to
            // (1,0,0) and xOffset 2, Po moves to (2,0,0). The move equals the offset only if the
            // axis has unit length.
            geomBody.Po += xOffset * geomBody.Vx;
            geomBody.Po += yOffset * geomBody.Vy;
            geomBody.Po += zOffset * geomBody.Vz;
            // The rotations run in the order X, then Y, then Z, each about the frame as left by
            // the previous step. Reordering them gives a different final frame.
            geomBody.RotateX(xRotation);
            geomBody.RotateY(yRotation);
            geomBody.RotateZ(zRotation);

            // The joint joins the two bodies through the source-side frame and the adjusted
            // destination-side frame. Tag points back to this constraint, so the joint can be
            // traced to it.
            var foj = new FrameOnFrameJoint(inFirstBody, inSecondBody, bodyFrame, geomBody);
            foj.Tag = this;
            ioMechanism.AddJoint(foj);
            return true;
        }

        /// <summary>
        /// Wraps this constraint and the scene object into a macro action, the same type the
        /// macro-action constructor reads from.
        /// </summary>
        public override IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
        {
            return new FrameOnFrameConstraintMacroAction(this, inPositionableSceneObject);
        }

        #region IEquatable

        /// <summary>
        /// Any object that is not a FrameOnFrameConstraint is never similar. Frame types must match
        /// exactly, offsets within 1e-09 and angles within Tolerances.AngleRadian; the base check
        /// then decides.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            var other = inOther as FrameOnFrameConstraint;
            if (other == null)
                return false;

            if (sourceFrameType != other.sourceFrameType)
                return false;
            if (destinationFrameType != other.destinationFrameType)
                return false;
            if (!xOffset.EqualsWithTol(other.xOffset, 1e-09))
                return false;
            if (!yOffset.EqualsWithTol(other.yOffset, 1e-09))
                return false;
            if (!zOffset.EqualsWithTol(other.zOffset, 1e-09))
                return false;
            if (!xRotation.EqualsWithTol(other.xRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
                return false;
            if (!yRotation.EqualsWithTol(other.yRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
                return false;
            if (!zRotation.EqualsWithTol(other.zRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
                return false;

            return base.IsSimilar(other);
        }
        /// <summary>
        /// Runs the same field checks as IsSimilar, and returns false on null, before deferring to
        /// base.Equals.
        /// </summary>
        public bool Equals(FrameOnFrameConstraint other)
        {
            if (other == null)
                return false;

            if (sourceFrameType != other.sourceFrameType)
                return false;
            if (destinationFrameType != other.destinationFrameType)
                return false;
            if (!xOffset.EqualsWithTol(other.xOffset, 1e-09))
                return false;
            if (!yOffset.EqualsWithTol(other.yOffset, 1e-09))
                return false;
            if (!zOffset.EqualsWithTol(other.zOffset, 1e-09))
                return false;
            if (!xRotation.EqualsWithTol(other.xRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
                return false;
            if (!yRotation.EqualsWithTol(other.yRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
                return false;
            if (!zRotation.EqualsWithTol(other.zRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
                return false;

            return base.Equals(other);
        }
        /// <summary>
        /// Copies each value that differs through its public property, so every copy records an
        /// undo step and raises a change event. The non-short-circuit | makes base.Equalise run
        /// even when a field here has already changed. The result is true if anything changed on
        /// either level.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as FrameOnFrameConstraint;
            if (other == null)
                return false;

            var hasChanged = false;
            if (sourceFrameType != other.sourceFrameType)
            {
                SourceFrameType = other.sourceFrameType;
                hasChanged = true;
            }
            if (destinationFrameType != other.destinationFrameType)
            {
                DestinationFrameType = other.destinationFrameType;
                hasChanged = true;
            }
            if (!xOffset.EqualsWithTol(other.xOffset, 1e-09))
            {
                XOffset = other.xOffset;
                hasChanged = true;
            }
            if (!yOffset.EqualsWithTol(other.yOffset, 1e-09))
            {
                YOffset = other.yOffset;
                hasChanged = true;
            }
            if (!zOffset.EqualsWithTol(other.zOffset, 1e-09))
            {
                ZOffset = other.zOffset;
                hasChanged = true;
            }
            if (!xRotation.EqualsWithTol(other.xRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                XRotation = other.xRotation;
                hasChanged = true;
            }
            if (!yRotation.EqualsWithTol(other.yRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                YRotation = other.yRotation;
                hasChanged = true;
            }
            if (!zRotation.EqualsWithTol(other.zRotation, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                ZRotation = other.zRotation;
                hasChanged = true;
            }

            return hasChanged | base.Equalise(inOther);
        }

        #endregion // IEquatable

        /// <summary>
        /// Reached only by name through the KnownType attribute. It returns every type the
        /// application's KnownObjectFactory lists.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region Types & cloning

        /// <summary>
        /// Returns the fixed Guid declared at the top of the class.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        /// <summary>
        /// Builds a default instance with the parameterless constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new FrameOnFrameConstraint();
        }
        /// <summary>
        /// Builds an instance that reads its state through the protected reader constructor.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new FrameOnFrameConstraint(reader);
        }
        /// <summary>
        /// Lists only this class as the type it contributes.
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(FrameOnFrameConstraint) };
        }
        /// <summary>
        /// Copies without copying infos, the same as the single-argument copy constructor.
        /// </summary>
        public override object Clone()
        {
            return new FrameOnFrameConstraint(this);
        }
        /// <summary>
        /// Passes the copying infos on to the base copy constructor.
        /// </summary>
        public override object Copy(CopyingInfos inInfos)
        {
            return new FrameOnFrameConstraint(this, inInfos);
        }

        /// <summary>
        /// Writes the base part first and then the eight fields, adding up the sizes each writer
        /// call reports. The frame types are stored as single bytes, so ProvidedFrameType values
        /// have to fit in a byte to come back intact.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);

            size += inWriter.WriteEnumAsByte<ProvidedFrameType>(nameof(SourceFrameType), (byte)sourceFrameType);
            size += inWriter.WriteEnumAsByte<ProvidedFrameType>(nameof(DestinationFrameType), (byte)destinationFrameType);
            size += inWriter.WriteDouble(nameof(XOffset), xOffset);
            size += inWriter.WriteDouble(nameof(YOffset), yOffset);
            size += inWriter.WriteDouble(nameof(ZOffset), zOffset);
            size += inWriter.WriteDouble(nameof(XRotation), xRotation);
            size += inWriter.WriteDouble(nameof(YRotation), yRotation);
            size += inWriter.WriteDouble(nameof(ZRotation), zRotation);

            return size;
        }

        /// <summary>
        /// Reads the base part first and then the fields in WriteRaw's order, assigning them
        /// directly so reading raises no change events and makes no undo entries.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            sourceFrameType = (ProvidedFrameType)inReader.ReadEnumAsByte(nameof(SourceFrameType));
            destinationFrameType = (ProvidedFrameType)inReader.ReadEnumAsByte(nameof(DestinationFrameType));
            xOffset = inReader.ReadDouble(nameof(XOffset));
            yOffset = inReader.ReadDouble(nameof(YOffset));
            zOffset = inReader.ReadDouble(nameof(ZOffset));
            xRotation = inReader.ReadDouble(nameof(XRotation));
            yRotation = inReader.ReadDouble(nameof(YRotation));
            zRotation = inReader.ReadDouble(nameof(ZRotation));
        }
        #endregion // Types & cloning

        #endregion // Methods
    }
}
