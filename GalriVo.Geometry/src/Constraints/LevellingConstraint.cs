/*
 * Builds a spatial angle joint between a direction read from one referenced source and a fixed Z
 * or X axis when a mechanism is assembled, and keeps the settings that shape that joint. The
 * source is held as a direction-provider reference together with the kind of direction to ask it
 * for. Levelling type, angle and a reversal flag then decide the axis, the target angle and the
 * sign of the direction. Public setters go through SetValue, SetReference or SetLength with a
 * store-and-notify callback. Readers, copy constructors and ApplyUnitsRaw assign fields directly
 * instead. A companion macro action captures the same values with the source as an identifier, and
 * the document-and-macro constructor turns it back into a constraint.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Mechanisms;
using GalriVo.Geometry.Mechanisms.Joints;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;

namespace GalriVo.Geometry.Constraints
{
    [DataContract]
    [KnownType("GetKnownType")]
    [DebuggerDisplay("LevellingConstraint {ToString()}")]
    public class LevellingConstraint : Constraint,
                                       IEquatable<LevellingConstraint>,
                                       IPairConstraint
    {
        #region Constants

        /// <summary>
        /// Value returned by GetTypeIdentifier for every instance of this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("EE687B83-3755-4D28-A924-160F940A7E58");

        /// <summary>
        /// Modification flags sent with each change notification; SourcePM is also passed to
        /// SetReference, to ReadReference and to each ByReference item for the source.
        /// </summary>
        private const PropertyModifications SourceDirectionTypePM = (PropertyModifications)1;

        private const PropertyModifications SourcePM = (PropertyModifications)1;
        private const PropertyModifications AnglePM = (PropertyModifications)1;
        private const PropertyModifications IsReversedPM = (PropertyModifications)1;
        private const PropertyModifications StructuredBasicConstraintPM = (PropertyModifications)1;

        #endregion

        #region Properties

        /// <summary>
        /// Kind of direction requested from the source; both AddToMechanism and HasSourceValid ask
        /// the source for this kind, and new instances start at Unknown.
        /// </summary>
        private ProvidedDirectionType sourceDirectionType;
        [EnumByteParameterType(Name = "LevellingConstraint_SourceDirectionType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedDirectionType))]
        public ProvidedDirectionType SourceDirectionType
        {
            get => sourceDirectionType;
            set => SetSourceDirectionType(value, true);
        }
        /// <summary>
        /// The value and the undo flag are passed on to SetValue, whose callback stores the field
        /// and raises the notification.
        /// </summary>
        public void SetSourceDirectionType(ProvidedDirectionType inValue, bool inManageUndoRedo)
        {
            this.SetValue(sourceDirectionType,
                          inValue,
                          delegate (ProvidedDirectionType v)
                          {
                              sourceDirectionType = v;
                              OnPropertyChanged("SourceDirectionType", SourceDirectionTypePM);
                          },
                          "SourceDirectionType",
                          inManageUndoRedo);
        }

        /// <summary>
        /// Live reference to the object supplying the direction; null makes HasSourceValid false
        /// and AddToMechanism return false. It is skipped by data-contract serialization and
        /// persisted only through WriteRaw and ReadRaw.
        /// </summary>
        private IDirectionProviderReference sourceRef;
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IDirectionProviderReference Source
        {
            get => sourceRef;
            set => SetSourceRef(value, true);
        }
        /// <summary>
        /// Uses SetReference rather than SetValue and also hands it SourcePM, so the reference
        /// change is reported with its flag; Unreference calls this with null.
        /// </summary>
        public void SetSourceRef(IDirectionProviderReference inValue, bool inManageUndoRedo)
        {
            this.SetReference(sourceRef,
            inValue,
            delegate (IDirectionProviderReference v)
            {
                sourceRef = v;

                OnPropertyChanged("Source", SourcePM);
            },
            "Source",
            SourcePM,
            inManageUndoRedo);
        }

        /// <summary>
        /// Picks the fixed axis in AddToMechanism: Horizontal pairs the direction with Z and
        /// Vertical with X.
        /// </summary>
        private LevellingType levellingType;
        [EnumParameterType(Name = "LevellingConstraint_Type", ResourceType = typeof(Resources), EnumType = typeof(LevellingType))]
        [DataMember]
        public LevellingType LevellingType
        {
            get => levellingType;
            // There is no separate Set method with an undo flag here; the setter always passes
            // true to SetValue.
            set => this.SetValue(this.levellingType,
                                 value,
                                 delegate (LevellingType e)
                                 {
                                     this.levellingType = e;
                                     OnPropertyChanged("LevellingType",
                                                       StructuredBasicConstraintPM);
                                 },
                                 "LevellingType",
                                 true);
        }

        /// <summary>
        /// Treated as radians in AddToMechanism, which accepts only 0 up to π plus the radian
        /// tolerance.
        /// </summary>
        private double angle;
        [AngleParameterType(Name = "LevellingConstraint_Angle", ResourceType = typeof(Resources))]
        [DataMember(Name = "Ang")]
        public double Angle
        {
            get => angle;
            set => SetAngle(value, true);
        }
        /// <summary>
        /// Routed through SetLength with the same store-and-notify callback that the other setters
        /// use.
        /// </summary>
        public void SetAngle(double inValue, bool inManageUndoRedo)
        {
            this.SetLength(this.angle,
                           inValue,
                           delegate (double v)
                           {
                               this.angle = v;
                               OnPropertyChanged("Angle", AnglePM);
                           },
                           "Angle",
                           inManageUndoRedo);
        }
        /// <summary>
        /// Stores the angle with no notification and no undo handling; ApplyUnitsRaw depends on
        /// this.
        /// </summary>
        public void SetAngleRaw(double inValue) => this.angle = inValue;

        /// <summary>
        /// When true, AddToMechanism flips the source direction before building the joint.
        /// </summary>
        private bool isReversed;
        /// <inheritdoc />
        [BooleanParameterType(Name = "Constraint_IsReversed", ResourceType = typeof(Resources))]
        [DataMember(Name = "R", EmitDefaultValue = false)]
        public override bool IsReversed
        {
            get => isReversed;
            set => SetIsReversed(value, true);
        }
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            this.SetValue(this.isReversed,
                          inValue,
                          delegate (bool v)
                          {
                              this.isReversed = v;
                              OnPropertyChanged("IsReversed", IsReversedPM);
                          },
                          "IsReversed",
                          inManageUndoRedo);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with no source, an Unknown direction kind, Horizontal levelling, a zero angle and
        /// no reversal; the parameterless factory delegate uses this constructor.
        /// </summary>
        public LevellingConstraint() : base()
        {
            this.sourceDirectionType = ProvidedDirectionType.Unknown;
            this.sourceRef = null;

            this.levellingType = LevellingType.Horizontal;
            this.angle = 0.0;
            this.isReversed = false;
        }

        public LevellingConstraint(IConstrainable inConstrainable) : base()
        {
            this.sourceDirectionType = ProvidedDirectionType.Unknown;
            this.sourceRef = null;

            this.levellingType = LevellingType.Horizontal;
            this.angle = 0.0;
            this.isReversed = false;
        }

        /// <summary>
        /// Reads the base fields first, then the same fields in the same order and widths that
        /// WriteRaw writes; ReadRaw repeats this sequence on an existing instance.
        /// </summary>
        protected LevellingConstraint(IReader inReader) : base(inReader)
        {
            this.sourceRef = inReader.ReadReference<IDirectionProviderReference>("Source",
                                                                                 this,
                                                                                 SourcePM);
            this.sourceDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("SourceDirectionType");
            this.levellingType = (LevellingType)inReader.ReadEnumAsInt("LevellingType");
            this.angle = inReader.ReadDouble("Angle");
            this.isReversed = inReader.ReadBool("IsReversed");
        }

        /// <summary>
        /// Passes null copying infos, so the new constraint shares the same source reference
        /// object.
        /// </summary>
        public LevellingConstraint(LevellingConstraint inLevellingConstraint) : this(inLevellingConstraint,
                                                                                     null)
        { }
        public LevellingConstraint(LevellingConstraint inLevellingConstraint,
                                   CopyingInfos inInfos) : base(inLevellingConstraint,
                                                                inInfos)
        {
            // With no copying infos, or with no source, the reference object is shared; otherwise
            // it is duplicated through Copy(inInfos).
            this.sourceRef = (inInfos == null) || inLevellingConstraint.sourceRef == null ? inLevellingConstraint.sourceRef : (IDirectionProviderReference)inLevellingConstraint.sourceRef.Copy(inInfos);
            this.sourceDirectionType = inLevellingConstraint.sourceDirectionType;

            this.levellingType = inLevellingConstraint.levellingType;
            this.angle = inLevellingConstraint.angle;
            this.isReversed = inLevellingConstraint.isReversed;
        }
        /// <summary>
        /// Rebuilds a constraint from a recorded action. The stored identifier is resolved against
        /// the document, and if the identifier is null or cannot be resolved the constraint is left
        /// without a source.
        /// </summary>
        public LevellingConstraint(IDocument inDocument,
                                   ILevellingConstraintMacroAction inMacroAction) : base(inDocument, inMacroAction)
        {
            if ((inMacroAction.SourceIdentifier != null) && inMacroAction.SourceIdentifier.TryCreateReference(inDocument, out IDirectionProviderReference sourceRef))
            {
                // Set through SetSourceRef with undo disabled, so the reference bookkeeping and
                // notification still run during construction.
                this.SetSourceRef(sourceRef, false);
            }
            else
            {
                this.sourceRef = null;
            }
        
            // The remaining fields are copied straight from the action without raising
            // notifications.
            this.sourceDirectionType = inMacroAction.SourceDirectionType;

            this.levellingType = inMacroAction.LevellingType;
            this.isReversed = inMacroAction.IsReversed;
            this.angle = inMacroAction.Angle;
        }

        #endregion

        #region Class methods

        public override bool Equals(object obj)
        {
            return Equals(obj as LevellingConstraint);
        }

        /// <summary>
        /// The hash comes from object identity, not from the fields that Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        protected override string GetImageResourceName()
        {
            return "GalriVo.Geometry.Images.constraint.axisonaxis";
        }

        protected override Assembly GetResourceAssembly()
        {
            return typeof(Stores).GetTypeInfo().Assembly;
        }

        #endregion

        #region IDocumentObject implementation

        public override bool IsReversible => true;

        #endregion

        #region ITitleProvider implementation

        public override string Title => Resources.Constraint_Levelling;

        #endregion

        #region IDescriptionProvider implementation

        public override string Descr => Resources.Constraint_Levelling;

        #endregion

        #region IUnitDependent implementation

        /// <summary>
        /// Multiplies the angle by the configuration's angle factor; for example, 0.5 with a factor
        /// of 2 becomes 1.0. The result is stored through SetAngle without undo, so a notification
        /// is raised, and the base class then converts its own values.
        /// </summary>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            double angleFactor = inConfiguration.AngleFactorFromUnit();

            this.SetAngle(this.angle * angleFactor, false);

            return base.ApplyUnits(inConfiguration);
        }
        /// <summary>
        /// Scales the angle the same way as ApplyUnits but stores it with SetAngleRaw, so no
        /// notification is raised.
        /// </summary>
        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            double angleFactor = inConfiguration.AngleFactorFromUnit();

            this.SetAngleRaw(this.angle * angleFactor);

            return base.ApplyUnitsRaw(inConfiguration);
        }

        #endregion

        #region IReference implementation

        /// <summary>
        /// Clears the source first, using the caller's undo choice, then lets the base class drop
        /// its own references.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            SetSourceRef(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        /// <summary>
        /// Yields the base items first, then every item behind the source reference; with no source
        /// only the base items appear.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable item in base.GetReferencedItems())
            {
                yield return item;
            }

            if (this.sourceRef != null)
            {
                foreach (IEditable item in this.sourceRef.ReferencedItems)
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// Each item behind the source is reported under the property name Source with SourcePM,
        /// which ties it to this property.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference item in base.GetByReferenceItems())
            {
                yield return item;
            }

            if (this.sourceRef != null)
            {
                foreach (IEditable editable in this.sourceRef.ReferencedItems)
                {
                    yield return new ByReference(editable,
                                                 "Source",
                                                 SourcePM);
                }
            }
        }

        #endregion

        #region ISourceConstraint implementation

        public override IReference SourceReference => this.sourceRef;

        IReference ISourceConstraint.Source
        {
            get => this.sourceRef;
            set => SetSourceRef(value as IDirectionProviderReference, true);
        }
        /// <summary>
        /// True only when a source exists and it can supply the kind chosen in SourceDirectionType;
        /// AddToMechanism makes the same two checks before it builds a joint.
        /// </summary>
        public bool HasSourceValid
        {
            get
            {
                return this.Source != null && this.Source.HasDirection(this.sourceDirectionType);
            }
        }

        public override IReferenceable SourceConstraint => sourceRef.Owner;

        #endregion

        #region IPairConstraint implementation

        /// <summary>
        /// The constraint works from a source alone: every destination member returns null or
        /// false, and the destination setters discard the value they receive.
        /// </summary>
        public override IReference DestinationReference => null;

        IReference IPairConstraint.Destination
        {
            get => null;
            set { }
        }
        public bool HasDestinationValid => false;
        public IConstrainable DestinationOwner
        {
            get => null;
            set { }
        }

        public override IReferenceable DestinationConstraint => null;

        #endregion

        #region IConstraint implementation

        /// <summary>
        /// Captures the current settings in an action whose CreateConstraint can later rebuild an
        /// equivalent constraint.
        /// </summary>
        public override IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
        {
            return new LevellingConstraintMacroAction(this,
                                                      inPositionableSceneObject);
        }

        /// <summary>
        /// Adds nothing and returns false when the source is missing, when it cannot supply the
        /// chosen kind, or when the angle is below 0 or above π plus the radian tolerance.
        /// Otherwise it adds exactly one joint and returns true.
        /// </summary>
        public override bool AddToMechanism(Body inFirstBody,
                                            Body inSecondBody,
                                            Mechanism ioMechanism)
        {
            if (this.Source == null) return false;

            if (!this.Source.HasDirection(this.sourceDirectionType)) return false;

            if ((this.angle < 0.0) || (this.angle > Math.PI + GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;

            // The direction is read relative to the source, and the second output is discarded.
            UnitVector direction = this.Source.GetRelativeDirection(this.sourceDirectionType,
                                                                    out _);

            if (this.IsReversed) direction.Reverse();

            // Starts as Z, so any levelling value other than Horizontal or Vertical is also paired
            // with Z.
            UnitVector betweenDir = UnitVector.VZ;
            switch (this.levellingType)
            {
                case LevellingType.Horizontal:
                    betweenDir = UnitVector.VZ;
                    break;

                case LevellingType.Vertical:
                    betweenDir = UnitVector.VX;
                    break;
            }

            // The joint receives the angle plus π/2: an angle of 0 passes π/2 (about 1.5708), and
            // the largest accepted value, π, passes 3π/2 (about 4.7124).
            SpatialAngleJoint joint = new SpatialAngleJoint(inFirstBody,
                                                            inSecondBody,
                                                            direction,
                                                            betweenDir,
                                                            this.angle + (Math.PI / 2.0));
            // The tag links the joint back to the constraint that produced it.
            joint.Tag = this;
            ioMechanism.AddJoint(joint);

            return true;
        }

        #endregion

        #region ISimilar implementation

        /// <summary>
        /// Compares the sources with Editable.AreSimilar rather than by identity, and the angles
        /// within the radian tolerance. Two constraints on equivalent but distinct sources can
        /// therefore be similar without being Equal.
        /// </summary>
        public override bool IsSimilar(object inOther)
        {
            if (!(inOther is LevellingConstraint other)) return false;

            if (!Editable.AreSimilar(this.sourceRef,
                                     other.sourceRef)) return false;
            if (this.sourceDirectionType != other.sourceDirectionType) return false;
            if (this.levellingType != other.levellingType) return false;
            if (this.isReversed != other.isReversed) return false;
            if (!this.angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;

            return base.IsSimilar(other);
        }

        #endregion

        #region IEquatable implementation

        /// <summary>
        /// The source references must be the same object. The angles may differ by up to the radian
        /// tolerance, and base equality is checked last.
        /// </summary>
        public bool Equals(LevellingConstraint other)
        {
            if (other == null) return false;

            if (this.sourceRef != other.sourceRef) return false;
            if (this.sourceDirectionType != other.sourceDirectionType) return false;
            if (this.isReversed != other.isReversed) return false;
            if (this.levellingType != other.levellingType) return false;
            if (!this.angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian)) return false;
            if (!base.Equals(other)) return false;

            return true;
        }

        #endregion

        #region IEqualizable implementation

        /// <summary>
        /// Copies each differing field from the other constraint through its public setter, so
        /// every change takes the undo-managed path and raises its notification. It returns true if
        /// anything changed here or in the base.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is LevellingConstraint other)) return false;

            bool ret = false;

            if (this.sourceRef != other.sourceRef)
            {
                this.Source = other.sourceRef;
                ret = true;
            }
            if (this.sourceDirectionType != other.sourceDirectionType)
            {
                this.SourceDirectionType = other.sourceDirectionType;
                ret = true;
            }



            if (this.levellingType != other.levellingType)
            {
                this.LevellingType = other.levellingType;
                ret = true;
            }
            if (this.isReversed != other.isReversed)
            {
                this.IsReversed = other.isReversed;
                ret = true;
            }
            if (!this.angle.EqualsWithTol(other.angle, GalriVo.Base.Maths.Tolerances.AngleRadian))
            {
                this.Angle = other.angle;
                ret = true;
            }

            // The non-short-circuit | makes the base Equalise run even when a field here has
            // already changed.
            return ret | base.Equalise(inOther);
        }

        #endregion

        #region Knowable implementation

        /// <summary>
        /// Named as a string in the KnownType attribute, so the data-contract serializer calls it
        /// to get every type registered with the known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Factory delegate that builds a blank instance through the parameterless constructor.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                return new LevellingConstraint();
            };
        }

        /// <summary>
        /// Factory delegate that builds an instance directly from a reader through the protected
        /// reader constructor.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader inReader)
            {
                return new LevellingConstraint(inReader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[]
            {
                typeof(LevellingConstraint)
            };
        }

        #endregion

        #region ICloneable implementation

        /// <summary>
        /// Clone passes no copying infos and so shares the source reference, while Copy duplicates
        /// that reference whenever infos are given.
        /// </summary>
        public override object Clone()
        {
            return new LevellingConstraint(this);
        }

        #endregion

        #region ICopyable implementation

        public override object Copy(CopyingInfos inInfos)
        {
            return new LevellingConstraint(this,
                                           inInfos);
        }

        #endregion

        #region IReplaceable implementation

        /// <summary>
        /// Forwards the replacement to the source reference, when one exists, and then to the base
        /// class; it returns false if the other object is not a LevellingConstraint.
        /// </summary>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            if (!(inOther is LevellingConstraint other)) return false;

            bool ret = true;

            if (this.sourceRef != null) ret |= sourceRef.Replace(inOther, inInfos);

            return ret | base.Replace(other,
                                       inInfos);
        }

        #endregion

        #region IWritable implementation

        /// <summary>
        /// Writes the base fields first, then Source, the direction kind as a byte, the levelling
        /// type as an int, the angle and the reversal flag. ReadRaw and the reader constructor must
        /// read them in exactly this order and width.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long totalSize = base.WriteRaw(inWriter);

            totalSize += inWriter.WriteReference("Source",
                                                 this.sourceRef);
            totalSize += inWriter.WriteEnumAsByte<ProvidedDirectionType>("SourceDirectionType", (byte)this.sourceDirectionType);
            totalSize += inWriter.WriteEnumAsInt<LevellingType>("LevellingType", (int)this.levellingType);
            totalSize += inWriter.WriteDouble("Angle", this.angle);
            totalSize += inWriter.WriteBool("IsReversed", this.isReversed);

            return totalSize;
        }

        #endregion

        #region IReadable implementation

        /// <summary>
        /// Assigns fields directly rather than through SetValue or SetReference, so reading raises
        /// no change notifications.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            this.sourceRef = inReader.ReadReference<IDirectionProviderReference>("Source",
                                                                                 this,
                                                                                 SourcePM);
            this.sourceDirectionType = (ProvidedDirectionType)inReader.ReadEnumAsByte("SourceDirectionType");
            this.levellingType = (LevellingType)inReader.ReadEnumAsInt("LevellingType");
            this.angle = inReader.ReadDouble("Angle");
            this.isReversed = inReader.ReadBool("IsReversed");
        }

        #endregion
    }
}
