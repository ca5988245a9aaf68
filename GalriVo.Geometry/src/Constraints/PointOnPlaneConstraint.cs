using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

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
    /// A PointOnPlaneConstraint is a constraint that constrains a point to be on a plane.
    /// </summary>
    [DebuggerDisplay("PointOnPlaneConstraint {ToString()}")]
    [DataContract]
    [KnownType(@"GetKnownType")]
    public class PointOnPlaneConstraint : DistanceConstraint<IPointProviderReference, IPlaneProviderReference>, IEquatable<PointOnPlaneConstraint>, IPointOnPlaneConstraint
    {
        #region Fields - Properties - Static
        /// <summary>
        /// Persisted type identifier. Saved files depend on it staying the same.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("D5463ED7-2052-4D07-BD78-2EDA1227D355");
        #endregion

        #region Fields - Properties - Private
        private ProvidedPointType sourcePointType;
        private ProvidedPlaneType destinationPlaneType;
        #endregion

        #region Fields - Properties - Public
        /// <summary>
        /// Gets or sets the type of <see cref="ProvidedPoint"/> at <see cref="Source"/> where constraint must connect.
        /// </summary>
        [EnumByteParameterType(Name = @"PointOnPlaneConstraint_SourcePointType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedPointType))]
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
            // The property name string must equal the public property name for undo and change
            // notification to target it.
            this.SetValue(sourcePointType, inValue, v => { sourcePointType = v; OnPropertyChanged(@"SourcePointType"); }, @"SourcePointType", inManageUndoRedo);
        }

        /// <summary>
        /// Sets raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetSourcePointTypeRaw(ProvidedPointType inValue)
        {
            // Assigns directly, with no undo/redo record and no PropertyChanged event. Callers
            // must handle both themselves if they need them.
            sourcePointType = inValue;
        }
        #endregion

        #region Fields - Properties - IPointOnPlaneConstraint
        /// <summary>
        /// Explicit interface implementation that maps straight onto Destination, so setting it
        /// through the interface replaces the constraint's destination side.
        /// </summary>
        IPlaneProviderReference IOnPlaneConstraint.DestinationPlane
        {
            get
            {
                return Destination;
            }
            set
            {
                Destination = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of <see cref="ProvidedPlane"/> at <see cref="Destination"/> where constraint must connect.
        /// </summary>
        [EnumByteParameterType(Name = @"PointOnPlaneConstraint_DestinationPlaneType", ResourceType = typeof(Resources), EnumType = typeof(ProvidedPlaneType))]
        public ProvidedPlaneType DestinationPlaneType
        {
            get
            {
                return destinationPlaneType;
            }
            set
            {
                SetDestinationPlaneType(value, true);
            }
        }

        /// <summary>
        /// Sets the type of <see cref="ProvidedPlane"/> at <see cref="Destination"/> where constraint must connect.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">If <c>true</c>, undo/redo is managed.</param>
        public void SetDestinationPlaneType(ProvidedPlaneType inValue, bool inManageUndoRedo)
        {
            // Same requirement on the name string as SetSourcePointType.
            this.SetValue(destinationPlaneType, inValue, v => { destinationPlaneType = v; OnPropertyChanged(@"DestinationPlaneType"); }, @"DestinationPlaneType", inManageUndoRedo);
        }

        /// <summary>
        /// Sets property raw.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetDestinationPlaneTypeRaw(ProvidedPlaneType inValue)
        {
            // Bypasses undo/redo and change notification, unlike SetDestinationPlaneType.
            destinationPlaneType = inValue;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnPlaneConstraint"/> class.
        /// </summary>
        public PointOnPlaneConstraint()
        {
            // A new constraint starts with both types Unknown.
            sourcePointType = ProvidedPointType.Unknown;
            destinationPlaneType = ProvidedPlaneType.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnPlaneConstraint"/> class.
        /// </summary>
        /// <param name="inDestinationOwner">The constrainable object that will be the owner of the destination side of the constraint.</param>
        public PointOnPlaneConstraint(IConstrainable inDestinationOwner)
            : base(inDestinationOwner)
        {
            sourcePointType = ProvidedPointType.Unknown;
            destinationPlaneType = ProvidedPlaneType.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnPlaneConstraint"/> class based on a reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected PointOnPlaneConstraint(IReader inReader)
            : base(inReader)
        {
            // Unlike the axis constraint, there is no file-version check here: both type bytes are
            // always read, in the order WriteRaw writes them.
            sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
            destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnPlaneConstraint"/> class.
        /// </summary>
        /// <param name="inPointOnPlaneConstraint">The mate for which to make a copy.</param>
        public PointOnPlaneConstraint(PointOnPlaneConstraint inPointOnPlaneConstraint)
            : this(inPointOnPlaneConstraint, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnPlaneConstraint"/> class.
        /// </summary>
        /// <param name="inPointOnPlaneConstraint">The mate for which to make a copy.</param>
        /// <param name="inInfos">Information to consider when copying.</param>
        public PointOnPlaneConstraint(PointOnPlaneConstraint inPointOnPlaneConstraint, CopyingInfos inInfos)
            : base(inPointOnPlaneConstraint, inInfos)
        {
            // Copies only the type values. The base copies the sides and distance, according to
            // inInfos.
            sourcePointType = inPointOnPlaneConstraint.sourcePointType;
            destinationPlaneType = inPointOnPlaneConstraint.destinationPlaneType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointOnPlaneConstraint"/> class to create a constraint from a macro action.
        /// </summary>
        /// <param name="inDocument">The document.</param>
        /// <param name="inMacroAction">The macro action from which to create the constraint.</param>
        public PointOnPlaneConstraint(IDocument inDocument, IPointOnPlaneConstraintMacroAction inMacroAction)
            : base(inDocument, inMacroAction)
        {
            // Taken from the macro action so a constraint recreated during undo/redo matches the
            // original.
            sourcePointType = inMacroAction.SourcePointType;
            destinationPlaneType = inMacroAction.DestinationPlaneType;
        }
        #endregion

        #region Methods - Overrides - Operators Overrides
        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Routes to the typed Equals. Null or any other type yields false through the null
            // check there.
            return Equals(obj as PointOnPlaneConstraint);
        }

        /// <summary>
		/// Returns the hashcode for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer that is the hashcode for this instance.
		/// </returns>
		public override int GetHashCode()
        {
            // The hash is based on identity, not on fields, so it does not change while parameters
            // are edited.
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
            return @"GalriVo.Geometry.Images.constraint.pointonplane";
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
                return Resources.Constraint_PointOnPlane;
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
                return Resources.Constraint_PointOnPlane;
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
                // Source must implement IPointProvider or the cast throws.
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
                // Destination must implement IPlaneProvider or the cast throws.
                return (Destination != null) && Destination.HasPlane(destinationPlaneType);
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
            // Returns false without adding anything when either side is missing.
            if ((Source == null) || (Destination == null))
            {
                return false;
            }

            // Guards GetAbsolutePoint and GetAbsolutePlane against types the providers do not
            // offer.
            if (!Source.HasPoint(sourcePointType) || !Destination.HasPlane(destinationPlaneType))
            {
                return false;
            }

            Point sourcePoint = Source.GetAbsolutePoint(sourcePointType);
            // The point is expressed relative to the first body's frame, matching how the plane
            // is expressed relative to the second body's frame.
            sourcePoint = inFirstBody.Frame.ToRelative(sourcePoint);

            Plane destinationPlane = Destination.GetAbsolutePlane(destinationPlaneType);
            // The plane is expressed relative to the second body's frame, matching how the joint
            // receives the second body's geometry.
            destinationPlane = inSecondBody.Frame.ToRelative(destinationPlane);
            // The offset is applied after the plane is expressed in the second body's frame, so
            // the joint receives the plane already moved by Distance. When Distance is zero, this
            // leaves the plane where it was.
            destinationPlane.Offset(Distance);

            var lNewJoint = new PointOnPlaneJoint(inFirstBody, inSecondBody, sourcePoint, destinationPlane);
            // The tag links the joint back to this constraint.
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
            return new PointOnPlaneConstraintMacroAction(this, inPositionableSceneObject);
        }

        /// <summary>
        /// Check if this object is similar to another one.
        /// </summary>
        /// <param name="inOther">The second object.</param>
        /// <returns><c>true</c> if similar, otherwise <c>false</c>.</returns>
        public override bool IsSimilar(object inOther)
        {
            // Null or a different type is never similar.
            PointOnPlaneConstraint otherAsPointOnPlaneConstraint = inOther as PointOnPlaneConstraint;
            if (otherAsPointOnPlaneConstraint == null)
            {
                return false;
            }

            if (sourcePointType != otherAsPointOnPlaneConstraint.sourcePointType)
            {
                return false;
            }

            if (destinationPlaneType != otherAsPointOnPlaneConstraint.destinationPlaneType)
            {
                return false;
            }

            // Base similarity is only checked once both type fields match.
            return base.IsSimilar(otherAsPointOnPlaneConstraint);
        }

        /// <summary>
        /// Returns a value indicating whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="other">Object to compare with this instance.</param>
        /// <returns><c>true</c> if this instance has the same value a specified object; otherwise, <c>false</c>.</returns>
        public bool Equals(PointOnPlaneConstraint other)
        {
            if (other == null)
            {
                return false;
            }

            if (sourcePointType != other.sourcePointType)
            {
                return false;
            }

            if (destinationPlaneType != other.destinationPlaneType)
            {
                return false;
            }

            // Equality covers both type fields and then defers to the base.
            return base.Equals(other);
        }

        /// <summary>
        /// Update all parameters of this object to the same values as in the other object.
        /// </summary>
        /// <param name="inOther">The other object.</param>
        /// <returns><c>true</c> if this object has actually been modified.</returns>
        public override bool Equalise(object inOther)
        {
            PointOnPlaneConstraint otherAsPointOnPlaneConstraint = inOther as PointOnPlaneConstraint;
            if (otherAsPointOnPlaneConstraint == null)
            {
                return false;
            }

            bool lIsModified = false;

            if (sourcePointType != otherAsPointOnPlaneConstraint.sourcePointType)
            {
                // Goes through the setter, so the change is undoable and raises PropertyChanged.
                SourcePointType = otherAsPointOnPlaneConstraint.sourcePointType;
                lIsModified = true;
            }

            if (destinationPlaneType != otherAsPointOnPlaneConstraint.destinationPlaneType)
            {
                DestinationPlaneType = otherAsPointOnPlaneConstraint.destinationPlaneType;
                lIsModified = true;
            }            

            // The non-short-circuit | ensures base.Equalise always runs, whatever this class
            // changed.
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
            // Returns all types registered in the factory at serialization time, so the
            // application context must exist by then.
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
            // Factory for an empty instance, used when creating by type identifier.
            return () => new PointOnPlaneConstraint();
        }

        /// <summary>
        /// Gets a delegate that instanciates the type and initializes it using a reader.
        /// </summary>
        /// <returns>The delegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Factory used when loading from a reader.
            return (reader) => new PointOnPlaneConstraint(reader);
        }

        /// <summary>
        /// Gets all the names of known types.
        /// </summary>
        /// <returns>The types names.</returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(PointOnPlaneConstraint) };
        }

        /// <summary>
        /// Deep copies this instance.
        /// </summary>
        /// <returns>The copy.</returns>
        public override object Clone()
        {
            // Clone is Copy with no copying information.
            return new PointOnPlaneConstraint(this);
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
            return new PointOnPlaneConstraint(this, inInfos);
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
            // Each enum is stored as one byte, so values above 255 would be truncated.
            lLength += inWriter.WriteEnumAsByte<ProvidedPointType>("SourcePointType", (byte)sourcePointType);
            lLength += inWriter.WriteEnumAsByte<ProvidedPlaneType>("DestinationPlaneType", (byte)destinationPlaneType);

            return lLength;
        }

        /// <summary>
        /// Reads the instance, using the specified reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // The read order must match WriteRaw: base data, then SourcePointType, then
            // DestinationPlaneType.
            sourcePointType = (ProvidedPointType)inReader.ReadEnumAsByte("SourcePointType");
            destinationPlaneType = (ProvidedPlaneType)inReader.ReadEnumAsByte("DestinationPlaneType");
        }
        #endregion
    }
}
