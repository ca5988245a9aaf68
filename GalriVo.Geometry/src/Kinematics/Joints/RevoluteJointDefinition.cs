/*
 * Defines a revolute joint: an axis reference, an optional angular range given by a flag and two
 * limit angles, and a motor flag, on top of the two rigid groups from PairJointDefinition. Each
 * value has the same three setters as the base groups: the public property with undo handling, a
 * variant where the caller chooses undo handling, and a Raw assignment. The class also serves as a
 * clip provider for animations and builds a joint state from the target angle of its generated
 * handle. It supplies its type identifier and factory delegates so readers can recreate it, and
 * WriteRaw and both read paths handle the fields in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Animations.Clips;
using GalriVo.Geometry.Configurations.States;
using GalriVo.Geometry.Kinematics.Joints;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// The KnownType attribute points the data contract serializer at the static GetKnownType
    /// method below.
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public class RevoluteJointDefinition : PairJointDefinition, IEquatable<RevoluteJointDefinition>, IClipProvider
    {
        private const PropertyModifications AxisPM = PropertyModifications.Value;
        private const PropertyModifications LimitsPM = PropertyModifications.Value;

        /// <summary>
        /// Null means no axis; the reference-walking, copy and Replace members all skip it in that
        /// case.
        /// </summary>
        private IAxisProviderReference axisRef;
        /// <summary>
        /// Limits, motor and axis all report plain value modifications, and HasLimits,
        /// MinimumAngle, MaximumAngle and UseMotor share one constant.
        /// </summary>
        private bool hasLimits;
        private double minimumAngle;
        private double maximumAngle;
        private bool useMotor;

        /// <summary>
        /// Always 0.0; TryGetJointState compares the handle's target angle against it to tell the
        /// default pose from a turned one.
        /// </summary>
        public double InitialAngle => 0.0;

        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IAxisProviderReference Axis
        {
            get => axisRef;
            set => SetAxisRef(value, true);
        }

        public void SetAxisRaw(IAxisProviderReference inValue)
        {
            axisRef = inValue;
        }

        /// <summary>
        /// SetReference gets the old and new reference and a callback that stores the field and
        /// raises the Axis change event; inManageUndoRedo is passed through.
        /// </summary>
        public void SetAxisRef(IAxisProviderReference inValue, bool inManageUndoRedo)
        {
            SetReference(axisRef, inValue, v => { axisRef = v; OnPropertyChanged(nameof(Axis), AxisPM); }, nameof(Axis), AxisPM, inManageUndoRedo);
        }

        [BooleanParameterType(Name = "RevoluteJointDefinition_HasLimits", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool HasLimits
        {
            get => hasLimits;
            set => SetHasLimits(value, true);
        }

        /// <summary>
        /// SetValue gets the old and new flag plus a callback that stores the field and raises the
        /// HasLimits change; inManageUndoRedo decides undo handling.
        /// </summary>
        public void SetHasLimits(bool inValue, bool inManageUndoRedo)
        {
            SetValue(hasLimits, inValue, v => { hasLimits = v; OnPropertyChanged(nameof(HasLimits), LimitsPM); }, nameof(HasLimits), inManageUndoRedo);
        }

        public void SetHasLimitsRaw(bool inValue)
        {
            hasLimits = inValue;
        }

        [AngleParameterType(Name = "RevoluteJointDefinition_MinimumAngle", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double MinimumAngle
        {
            get => minimumAngle;
            set => SetMinimumAngle(value, true);
        }

        /// <summary>
        /// The callback stores the angle and raises the MinimumAngle change; inManageUndoRedo is
        /// passed to SetLength unchanged.
        /// </summary>
        public void SetMinimumAngle(double inValue, bool inManageUndoRedo)
        {
            SetLength(minimumAngle, inValue, v => { minimumAngle = v; OnPropertyChanged(nameof(MinimumAngle), LimitsPM); }, nameof(MinimumAngle), inManageUndoRedo);
        }

        public void SetMinimumAngleRaw(double inValue)
        {
            minimumAngle = inValue;
        }

        [AngleParameterType(Name = "RevoluteJointDefinition_MaximumAngle", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double MaximumAngle
        {
            get => maximumAngle;
            set => SetMaximumAngle(value, true);
        }

        /// <summary>
        /// Works like SetMinimumAngle but for the upper angle; this setter does not compare the two
        /// angles.
        /// </summary>
        public void SetMaximumAngle(double inValue, bool inManageUndoRedo)
        {
            SetLength(maximumAngle, inValue, v => { maximumAngle = v; OnPropertyChanged(nameof(MaximumAngle), LimitsPM); }, nameof(MaximumAngle), inManageUndoRedo);
        }

        public void SetMaximumAngleRaw(double inValue)
        {
            maximumAngle = inValue;
        }

        [BooleanParameterType(Name = "RevoluteJointDefinition_UseMotor", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool UseMotor
        {
            get => useMotor;
            set => SetUseMotor(value, true);
        }

        public void SetUseMotor(bool inValue, bool inManageUndoRedo)
        {
            SetValue(useMotor, inValue, v => { useMotor = v; OnPropertyChanged(nameof(UseMotor), LimitsPM); }, nameof(UseMotor), inManageUndoRedo);
        }

        public void SetUseMotorRaw(bool inValue)
        {
            useMotor = inValue;
        }

        /// <summary>
        /// No axis, limits off with both angles 0.0, and motor off.
        /// </summary>
        public RevoluteJointDefinition()
        {
            this.axisRef = null;
            this.hasLimits = false;
            this.minimumAngle = 0.0;
            this.maximumAngle = 0.0;
            this.useMotor = false;
        }

        /// <summary>
        /// Reads the axis, HasLimits and the two angles after the base data in the order WriteRaw
        /// writes them. UseMotor is read only when the file version passes the IsAfter check; older
        /// files carry no such entry, so the flag falls back to false.
        /// </summary>
        protected RevoluteJointDefinition(IReader inReader) : base(inReader)
        {
            this.axisRef = inReader.ReadReference<IAxisProviderReference>(nameof(Axis), this, AxisPM);
            this.hasLimits = inReader.ReadBool(nameof(HasLimits));
            this.minimumAngle = inReader.ReadDouble(nameof(MinimumAngle));
            this.maximumAngle = inReader.ReadDouble(nameof(MaximumAngle));
            if (inReader.FileVersion.IsAfter(1, 0, 62))
            {
                this.useMotor = inReader.ReadBool(nameof(UseMotor));
            }
            else
            {
                this.useMotor = false;
            }
        }

        protected RevoluteJointDefinition(RevoluteJointDefinition inRevoluteJointDefinition) : this(inRevoluteJointDefinition, null) { }

        /// <summary>
        /// Without CopyingInfos the axis reference is cloned with this joint as its new owner; with
        /// it the reference is copied through inInfos. Limits and the motor flag are plain values
        /// and are copied directly.
        /// </summary>
        protected RevoluteJointDefinition(RevoluteJointDefinition inRevoluteJointDefinition, CopyingInfos inInfos) : base(inRevoluteJointDefinition, inInfos)
        {
            if (inInfos is null)
            {
                this.axisRef = (inRevoluteJointDefinition.axisRef is not null) ? (IAxisProviderReference)inRevoluteJointDefinition.axisRef.Clone(this) : null;
            }
            else
            {
                this.axisRef = (inRevoluteJointDefinition.axisRef is not null) ? (IAxisProviderReference)inRevoluteJointDefinition.axisRef.Copy(inInfos) : null;
            }
            this.hasLimits = inRevoluteJointDefinition.hasLimits;
            this.minimumAngle = inRevoluteJointDefinition.minimumAngle;
            this.maximumAngle = inRevoluteJointDefinition.maximumAngle;
            this.useMotor = inRevoluteJointDefinition.useMotor;
        }

        /// <summary>
        /// When an axis identifier is given but TryCreateReference fails, axisRef keeps the null
        /// set by the default initializer. The limit and motor values are assigned to fields
        /// directly, so they raise no change events.
        /// </summary>
        protected RevoluteJointDefinition(IDocument inDocument, IRevoluteJointDefinitionMacroAction inMacroAction) : base(inDocument, inMacroAction)
        {
            if (inMacroAction.AxisIdentifier is not null)
            {
                if (inMacroAction.AxisIdentifier.TryCreateReference(inDocument, out IAxisProviderReference l_Reference) == true)
                {
                    SetAxisRef(l_Reference, false);
                }
            }
            else
            {
                this.axisRef = null;
            }
            this.hasLimits = inMacroAction.HasLimits;
            this.minimumAngle = inMacroAction.MinimumAngle;
            this.maximumAngle = inMacroAction.MaximumAngle;
            this.useMotor = inMacroAction.UseMotor;
        }

        /// <summary>
        /// Base items come first, then any items the axis reference points at.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable l_Item in base.GetReferencedItems())
            {
                yield return l_Item;
            }
            if (this.axisRef is not null)
            {
                foreach (IEditable l_Item in this.axisRef.ReferencedItems)
                {
                    yield return l_Item;
                }
            }
        }

        /// <summary>
        /// Each axis item is wrapped in a ByReference tagged with Axis, after all base entries.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference l_ByReference in base.GetByReferenceItems())
            {
                yield return l_ByReference;
            }
            if (this.axisRef is not null)
            {
                foreach (IEditable l_Item in this.axisRef.ReferencedItems)
                {
                    yield return new ByReference(l_Item, nameof(this.Axis), PropertyModifications.Value);
                }
            }
        }

        /// <summary>
        /// The limits are angles, so they are scaled by the angle factor.
        /// </summary>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Both limits are multiplied by one factor: with a factor of 2, limits of 10 and 30
            // become 20 and 60. The setters run with undo handling off.
            double l_Factor = inConfiguration.AngleFactorFromUnit();
            SetMinimumAngle(this.minimumAngle * l_Factor, false);
            SetMaximumAngle(this.maximumAngle * l_Factor, false);
            return base.ApplyUnits(inConfiguration);
        }

        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            // Same scaling as ApplyUnits, but through the Raw setters, so no change events are
            // raised.
            double l_Factor = inConfiguration.AngleFactorFromUnit();
            SetMinimumAngleRaw(this.minimumAngle * l_Factor);
            SetMaximumAngleRaw(this.maximumAngle * l_Factor);
            return base.ApplyUnitsRaw(inConfiguration);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as RevoluteJointDefinition);
        }

        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the axis, limits or flags compared in
            // Equals.
            return RuntimeHelpers.GetHashCode(this);
        }

        public override void Unreference(bool inManageUndoRedo)
        {
            // Clears the axis through SetAxisRef so the undo flag is honoured, then lets the base
            // class clear the rigid groups.
            SetAxisRef(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            // When an identifier changed, only Identifier is returned and the base class is not
            // consulted at all.
            if (inModifications.Contains(PropertyModifications.Identifier))
            {
                return PropertyModifications.Identifier;
            }
            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        /// <summary>
        /// Succeeds only when the handle exists and its generated object is an
        /// IRevoluteJointHandle; otherwise outState stays null and the result is false.
        /// </summary>
        public override bool TryGetJointState(IScene inScene, out IJointState outState)
        {
            outState = null;
            if (!(this.Handle?.GetGeneratedObject<IRevoluteJointHandle>() is IRevoluteJointHandle l_RevoluteJointHandle))
            {
                return false;
            }

            double l_TargetAngle = l_RevoluteJointHandle.GetTargetAngle();
            // Within tolerance of 0.0 the joint is in its default pose: a target of 0.0 gives
            // DefaultRevoluteJointState, while 0.5 gives AngleRevoluteJointState holding 0.5.
            if (l_TargetAngle.EqualsWithTolFast(this.InitialAngle))
            {
                outState = new DefaultRevoluteJointState(this);
            }
            else
            {
                outState = new AngleRevoluteJointState(this, l_TargetAngle);
            }

            return true;
        }

        /// <summary>
        /// The axis uses Editable.AreSimilar rather than object.Equals; the angles count as equal
        /// within 1e-9, so 1.0 and 1.0 + 5e-10 match.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            if (!(inOther is RevoluteJointDefinition l_Other))
            {
                return false;
            }
            if (!Editable.AreSimilar(this.axisRef, l_Other.axisRef))
            {
                return false;
            }
            if (this.hasLimits != l_Other.hasLimits)
            {
                return false;
            }
            if (!this.minimumAngle.EqualsWithTol(l_Other.minimumAngle, 1e-9))
            {
                return false;
            }
            if (!this.maximumAngle.EqualsWithTol(l_Other.maximumAngle, 1e-9))
            {
                return false;
            }
            if (this.useMotor != l_Other.useMotor)
            {
                return false;
            }
            return base.IsSimilar(l_Other);
        }

        /// <summary>
        /// Null returns false; the axis must be equal under object.Equals, the flags must match
        /// exactly and the angles within 1e-9, and only then is the base comparison consulted.
        /// </summary>
        public bool Equals(RevoluteJointDefinition other)
        {
            if (other is null)
            {
                return false;
            }
            if (!object.Equals(this.axisRef, other.axisRef))
            {
                return false;
            }
            if (this.hasLimits != other.hasLimits)
            {
                return false;
            }
            if (!this.minimumAngle.EqualsWithTol(other.minimumAngle, 1e-9))
            {
                return false;
            }
            if (!this.maximumAngle.EqualsWithTol(other.maximumAngle, 1e-9))
            {
                return false;
            }
            if (this.useMotor != other.useMotor)
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Copies the differing values from another joint and reports whether anything changed.
        /// Every value goes through its property setter, so each change is recorded for undo and
        /// notifies.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is RevoluteJointDefinition l_Other))
            {
                return false;
            }

            bool l_IsModified = false;
            if (!object.Equals(this.axisRef, l_Other.axisRef))
            {
                this.Axis = l_Other.axisRef;
                l_IsModified = true;
            }
            if (this.hasLimits != l_Other.hasLimits)
            {
                this.HasLimits = l_Other.hasLimits;
                l_IsModified = true;
            }
            if (!this.minimumAngle.EqualsWithTol(l_Other.minimumAngle, 1e-9))
            {
                this.MinimumAngle = l_Other.minimumAngle;
                l_IsModified = true;
            }
            if (!this.maximumAngle.EqualsWithTol(l_Other.maximumAngle, 1e-9))
            {
                this.MaximumAngle = l_Other.maximumAngle;
                l_IsModified = true;
            }
            if (this.useMotor != l_Other.useMotor)
            {
                this.UseMotor = l_Other.useMotor;
                l_IsModified = true;
            }
            // The single | makes base.Equalise run even when a value here already changed.
            return l_IsModified | base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// The fixed GUID lets the known-object machinery identify this type apart from its name.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        private static readonly Guid TypeIdentifier = new Guid("BD1E81AF-54A4-472B-BA4D-86EE339FFF95");

        /// <summary>
        /// Factory delegates: one builds an empty joint, the other rebuilds one from a reader
        /// through the reading constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new RevoluteJointDefinition();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => new RevoluteJointDefinition(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(RevoluteJointDefinition) };
        }

        /// <summary>
        /// A non-null axis replaces itself from the other joint's axis, which may be null;
        /// base.Replace always runs.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            if (!(inOther is RevoluteJointDefinition l_Other))
            {
                return false;
            }
            bool l_IsModified = false;
            if (this.axisRef is not null)
            {
                l_IsModified |= this.axisRef.Replace(l_Other.axisRef, inInfos);
            }
            return l_IsModified | base.Replace(l_Other, inInfos);
        }

        public static string LocalizedClassName => Properties.Resources.RevoluteJointDefinition_RevoluteJointDefinition;

        protected override string GetLocalizedName()
        {
            return LocalizedClassName;
        }

        /// <summary>
        /// Clone uses the copy constructor without CopyingInfos, so the rigid groups are shared and
        /// the axis is cloned; Copy passes inInfos so both are copied through it.
        /// </summary>
        public override object Clone()
        {
            return new RevoluteJointDefinition(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new RevoluteJointDefinition(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long l_Size = base.WriteRaw(inWriter);
            // Returns the byte total of all entries; ReadRaw and the reading constructor must read
            // these names in this order.
            l_Size += inWriter.WriteReference(nameof(Axis), axisRef);
            l_Size += inWriter.WriteBool(nameof(HasLimits), hasLimits);
            l_Size += inWriter.WriteDouble(nameof(MinimumAngle), minimumAngle);
            l_Size += inWriter.WriteDouble(nameof(MaximumAngle), maximumAngle);
            l_Size += inWriter.WriteBool(nameof(UseMotor), useMotor);

            return l_Size;
        }

        public string ClipProviderName
        {
            get
            {
                // Takes the first back reference whose editable is a Kinematic. If one is found
                // the name is that kinematic's tree text, " | " and this joint's tree text; with
                // no such back reference, including when there are none, it falls back to
                // UserName.
                Kinematic l_Kinematic = null;
                int l_Count = this.BackReferencesCount;
                for (int l_Index = 0; l_Index < l_Count; l_Index++)
                {
                    l_Kinematic = this.GetBackReference(l_Index).Editable as Kinematic;
                    if (l_Kinematic is not null)
                    {
                        break;
                    }
                }
                if(l_Kinematic is not null)
                {
                    return l_Kinematic.GetTreeText() + " | " + this.GetTreeText();
                }
                return base.UserName;
            }
        }

        /// <summary>
        /// A joint allows at most one clip per animation: false when the animation already has a
        /// clip on this joint.
        /// </summary>
        public bool CanAddClip(Animation inAnimation)
        {
            return !inAnimation.HasClipOnSceneObject(this);
        }

        public bool CanAddClip(IClipGroup inClipGroup)
        {
            // Clip groups never accept this joint.
            return false;
        }

        /// <summary>
        /// Each call creates a new RevoluteJointClip bound to this joint.
        /// </summary>
        public IClip GetClip()
        {
            return new RevoluteJointClip
            {
                SceneObject = this
            };
        }

        /// <summary>
        /// Same order and version check as the reading constructor, for when an existing instance
        /// is reloaded.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.axisRef = inReader.ReadReference<IAxisProviderReference>(nameof(Axis), this, AxisPM);
            this.hasLimits = inReader.ReadBool(nameof(HasLimits));
            this.minimumAngle = inReader.ReadDouble(nameof(MinimumAngle));
            this.maximumAngle = inReader.ReadDouble(nameof(MaximumAngle));
            if (inReader.FileVersion.IsAfter(1, 0, 62))
            {
                this.useMotor = inReader.ReadBool(nameof(UseMotor));
            }
            else
            {
                this.useMotor = false;
            }
        }
    }
}
