using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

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

namespace GalriVo.Geometry.Constraints
{
    /// <summary>
    /// A PointOnAxisConstraint is a constraint that constrains a point to be on an axis.
    /// </summary>
    [DebuggerDisplay("PointOnAxisConstraint {ToString()}")]
    [DataContract]
    [KnownType(@"GetKnownType")]
    public class PointOnAxisConstraint : DistanceConstraint<IPointProviderReference, IAxisProviderReference>, IEquatable<PointOnAxisConstraint>
    {
        #region Fields - Properties - Static
        /// <summary>
        /// Persisted identifier of this type, used to find the factory when loading. Changing it
        /// makes previously saved constraints of this type unreadable.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("7AB63CBD-4812-4237-BD78-01F187C97306");
        #endregion

        #region Fields - Properties - Private
        private ProvidedPointType sourcePointType;
        private ProvidedAxisType destinationAxisType;
        #endregion

        #region Fields - Properties - Public
        /// <summary>
        /// Gets or sets the type of <see cref="ProvidedPoint"/> at <see cref="Source"/> where constraint must connect.
        /// </summary>
        [EnumByteParameterType(Name = @"PointOnAxisConstraint_SourcePointType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedPointType))]
        public ProvidedPointType SourcePointType
        {
            get
            {
                return sourcePointType;
            }
            set
            {
                SetSourcePointType(value, true);
            }
        }

        /// <summary>
        /// Sets the type of <see cref="ProvidedPoint"/> at <see cref="Source"/> where constraint must connect.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">If <c>true</c>, undo/redo is managed.</param>
        public void SetSourcePointType(ProvidedPointType inValue, bool inManageUndoRedo)
        {
            // SetValue receives the old value, the new value and the assignment callback. The
            // property name string must match the public property, otherwise undo and change
            // notifications refer to the wrong member.
            this.SetValue(sourcePointType, inValue, v => { sourcePointType = v; OnPropertyChanged(@"SourcePointType"); }, @"SourcePointType", inManageUndoRedo);
        }

        /// <summary>
        /// Gets or sets the type of <see cref="ProvidedAxis"/> at <see cref="Destination"/> where constraint must connect.
        /// </summary>
        [EnumByteParameterType(Name = @"PointOnAxisConstraint_DestinationAxisType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedAxisType))]
        public ProvidedAxisType DestinationAxisType
        {
            get
            {
                return destinationAxisType;
            }
            set
            {
                SetDestinationAxisType(value, true);
            }
        }

        /// <summary>
        /// Sets the type of <see cref="ProvidedAxis"/> at <see cref="Destination"/> where constraint must connect.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">If <c>true</c>, undo/redo is managed.</param>
        public void SetDestinationAxisType(ProvidedAxisType inValue, bool inManageUndoRedo)
        {
            // Same pattern as SetSourcePointType. The name string must stay equal to the property
            // name.
            this.SetValue(destinationAxisType, inValue, v => { destinationAxisType = v; OnPropertyChanged(@"DestinationAxisType"); }, @"DestinationAxisType", inManageUndoRedo);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnAxisConstraint"/> class.
        /// </summary>
        public PointOnAxisConstraint()
        {
            // A new constraint starts with Unknown on both sides, so it only counts as valid if
            // the providers report having an Unknown point and axis.
            sourcePointType = ProvidedPointType.Unknown;
            destinationAxisType = ProvidedAxisType.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnAxisConstraint"/> class.
        /// </summary>
        /// <param name="inDestinationOwner">The positionable object that will be the owner of the destination side of the constraint.</param>
        public PointOnAxisConstraint(IConstrainable inDestinationOwner)
            : base(inDestinationOwner)
        {
            sourcePointType = ProvidedPointType.Unknown;
            destinationAxisType = ProvidedAxisType.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnAxisConstraint"/> class based on a reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected PointOnAxisConstraint(IReader inReader)
            : base(inReader)
        {
            // Fields must be read in exactly the order WriteRaw writes them: the base data, then
            // SourcePointType, then DestinationAxisType. Reordering either side shifts every later
            // field in the stream.
            sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
            // Files written before version 1.0.1 contain no DestinationAxisType byte. Reading it
            // anyway would consume the first byte of whatever follows. Such constraints load with
            // Unknown, and the axis then has to be resolved through HasAxis(Unknown).
            if (inReader.FileVersion.IsBefore(1, 0, 1))
            {
                destinationAxisType = ProvidedAxisType.Unknown;
            }
            else
            {
                destinationAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("DestinationAxisType");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnAxisConstraint"/> class.
        /// </summary>
        /// <param name="inPointOnAxisConstraint">The mate for which to make a copy.</param>
        public PointOnAxisConstraint(PointOnAxisConstraint inPointOnAxisConstraint)
            : this(inPointOnAxisConstraint, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnAxisConstraint"/> class.
        /// </summary>
        /// <param name="inPointOnAxisConstraint">The mate for which to make a copy.</param>
        /// <param name="inInfos">Information to consider when copying.</param>
        public PointOnAxisConstraint(PointOnAxisConstraint inPointOnAxisConstraint, CopyingInfos inInfos)
            : base(inPointOnAxisConstraint, inInfos)
        {
            // Only the enum values are copied here. Sides and distance are handled by the base
            // copy constructor, according to inInfos.
            sourcePointType = inPointOnAxisConstraint.sourcePointType;
            destinationAxisType = inPointOnAxisConstraint.destinationAxisType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnAxisConstraint"/> class to create a constraint from a macro action.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inMacroAction">The macro action from which to create the constraint.</param>
        public PointOnAxisConstraint(IDocument inDocument, IPointOnAxisConstraintMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // The type values come from the macro action so that a constraint rebuilt for
            // undo/redo matches the one it replaces.
            sourcePointType = inMacroAction.SourcePointType;
            destinationAxisType = inMacroAction.DestinationAxisType;
        }
        #endregion

        #region Methods - Overrides - Operators Overrides
        /// <summary>
		/// Returns the hashcode for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer that is the hashcode for this instance.
		/// </returns>
		public override int GetHashCode()
        {
            // The hash comes from reference identity, so it stays stable while the enum fields or
            // Distance are edited, for example while the object sits in a hash set.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region Methods - Overrides
        /// <summary>
        /// Gets the name of the image resource.
        /// </summary>
        /// <returns>The resource name for the image.</returns>
        protected override string GetImageResourceName()
        {
            return @"GalriVo.Geometry.Images.constraint.pointonaxis";
        }

        /// <summary>
        /// Gets the resource assembly.
        /// </summary>
        /// <returns>The assembly owning the resource or <c>null</c> if assembly of this type is the resource assembly.</returns>
        protected override Assembly GetResourceAssembly()
        {
            return typeof(Stores).GetTypeInfo().Assembly;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public override string Title
        {
            get
            {
                return Resources.Constraint_PointOnAxis;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Descr
        {
            get
            {
                return Resources.Constraint_PointOnAxis;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="IPairConstraint.Source" /> of the constraint is valid.
        /// </summary>
        /// <value><c>true</c> if the <see cref="IPairConstraint.Source" /> is valid; otherwise, <c>false</c>.</value>
        public override bool HasSourceValid
        {
            get
            {
                // Source must implement IPointProvider, otherwise the cast throws
                // InvalidCastException instead of returning false.
                return (Source != null) && Source.HasPoint(sourcePointType);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="IPairConstraint.Destination" /> of the constraint is valid.
        /// </summary>
        /// <value><c>true</c> if the <see cref="IPairConstraint.Destination" /> is valid; otherwise, <c>false</c>.</value>
        public override bool HasDestinationValid
        {
            get
            {
                // Destination must implement IAxisProvider, otherwise the cast throws.
                return (Destination != null) && Destination.HasAxis(destinationAxisType);
            }
        }

        /// <summary>
        /// Adds the constraint to a specified mechanism.
        /// </summary>
        /// <param name="inFirstBody">The first body.</param>
        /// <param name="inSecondBody">The second body.</param>
        /// <param name="ioMechanism">On input the mechanism to modify, on output the new mechanism with the joint added.</param>
        /// <returns><c>true</c> if constraint has been added, <c>false</c> if the constraint is not valid.</returns>
        public override bool AddToMechanism(Body inFirstBody, Body inSecondBody, Mechanism ioMechanism)
        {
            // Returns false without touching the mechanism, so a partially defined constraint
            // never adds a joint.
            if ((Source == null) || (Destination == null))
            {
                return false;
            }

            // The sides exist but may not offer the requested point or axis type. This check
            // repeats HasSourceValid and HasDestinationValid so GetAbsolutePoint and
            // GetAbsoluteAxis are only reached with types that are present.
            if (!Source.HasPoint(sourcePointType) || !Destination.HasAxis(destinationAxisType))
            {
                return false;
            }

            Point sourcePoint = Source.GetAbsolutePoint(sourcePointType);
            // The point is expressed relative to the first body's frame.
            sourcePoint = inFirstBody.Frame.ToRelative(sourcePoint);

            Axis destinationAxis = Destination.GetAbsoluteAxis(destinationAxisType);
            // The axis is expressed relative to the second body's frame, while the point is
            // expressed relative to the first body's frame. The joint receives each item in its own
            // body's coordinates.
            destinationAxis = inSecondBody.Frame.ToRelative(destinationAxis);

            Joint lNewJoint;
            // A distance within 1e-9 of zero is treated as exactly on the axis and gives a
            // PointOnAxisJoint. Any larger value gives a PointOnCylinderJoint whose radius is
            // Distance. For example, 5e-10 gives an axis joint and 0.001 gives a cylinder of
            // radius 0.001.
            if (Distance.EqualsWithTol(0, 1e-9))
            {
                lNewJoint = new PointOnAxisJoint(inFirstBody, inSecondBody, sourcePoint, destinationAxis);
            }
            else
            {
                lNewJoint = new PointOnCylinderJoint(inFirstBody, inSecondBody, sourcePoint, destinationAxis, Distance);
            }

            // The tag links the joint back to this constraint, so solver results can be traced to
            // the constraint that produced them.
            lNewJoint.Tag = this;
            ioMechanism.AddJoint(lNewJoint);
            return true;
        }

        /// <summary>
        /// Creates the set of undo-redoable actions necessary to change all parameters of the current constraint to the same values as the new constraint.
        /// </summary>
        /// <param name="inPositionableSceneObject">The positionable scene object owning the constraint.</param>
        /// <returns>The set of undo-redoable actions.</returns>
        public override IConstraintMacroAction CreateMacroAction(IPositionableSceneObject inPositionableSceneObject)
        {
            return new PointOnAxisConstraintMacroAction(this, inPositionableSceneObject);
        }

        /// <summary>
        /// Check if this object is similar to another one.
        /// </summary>
        /// <param name="inOther">The second object.</param>
        /// <returns><c>true</c> if similar, otherwise <c>false</c>.</returns>
        public override bool IsSimilar(object inOther)
        {
            // Any other type, including null, is never similar.
            PointOnAxisConstraint otherAsPointOnAxisConstraint = inOther as PointOnAxisConstraint;
            if (otherAsPointOnAxisConstraint == null)
            {
                return false;
            }

            if (sourcePointType != otherAsPointOnAxisConstraint.sourcePointType)
            {
                return false;
            }

            if (destinationAxisType != otherAsPointOnAxisConstraint.destinationAxisType)
            {
                return false;
            }

            // Checks this class's fields first and only then asks the base, so a type mismatch
            // returns before base comparisons run.
            return base.IsSimilar(otherAsPointOnAxisConstraint);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="other">Object to compare with this instance.</param>
        /// <returns><c>true</c> if this instance has the same value a specified object; otherwise, <c>false</c>.</returns>
        public bool Equals(PointOnAxisConstraint other)
        {
            if (other == null)
            {
                return false;
            }

            if (sourcePointType != other.sourcePointType)
            {
                return false;
            }

            if (destinationAxisType != other.destinationAxisType)
            {
                return false;
            }

            // Value equality covers both type fields plus whatever the base compares.
            return base.Equals(other);
        }

        /// <summary>
        /// Update all parameters of this object to the same values as in the other object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <returns><c>true</c> if this object has actually been modified.</returns>
        public override bool Equalise(object inOther)
        {
            PointOnAxisConstraint otherAsPointOnAxisConstraint = inOther as PointOnAxisConstraint;
            if (otherAsPointOnAxisConstraint == null)
            {
                return false;
            }

            bool lIsModified = false;

            if (sourcePointType != otherAsPointOnAxisConstraint.sourcePointType)
            {
                // Assigns through the public setter, so each change is recorded for undo/redo and
                // raises PropertyChanged.
                SourcePointType = otherAsPointOnAxisConstraint.sourcePointType;
                lIsModified = true;
            }

            if (destinationAxisType != otherAsPointOnAxisConstraint.destinationAxisType)
            {
                DestinationAxisType = otherAsPointOnAxisConstraint.destinationAxisType;
                lIsModified = true;
            }            

            // Uses a non-short-circuit | so base.Equalise always runs, even when this class has
            // already changed a field. With ||, base parameters such as Distance would be skipped
            // whenever a type differed.
            return lIsModified | base.Equalise(inOther);
        }
        #endregion

        #region Methods - Overrides - Identification
        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>The known types.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Called by the data-contract serializer at serialization time. It returns every type
            // registered in the factory, not only this one, so the application context must be
            // initialised first.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Gets the object identifier, unique for all types.
        /// </summary>
        /// <returns>The object identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        #endregion

        #region Methods - Overrides - ICloneable
        /// <summary>
        /// Gets a delegate that instanciates the type and initializes it to default value.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Factory for an empty instance with both types Unknown, used when creating by type
            // identifier.
            return () => new PointOnAxisConstraint();
        }

        /// <summary>
        /// Gets a delegate that instanciates the type and initializes it using a reader.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory used when loading, and it runs the versioned reader constructor.
            return (reader) => new PointOnAxisConstraint(reader);
        }

        /// <summary>
        /// Gets all the names of known types.
        /// </summary>
        /// <returns>The types names.</returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(PointOnAxisConstraint) };
        }

        /// <summary>
        /// Deep copies this instance.
        /// </summary>
        /// <returns>The copy.</returns>
        public override object Clone()
        {
            // Clone is the same as Copy with no copying information.
            return new PointOnAxisConstraint(this);
        }
        #endregion

        #region Methods - Overrides - IEditable
        /// <summary>
        /// Copies this instance.
        /// </summary>
        /// <param name="inInfos">Information to consider when copying, can be <c>null</c>.</param>
        /// <returns>The copy.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new PointOnAxisConstraint(this, inInfos);
        }
        #endregion

        #region Methods - Overrides - IWritable
        /// <summary>
        /// Writes the instance, using the specified writer.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            long lLength = base.WriteRaw(inWriter);
            // Enum values are written as a single byte, so every ProvidedPointType value must lie
            // in 0 to 255 or it is truncated.
            lLength += inWriter.WriteEnumAsByte<ProvidedPointType>("SourcePointType", (byte)sourcePointType);
            // Written after SourcePointType. Readers of version 1.0.1 and later expect this order.
            lLength += inWriter.WriteEnumAsByte<ProvidedAxisType>("DestinationAxisType", (byte)destinationAxisType);

            return lLength;
        }

        /// <summary>
        /// Reads the instance, using the specified reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
            // Same version gate as the reader constructor. Keep the two in step, or a reload
            // through ReadRaw will decode old files differently from a first load.
            if (inReader.FileVersion.IsBefore(1, 0, 1))
            {
                destinationAxisType = ProvidedAxisType.Unknown;
            }
            else
            {
                destinationAxisType = (ProvidedAxisType)inReader.ReadEnumAsByte("DestinationAxisType");
            }
        }
        #endregion
    }
}
