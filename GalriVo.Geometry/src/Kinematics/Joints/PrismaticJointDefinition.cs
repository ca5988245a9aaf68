/*
 * Models a joint between two rigid groups whose state is a single distance: it holds an optional
 * direction reference, a limits flag and minimum and maximum lengths. Each field is changed
 * through a setter pair: the plain setter passes through the undo-aware helpers and raises
 * OnPropertyChanged from their callback, while the Raw variant only assigns the field. The same
 * four fields are handled in the same order across the reader constructor, ReadRaw, WriteRaw, the
 * copy constructors, Equals, IsSimilar and Equalise, so a new field has to be added to all of
 * them. At runtime, TryGetJointState reads the target distance from the generated handle, and the
 * IClipProvider members let an animation hold one PrismaticJointClip for the joint.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Animations;
using GalriVo.Geometry.Animations.Clips;
using GalriVo.Geometry.Configurations.States;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using static System.FormattableString;

namespace GalriVo.Geometry.Kinematics.Joints
{
    /// <summary>
    /// A prismatic joint.
    /// </summary>
    [KnownType(nameof(GetKnownType))]
    [DataContract]
    public class PrismaticJointDefinition : PairJointDefinition, IEquatable<PrismaticJointDefinition>, IClipProvider
    {
        #region Attributes

        /// <summary>
        /// The <see cref="System.Guid"/> identifying the <see cref="PrismaticJointDefinition"/> class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AD13F1C9-767E-489A-85B2-028251E691B4");
        /// <summary>
        /// Both notification kinds are VALUE; DirectionPM is used for the direction reference and
        /// LimitsPM only for HasLimits, while the distance setters pass PropertyModifications.VALUE
        /// directly.
        /// </summary>
        private const PropertyModifications DirectionPM = PropertyModifications.VALUE;
        private const PropertyModifications LimitsPM = PropertyModifications.VALUE;

        #endregion

        #region Properties

        /// <summary>
        /// A fixed 0.0 that TryGetJointState uses as the rest position when choosing between the
        /// default state and a distance state.
        /// </summary>
        public double InitialPosition
        {
            get
            {
                return 0.0;
            }
        }

        /// <summary>
        /// Gets or sets the direction provider reference of this <see cref="PrismaticJointDefinition"/>.
        /// </summary>
        /// <value>The direction of the joint.</value>
        private IDirectionProviderReference directionRef;

        /// <summary>
        /// Kept out of data-contract and Entity Framework mapping; the reference is instead
        /// persisted by WriteRaw under the key "Direction" and restored by ReadReference.
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public IDirectionProviderReference Direction
        {
            get
            {
                return directionRef;
            }
            set
            {
                SetDirectionRef(value, true);
            }
        }

        /// <summary>
        /// Sets the direction.
        /// </summary>
        public void SetDirectionRaw(IDirectionProviderReference inValue)
        {
            // Assigns the field with no undo/redo recording and no OnPropertyChanged call.
            directionRef = inValue;
        }

        public void SetDirectionRef(IDirectionProviderReference inValue, bool inManageUndoRedo)
        {
            // The field assignment and the change notification happen only inside the callback
            // handed to SetReference, together with the old value, the property name, DirectionPM
            // and the undo flag.
            this.SetReference(directionRef, inValue, (v) => {
                directionRef = v;
                OnPropertyChanged(nameof(Direction), DirectionPM);
            }, nameof(Direction), DirectionPM, inManageUndoRedo);
        }        

        /// <summary>
        /// Autoriser ou non les butées
        /// </summary>
        /// <value><c>true</c> if has limits; otherwise, <c>false</c>.</value>
        private bool hasLimits;

        /// <summary>
        /// The Name is a resource key used to look up the parameter's label in
        /// Properties.Resources.
        /// </summary>
        [BooleanParameterType(Name = "PrismaticJointDefinition_HasLimits", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool HasLimits
        {
            get
            {
                return hasLimits;
            }
            set
            {
                SetHasLimits(value, true);
            }
        }

        public void SetHasLimits(bool inValue, bool inManageUndoRedo)
        {
            // Same pattern as SetDirectionRef: hasLimits changes, and LimitsPM is notified, only
            // inside the callback passed to SetValue.
            this.SetValue(hasLimits, inValue, (v) => {
                hasLimits = v;
                OnPropertyChanged(nameof(HasLimits), LimitsPM);
            }, nameof(HasLimits), inManageUndoRedo);
        }

        public void SetHasLimitsRaw(bool inValue)
        {
            hasLimits = inValue;
        }

        /// <summary>
        /// Valeur de la butée minimum
        /// </summary>
        /// <value>The minimum distance.</value>
        private double minimumDistance;

        /// <summary>
        /// Marked as a length parameter, which is why ApplyUnits rescales it together with
        /// MaximumDistance.
        /// </summary>
        [LengthParameterType(Name = "PrismaticJointDefinition_MinimumDistance", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double MinimumDistance
        {
            get
            {
                return minimumDistance;
            }
            set
            {
                SetMinimumDistance(value, true);
            }
        }

        public void SetMinimumDistance(double inValue, bool inManageUndoRedo)
        {
            // Goes through SetLength rather than SetValue; the field and the notification change
            // only inside the callback.
            this.SetLength(minimumDistance, inValue, (v) => {
                minimumDistance = v;
                OnPropertyChanged(nameof(MinimumDistance), PropertyModifications.VALUE);
            }, nameof(MinimumDistance), inManageUndoRedo);
        }

        /// <summary>
        /// Direct assignment with no notification; ApplyUnitsRaw uses it to rescale the value
        /// silently.
        /// </summary>
        public void SetMinimumDistanceRaw(double inValue)
        {
            minimumDistance = inValue;
        }

        /// <summary>
        /// Valeur de la butée maximum
        /// </summary>
        /// <value>The maximum distance.</value>
        private double maximumDistance;

        [LengthParameterType(Name = "PrismaticJointDefinition_MaximumDistance", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public double MaximumDistance
        {
            get
            {
                return maximumDistance;
            }
            set
            {
                SetMaximumDistance(value, true);
            }
        }

        public void SetMaximumDistance(double inValue, bool inManageUndoRedo)
        {
            // Mirrors SetMinimumDistance for the upper value.
            this.SetLength(maximumDistance, inValue, (v) => {
                maximumDistance = v;
                OnPropertyChanged(nameof(MaximumDistance), PropertyModifications.VALUE);
            }, nameof(MaximumDistance), inManageUndoRedo);
        }

        public void SetMaximumDistanceRaw(double inValue)
        {
            maximumDistance = inValue;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// A new joint has no direction, limits turned off and both distances at 0.0.
        /// </summary>
        public PrismaticJointDefinition()
        {
            directionRef = null;
            hasLimits = false;
            minimumDistance = 0.0;
            maximumDistance = 0.0;
        }

        /// <summary>
        /// Runs base(inReader) before reading, and reads the keys in the same order WriteRaw writes
        /// them: Direction, HasLimits, MinimumDistance, MaximumDistance.
        /// </summary>
        protected PrismaticJointDefinition(IReader inReader)
            : base(inReader)
        {
            // The reader is given this joint as owner and VALUE as the modification kind for the
            // restored reference.
            directionRef = inReader.ReadReference<IDirectionProviderReference>("Direction", this, PropertyModifications.VALUE);

            hasLimits = inReader.ReadBool("HasLimits");

            minimumDistance = inReader.ReadDouble("MinimumDistance");
            maximumDistance = inReader.ReadDouble("MaximumDistance");
        }

        protected PrismaticJointDefinition(PrismaticJointDefinition inPrismaticJointDefinition)
            : this(inPrismaticJointDefinition, null)
        {
        }

        /// <summary>
        /// With inInfos null (the path taken by Clone) the direction reference is cloned against
        /// the new joint; otherwise it is copied with the copying information. Limits and distances
        /// are copied by value.
        /// </summary>
        protected PrismaticJointDefinition(PrismaticJointDefinition inPrismaticJointDefinition, CopyingInfos inInfos)
            : base(inPrismaticJointDefinition, inInfos)
        {
            if (inInfos == null)
            {
                directionRef = inPrismaticJointDefinition.directionRef != null ? (IDirectionProviderReference)inPrismaticJointDefinition.directionRef.Clone(this) : null;
            }
            else
            {
                directionRef = inPrismaticJointDefinition.directionRef != null ? (IDirectionProviderReference)inPrismaticJointDefinition.directionRef.Copy(inInfos) : null;
            }

            hasLimits = inPrismaticJointDefinition.hasLimits;

            minimumDistance = inPrismaticJointDefinition.minimumDistance;
            maximumDistance = inPrismaticJointDefinition.maximumDistance;
        }

        protected PrismaticJointDefinition(IDocument inDocument, IPrismaticJointDefinitionMacroAction inMacroAction) : 
            base(inDocument, inMacroAction)
        {
            // A direction is set only when the macro action carries an identifier and that
            // identifier resolves to a reference in inDocument; the reference is applied through
            // SetDirectionRef without undo/redo. If the identifier is null or cannot be resolved,
            // the direction stays null.
            if (inMacroAction.DirectionIdentifier != null && inMacroAction.DirectionIdentifier.TryCreateReference(inDocument, out IDirectionProviderReference ref0))
            {
                SetDirectionRef(ref0, false);
            }
            else
            {
                directionRef = null;
            }

            hasLimits = inMacroAction.HasLimits;

            minimumDistance = inMacroAction.MinimumDistance;
            maximumDistance = inMacroAction.MaximumDistance;
        }

        /// <summary>
        /// Yields the base items first, then every item reachable through the direction reference,
        /// if one is set.
        /// </summary>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable ret in base.GetReferencedItems())
            {
                yield return ret;
            }

            if (directionRef != null)
            {
                foreach (IEditable ret in directionRef.ReferencedItems)
                {
                    yield return ret;
                }
            }
        }

        /// <summary>
        /// Each item the direction reference points to becomes a ByReference tagged with the
        /// Direction property name and VALUE.
        /// </summary>
        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference ret in base.GetByReferenceItems())
            {
                yield return ret;
            }

            if (directionRef != null)
            {
                foreach (IEditable reference in directionRef.ReferencedItems)
                {
                    yield return new ByReference(reference, nameof(Direction), PropertyModifications.VALUE);
                }
            }
        }

        /// <summary>
        /// Applies an action to change the length units of every applicable parameters.
        /// </summary>
        /// <param name="inConfiguration">units configuration giving the length factor.</param>
        public override bool ApplyUnits(UnitsConfiguration inConfiguration)
        {
            // Both distances are multiplied by the configuration's length factor. For example, a
            // minimum of 2.0 with a factor of 1000 becomes 2000.0. The setters are called with the
            // undo flag false, and the base class then applies its own conversion.
            double sLengthFactor = inConfiguration.LengthFactorFromUnit();

            SetMinimumDistance(minimumDistance * sLengthFactor, false);
            SetMaximumDistance(maximumDistance * sLengthFactor, false);

            return base.ApplyUnits(inConfiguration);
        }

        public override bool ApplyUnitsRaw(UnitsConfiguration inConfiguration)
        {
            // Uses the same scaling as ApplyUnits but through the Raw setters, so no
            // OnPropertyChanged is raised for the distances.
            double sLengthFactor = inConfiguration.LengthFactorFromUnit();

            SetMinimumDistanceRaw(minimumDistance * sLengthFactor);
            SetMaximumDistanceRaw(maximumDistance * sLengthFactor);

            return base.ApplyUnitsRaw(inConfiguration);
        }
        #endregion

        #region Methods

        public override bool Equals(object obj) => Equals(obj as PrismaticJointDefinition);

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override void Unreference(bool inManageUndoRedo)
        {
            // The direction is cleared before the base class unreferences, using the same undo
            // flag.
            SetDirectionRef(null, inManageUndoRedo);

            base.Unreference(inManageUndoRedo);
        }

        public override PropertyModifications NotifyReferenceableChanged(DeepPropertyChange inDeepPropertyChange, PropertyModifications inModifications, BackReference inBackReference)
        {
            return base.NotifyReferenceableChanged(inDeepPropertyChange, inModifications, inBackReference);
        }

        /// <summary>
        /// Returns false with outState null when there is no handle, or when its generated object
        /// is not an IPrismaticJointHandle.
        /// </summary>
        public override bool TryGetJointState(IScene inScene, out IJointState outState)
        {
            outState = null;
            IPrismaticJointHandle jointHandle = Handle?.GetGeneratedObject<IPrismaticJointHandle>();

            if (jointHandle == null)
            {
                return false;
            }

            double position = jointHandle.GetTargetDistance();

            // A target distance within tolerance of InitialPosition (0.0) gives the default state.
            // Any other value, for example 0.25, gives a DistancePrismaticJointState that holds
            // 0.25.
            if (position.EqualsWithTolFast(InitialPosition))
            {
                outState = new DefaultPrismaticJointState(this);
            }
            else
            {
                outState = new DistancePrismaticJointState(this, position);
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified object is similar to the current <see cref="PrismaticJointDefinition"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified object is similar to the
        /// current <see cref="PrismaticJointDefinition"/>; otherwise, <c>false</c>.</returns>
        /// <param name="inOther">The object to compare with the current
        /// <see cref="PrismaticJointDefinition"/>.</param>
        public override bool IsSimilar(object inOther)
        {
            PrismaticJointDefinition sOther = inOther as PrismaticJointDefinition;
            if (sOther == null)
                return false;

            // Unlike Equals, the direction is compared with Editable.AreSimilar rather than
            // Equals.
            if (!Editable.AreSimilar(directionRef, sOther.directionRef))
                return false;

            if (hasLimits != sOther.hasLimits)
                return false;

            // The distances are compared with tolerance, and only after every local check passes
            // is the base comparison reached.
            if (!minimumDistance.EqualsWithTol(sOther.minimumDistance)) return false;
            if (!maximumDistance.EqualsWithTol(sOther.maximumDistance)) return false;

            return base.IsSimilar(sOther);
        }

        /// <summary>
        /// Determines whether the specified <see cref="PrismaticJointDefinition"/> is equal to the current <see cref="PrismaticJointDefinition"/>.
        /// </summary>
        /// <returns><c>true</c> if the specified <see cref="PrismaticJointDefinition"/> is equal to the
        /// current <see cref="PrismaticJointDefinition"/>; otherwise, <c>false</c>.</returns>
        /// <param name="other">The <see cref="PrismaticJointDefinition"/> to compare with the current
        /// <see cref="PrismaticJointDefinition"/>.</param>
        public bool Equals(PrismaticJointDefinition other)
        {
            if (other == null)
                return false;

            // Two null directions count as equal; a null on only one side means not equal.
            if (!(directionRef == null ? other.directionRef == null : directionRef.Equals(other.directionRef))) return false;

            if (hasLimits != other.hasLimits) return false;

            if (!minimumDistance.EqualsWithTol(other.minimumDistance)) return false;
            if (!maximumDistance.EqualsWithTol(other.maximumDistance)) return false;

            return base.Equals(other);
        }
        public override bool Equalise(object inOther)
        {
            // Any other type is rejected, and nothing on this joint is changed.
            if (!(inOther is PrismaticJointDefinition sOther))
            {
                return false;
            }

            bool hasDiff = false;

            // Direction, HasLimits and the distances go through the public setters, so they record
            // undo/redo and notify.
            if (!(Equals(directionRef, sOther.directionRef)))
            {
                Direction = sOther.directionRef;
                hasDiff = true;
            }

            if (hasLimits != sOther.hasLimits)
            {
                HasLimits = sOther.hasLimits;
                hasDiff = true;
            }
            if (!(minimumDistance.EqualsWithTol(sOther.minimumDistance)))
            {
                MinimumDistance = sOther.minimumDistance;
                hasDiff = true;
            }
            if (!(maximumDistance.EqualsWithTol(sOther.maximumDistance)))
            {
                MaximumDistance = sOther.maximumDistance;
                hasDiff = true;
            }

            // The non-short-circuit | makes base.Equalise run even when a local difference was
            // already applied.
            return hasDiff | base.Equalise(inOther);
        }

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>The known type.</returns>
        [Preserve]
        static IEnumerable<Type> GetKnownType() => ApplicationContext.Current.KnownObjectFactory.GetAll();

        /// <summary>
        /// This constant GUID identifies the class to the known-object factory, alongside the two
        /// instantiation delegates below.
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new PrismaticJointDefinition();
        }

        /// <summary>
        /// The reader constructor is protected, so this delegate is how outside code builds an
        /// instance from a stream.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new PrismaticJointDefinition(reader);
        }

        public override Type[] GetKnownTypes()
        {
            // Lists only this exact type.
            return new[] { typeof(PrismaticJointDefinition) };
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            if (!(inOther is PrismaticJointDefinition sOther))
            {
                return false;
            }
            bool replaced = false;

            // Only an existing direction reference is asked to replace itself; sOther.directionRef
            // is passed as is, even when it is null.
            if (directionRef != null)
            {
                replaced |= directionRef.Replace(sOther.directionRef, inInfos);
            }

            // The | operator makes base.Replace run whether or not the direction was replaced.
            return replaced | base.Replace(sOther, inInfos);
        }
        /// <summary>
        /// The class name shown in the user interface, read from the localized resources.
        /// </summary>
        public static string LocalizedClassName => Properties.Resources.PrismaticJointDefinition_PrismaticJointDefinition;

        protected override string GetLocalizedName() => LocalizedClassName;
        public override object Clone() => new PrismaticJointDefinition(this);

        public override object Copy(CopyingInfos inInfos) => new PrismaticJointDefinition(this, inInfos);

        /// <summary>
        /// Writes this instance with the specified writer.
        /// </summary>
        /// <param name="inWriter">Writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Base fields are written first, then the four local fields under the same keys the
            // readers expect. The method returns the running total of written bytes.
            long sWrittenBytes = base.WriteRaw(inWriter);

            sWrittenBytes += inWriter.WriteReference("Direction", directionRef);

            sWrittenBytes += inWriter.WriteBool("HasLimits", hasLimits);

            sWrittenBytes += inWriter.WriteDouble("MinimumDistance", minimumDistance);
            sWrittenBytes += inWriter.WriteDouble("MaximumDistance", maximumDistance);

            return sWrittenBytes;
        }

        public string ClipProviderName
        {
            get
            {
                Kinematic sMecanism = null;
                // Walks the back references and stops at the first one whose editable is a
                // Kinematic.
                for (int i = 0, imax = BackReferencesCount; i < imax; i++)
                {
                    sMecanism = GetBackReference(i).Editable as Kinematic;
                    if (sMecanism != null)
                    {
                        break;
                    }
                }

                if (sMecanism != null)
                {
                    // Shows the owning kinematic and the joint as a path, for example "Arm |
                    // Slider"; without an owning kinematic, UserName is returned.
                    return sMecanism.GetTreeText() + " | " + GetTreeText();
                }
                return UserName;
            }
        }

        /// <summary>
        /// Refuses a second clip once the animation already holds one on this joint.
        /// </summary>
        public bool CanAddClip(Animation inAnimation)
        {
            // It cannot have more than one clip
            return !inAnimation.HasClipOnSceneObject(this);
        }

        /// <summary>
        /// Always false, whatever group is given.
        /// </summary>
        public bool CanAddClip(IClipGroup inClipGroup)
        {
            // A prismatic joint cannot have a clip group
            return false;
        }

        public IClip GetClip()
        {
            // Creates a new clip bound to this joint each time it is called.
            return new PrismaticJointClip() { SceneObject = this };
        }

        /// <summary>
        /// Reads this instance thanks to a reader.
        /// </summary>
        /// <param name="inReader">Reader</param>
        protected override void ReadRaw(IReader inReader)
        {
            // Reads the same keys, in the same order, as the reader constructor; unlike the
            // constructor, it overwrites the fields of an existing instance.
            base.ReadRaw(inReader);

            directionRef = inReader.ReadReference<IDirectionProviderReference>("Direction", this, PropertyModifications.VALUE);
            hasLimits = inReader.ReadBool("HasLimits");
            minimumDistance = inReader.ReadDouble("MinimumDistance");
            maximumDistance = inReader.ReadDouble("MaximumDistance");
        }
        #endregion
    }
}
