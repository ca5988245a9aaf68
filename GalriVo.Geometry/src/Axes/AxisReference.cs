using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.Geometry.Macros;
using GalriVo.Geometry.Positioning;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Providers;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Axes
{
    /// <summary>
    /// A class containing a referenceable axis.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class AxisReference : BaseSceneObjectReference<IAxisReferenceable>, IAxisReference, IEquatable<AxisReference>
    {
        #region [-Properties-]
        /// <summary>
        /// A boolean value indicating whether the axis must be reversed
        /// </summary>
        private bool isReversed;

        /// <summary>
        /// Gets the target scene object.
        /// </summary>
        public ISceneObject SceneObject
        {
            // Returns null when no target is set.
            get { return this.Target; }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether the axis must be reversed
        /// Defaults to false.
        /// </summary>
        [BooleanParameterType(
			Name = "AxisReference_IsReversed",
			ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public bool IsReversed
        {
            get { return this.isReversed; }
            set
            {
                // Setting the property always records an undoable change; use SetIsReversed with
                // false or SetIsReversedRaw to avoid that.
                this.SetIsReversed(value, true);
            }
        }

        /// <summary>
        /// Sets the new IsReversed value with or withount caring about undo/redo.
        /// </summary>
        /// <param name="inValue">The value.</param>
        /// <param name="inManageUndoRedo">A boolean value indicating whether to generate an undoable macro action along.</param>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            // SetValue is given the old value, the new value and the action that applies it, so
            // undo can replay the setter with the old value.
            this.SetValue
            (
                this.isReversed,
                inValue,
                (v) =>
                {
                    this.isReversed = v;
                    // The change notification is raised inside the applied action, so it fires on
                    // undo and redo as well as on the first set.
                    this.OnPropertyChanged("IsReversed");
                },
                @"IsReversed",
                inManageUndoRedo
            );
        }

        /// <summary>
        /// Sets the new IsReversed value without caring about undo/redo.
        /// </summary>
        /// <param name="inValue">The value.</param>
        public void SetIsReversedRaw(bool inValue)
        {
            // Changes the field with no change notification and no undo record.
            this.isReversed = inValue;
        }

        #endregion
        #region [-Constructors-]

        /// <summary>
        /// Constructor.
        /// </summary>
        public AxisReference()
        {
            this.isReversed = false;
        }


		/// <summary>
		/// Creates a referenceable axis reference.
		/// </summary>
		/// <param name="inSceneObject">the referenced axis</param>
		/// <param name="inIsReversed">indicates whether the axis must be reversed</param>
		public AxisReference(IAxisReferenceable inSceneObject, bool inIsReversed)
            : base(inSceneObject)
        {
            this.isReversed = inIsReversed;
        }

        /// <summary>
        /// Constructor by a reader.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        private AxisReference(IReader inReader)
            : base(inReader)
        {
            // Files older than version 1.0.38 have no IsReversed entry, so reading it would
            // consume data belonging to something else; such files default to not reversed.
            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                this.isReversed = false;
            }
            else
            {
                this.isReversed = inReader.ReadBool("IsReversed");
            }
        }

        /// <summary>
        /// A constructor that makes a copy of the given item.
        /// </summary>
        /// <param name="inAxisReference">The item to copy.</param>
        public AxisReference(AxisReference inAxisReference)
            : base(inAxisReference)
		{
			this.isReversed = inAxisReference.isReversed;
		}

		/// <summary>
		/// A constructor that makes a copy of the given item.
		/// </summary>
		/// <param name="inAxisReference">The item to copy.</param>
		/// <param name="inInfos">The additional copying informations.</param>
		public AxisReference(AxisReference inAxisReference, CopyingInfos inInfos)
			: base(inAxisReference, inInfos)
        {
            this.isReversed = inAxisReference.isReversed;
        }

        #endregion
        #region [-Equality members-]

        /// <summary>
        /// Determines whether the current instance equals another one.
        /// Must be overriden.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>A boolean object indicating whether the two objects are equals</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AxisReference);
        }

        /// <summary>
        /// Gets the hashcode of the object.
        /// </summary>
        /// <returns>The hashcode of the object.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the base only, so references differing only in IsReversed share
            // a hash, which keeps it consistent with Equals.
            return base.GetHashCode();
        }


		/// <summary>
		/// Determines whether the current instance is similar to another one
		/// </summary>
		/// <param name="inOther">The other object</param>
		/// <returns>
		/// A boolean value indicating whether the objects are similar
		/// </returns>
        public override bool IsSimilar(object inOther)
		{
            AxisReference other = inOther as AxisReference;
            if(other == null)
				return false;

            // References to the same target but with opposite directions are not similar.
            if (!this.isReversed.Equals(other.isReversed))
				return false;
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Determines whether the current instance equals another one
        /// </summary>
        /// <param name="other">The other object</param>
        /// <returns>
        /// A boolean value indicating whether the object are equals
        /// </returns>
        public bool Equals(AxisReference other)
        {
            if (other == null)
                return false;

            if (this.isReversed != other.isReversed)
                return false;

            return base.Equals(other);
        }

		/// <summary>
		/// Equalises with some object.
		/// Tells if objects were equalised.
		/// </summary>
		/// <param name="inOther">The other object</param>
		/// <returns>Whether equalised or not</returns>
		/// <exception cref="EqualisationException">thrown if impossible to equalise</exception>
		/// <exception cref="InvalidCastException">thrown if other object is not the right type</exception>
		public override bool Equalise(object inOther)
		{
            AxisReference other = inOther as AxisReference;

            if (other == null)
                return false;

            bool retVal = false;

            // The IsReversed property is used here rather than the field, so equalising records an
            // undoable change and raises a change notification.
            if (!this.isReversed.Equals(other.isReversed))
            {
                this.IsReversed = other.isReversed;
                retVal = true;
            }

            // The non-short-circuit | makes the base equalise run even when IsReversed already
            // changed, and the result is true if either side changed.
            return retVal | base.Equalise(inOther);
        }
        #endregion
        #region [-IKnownObject-]

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>The known types.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion
        #region [-IWritable-]

        /// <summary>
        /// The identifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("24309B0D-0FE9-4134-862E-D4A6B1EBB7B1");

        /// <summary>
        /// Returns the identifier associated with this type.
        /// </summary>
        /// <returns>The identifier associated with this type.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        #endregion

        #region [-IReferenceable-]

        /// <summary>
        /// Gets the delegate to instanciate a known object
        /// </summary>
        /// <returns>The delegate</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => { return new AxisReference(); };
        }

        /// <summary>
        /// Gets the delegate to instanciate a known object with a reader
        /// </summary>
        /// <returns>The delegate</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) => { return new AxisReference(reader); };
        }

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>The known types.</returns>
        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(AxisReference) };
        }

        /// <summary>
        /// Makes a copy of the current object
        /// </summary>
        /// <returns>A copy of the current object</returns>
        public override object Clone()
        {
            return new AxisReference(this);
        }

        /// <summary>
        /// Makes a copy of the current object
        /// </summary>
		/// <param name="inInfos">Some infos on the copying process.</param>
        /// <returns>A copy of the current object</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new AxisReference(this, inInfos);
		}

		/// <summary>
		/// Replaces the item in the reference with other ones according to replacing infos.
		/// </summary>
		/// <param name="inOther">The replacing information object</param>
		/// <param name="inInfos">The replacing informations</param>
		/// <returns>A boolean value indicating whether inOther was replaced or not</returns>
		public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // A non-AxisReference replacement is refused; the reversal flag is not taken from the
            // replacement.
            AxisReference other = inOther as AxisReference;
            if(other == null)
                return false;
            
            return base.Replace(other, inInfos);
        }
        #endregion
        #region [-IWritable-]
        /// <summary>
        /// Writes the object raw data.
        /// </summary>
        /// <param name="inWriter">The writer.</param>
        /// <returns>The size of the object.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);

            // The flag is always written, so every newly saved file has it and the version check
            // on read only matters for older files.
            size += inWriter.WriteBool("IsReversed", this.isReversed);

            return size;
        }
        #endregion
        #region [-IReadable-]
        /// <summary>
        /// Reads the object raw data.
        /// </summary>
        /// <param name="inReader">The reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Same version rule as the reader constructor: files before 1.0.38 have no flag and
            // load as not reversed.
            if (inReader.FileVersion.IsBefore(1, 0, 38))
            {
                this.isReversed = false;
            }
            else
            {
                this.isReversed = inReader.ReadBool("IsReversed");
            }
        }

        #endregion
		#region [-IaxisReference-]
		/// <summary>
		/// Gets a value indicating the geometry providers types that this provider references 
		/// </summary>
		public GeometryProviderTypes GeometryTypes
		{
			// As well as an axis, this reference offers a direction derived from the same target.
			get { return GeometryProviderTypes.Axis | GeometryProviderTypes.Direction | GeometryProviderTypes.Layer; }
		}

		/// <summary>
		/// Provides the axis reference
		/// </summary>
		public IAxisRefProvider AxisRefProvider
		{
			get { return this.Target; }
		}

		/// <summary>
		/// Gets a boolean value indicating whether the provider has the axis
		/// </summary>
		/// <param name="inAxisType">The wished axis</param>
		/// <returns>A boolean value indicating whether the provider has the axis</returns>
		public bool HasAxis(ProvidedAxisType inAxisType)
		{
			// Returns false, not an exception, when there is no target.
			return this.Target != null && this.Target.HasAxis(inAxisType);
		}

		/// <summary>
		/// Gets the absolute axis
		/// </summary>
		/// <param name="inAxisType">The wished axis</param>
		/// <returns>The absolute axis</returns>
		/// <exception cref="ArgumentOutOfRangeException">thrown if inAxisType is unknown</exception>
		/// <exception cref="NullReferenceException">thrown if the target is null</exception>
		public Axis GetAbsoluteAxis(ProvidedAxisType inAxisType)
		{
			// The relative axis, already reversed if needed, is mapped through the target's
			// display frame, so reversal applies before the change to absolute coordinates.
			return this.Target.AbsoluteDisplayPositioningFrame.ToAbsolute(this.GetRelativeAxis(inAxisType));
		}

		/// <summary>
		/// Gets the relative axis
		/// </summary>
		/// <param name="inAxisType">The wished axis</param>
		/// <returns>The relative axis</returns>
		/// <exception cref="ArgumentOutOfRangeException">thrown if inAxisType is unknown</exception>
		/// <exception cref="InvalidOperationException">thrown if the axis is unvailable</exception>
		public Axis GetRelativeAxis(ProvidedAxisType inAxisType)
		{
			// Reverse is called on the returned value, so the target itself must not be affected;
			// this depends on the target handing back its own copy.
			Axis retVal = this.Target.GetRelativeAxis(inAxisType);
			if (this.IsReversed)
			{
				retVal.Reverse();
			}

			return retVal;
		}

		/// <summary>
		/// Gets the absolute bounded axis
		/// </summary>
		/// <param name="inAxisType">The wished bounded axis</param>
		/// <param name="inLinearTolerance">The linear tolerance</param>
		/// <param name="inAngularTolerance">The angular tolerance</param>
		/// <returns>The absolute bounded axis</returns>
		/// <exception cref="ArgumentOutOfRangeException">thrown if inAxisType is unknown</exception>
		/// <exception cref="NullReferenceException">thrown if the target is null</exception>
		public BoundedAxis GetAbsoluteBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
		{
			Frame myFrame = this.Target.AbsoluteDisplayPositioningFrame;
			// Reversal happens in relative space first, then the result is moved into the absolute
			// frame.
			return this.GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance).ToAbsolute(myFrame);
		}

		/// <summary>
		/// Gets the relative bounded axis
		/// </summary>
		/// <param name="inAxisType">The wished bounded axis</param>
		/// <param name="inLinearTolerance">The linear tolerance</param>
		/// <param name="inAngularTolerance">The angular tolerance</param>
		/// <returns>The relative bounded axis</returns>
		/// <exception cref="ArgumentOutOfRangeException">thrown if inAxisType is unknown</exception>
		/// <exception cref="InvalidOperationException">thrown if the axis is unvailable</exception>
		public BoundedAxis GetRelativeBoundedAxis(ProvidedAxisType inAxisType, double inLinearTolerance, double inAngularTolerance)
		{
			BoundedAxis retVal = this.Target.GetRelativeBoundedAxis(inAxisType, inLinearTolerance, inAngularTolerance);
			if (this.IsReversed)
			{
				retVal.Reverse();
			}

			return retVal;
		}
		#endregion

		#region IDirectionReference Members

		/// <summary>
		/// Provides the direction reference
		/// </summary>
		public IDirectionRefProvider DirectionRefProvider
		{
			get { return this.Target; }
		}

		/// <summary>
		/// Gets a boolean value indicating whether the provider has the direction
		/// </summary>
		/// <param name="inDirectionType">The wished direction</param>
		/// <returns>A boolean value indicating whether the provider has the direction</returns>
		public bool HasDirection(ProvidedDirectionType inDirectionType)
		{
			return this.Target != null && this.Target.HasDirection(inDirectionType);
		}

		/// <summary>
		/// Gets the absolute direction
		/// </summary>
		/// <param name="inDirectionType">The wished direction</param>
		/// <param name="outOrigin">The origin of the direction</param>
		/// <returns>The absolute direction</returns>
		/// <exception cref="ArgumentOutOfRangeException">thrown if inDirectionType is unknown</exception>
		/// <exception cref="NullReferenceException">thrown if the target is null</exception>
		public UnitVector GetAbsoluteDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
		{
			// The frame is taken before the relative call, which throws when the target is null.
			Frame myFrame = this.Target.AbsoluteDisplayPositioningFrame;
			UnitVector retVal = this.GetRelativeDirection(inDirectionType, out outOrigin);

			retVal = myFrame.ToAbsolute(retVal);
			// The origin is moved into absolute space along with the direction, but a reversal
			// only flips the direction and leaves the origin as given.
			outOrigin = myFrame.ToAbsolute(outOrigin);

			return retVal;
		}

		/// <summary>
		/// Gets the relative direction
		/// </summary>
		/// <param name="inDirectionType">The wished direction</param>
		/// <param name="outOrigin">The origin of the direction</param>
		/// <returns>The relative direction</returns>
		/// <exception cref="ArgumentOutOfRangeException">thrown if inDirectionType is unknown</exception>
		/// <exception cref="InvalidOperationException">thrown if the direction is unvailable</exception>
		public UnitVector GetRelativeDirection(ProvidedDirectionType inDirectionType, out Point outOrigin)
		{
			UnitVector retVal = this.Target.GetRelativeDirection(inDirectionType, out outOrigin);
			// Only the direction is flipped; outOrigin stays the target's origin.
			if (this.isReversed)
			{
				retVal.Reverse();
			}

			return retVal;
		}
		#endregion
	}
}
