using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Units;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Properties;


namespace GalriVo.Base.Options
{
	/// <summary>
	/// Class that represents user movement options.
	/// </summary>
	/// <seealso cref="GalriVo.Base.Options.Options" />
	/// <seealso cref="System.IEquatable{GalriVo.Base.Options.UserMovementsOptions}" />
	[System.Runtime.Serialization.DataContract]
	[System.Runtime.Serialization.KnownType("GetKnownType")]
	public sealed class UserMovementsOptions : Options, IEquatable<UserMovementsOptions>
	{
		#region Private fields

		/// <summary>
		/// Identifies this type to the known-object factory; changing it stops saved instances from
		/// being matched to this class.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("97F22590-43D0-4C58-9E6D-C6B1479B2269");

		/// <summary>
		/// The six fields below are serialized in this order. Speeds and increments are in radians
		/// for angles and metres for lengths, following the parameter units and constructor
		/// defaults.
		/// </summary>
		private DefaultUserMovementsMode defaultMode;
		private double angularSpeed;
		private double linearSpeed;
		private bool climbOverShapes;
		private double angularIncrement;
		private double linearIncrement;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the default mode.
		/// </summary>
		/// <value>
		/// The default mode.
		/// </value>
		[EnumByteParameterType(Name = "UserMovementsOptions_DefaultMode", ResourceType = typeof(Resources), EnumType = typeof(DefaultUserMovementsMode))]
		[DataMember]
		public DefaultUserMovementsMode DefaultMode
		{
			get
			{
				return this.defaultMode;
			}
			set
			{
				SetValue(this.defaultMode, value, (e) => { this.defaultMode = e; OnPropertyChanged("DefaultMode", PropertyModifications.Data); }, "DefaultMode");
			}
		}

		/// <summary>
		/// Gets or sets the angular speed.
		/// </summary>
		/// <value>
		/// The angular speed.
		/// </value>
		[AngularSpeedParameterType(Name = "UserMovementsOptions_AngularSpeed", ResourceType = typeof(Resources), Prompt = "UserMovementsOptions_AngularSpeed_Prompt")]
		[DataMember]
		public double AngularSpeed
		{
			get
			{
				return this.angularSpeed;
			}
			set
			{
				// Speeds and increments raise Geometry changes, unlike the Data changes used by
				// the other options.
				SetAngularSpeed(this.angularSpeed, value, (e) => { this.angularSpeed = e; OnPropertyChanged("AngularSpeed", PropertyModifications.Geometry); }, "AngularSpeed");
			}
		}

		/// <summary>
		/// Gets or sets the linear speed.
		/// </summary>
		/// <value>
		/// The linear speed.
		/// </value>
		[LinearSpeedParameterType(Name = "UserMovementsOptions_LinearSpeed", ResourceType = typeof(Resources), Prompt = "UserMovementsOptions_LinearSpeed_Prompt")]
		[DataMember]
		public double LinearSpeed
		{ 
			get
			{
				return this.linearSpeed;
			}
			set
			{
				SetLinearSpeed(this.linearSpeed, value, (e) => { this.linearSpeed = e; OnPropertyChanged("LinearSpeed", PropertyModifications.Geometry); }, "LinearSpeed");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [climb over shapes].
		/// </summary>
		/// <value>
		///   <c>true</c> if [climb over shapes]; otherwise, <c>false</c>.
		/// </value>
		[BooleanParameterType(Name = "UserMovementsOptions_ClimbOverShapes", ResourceType = typeof(Resources))]
		[DataMember]
		public bool ClimbOverShapes
		{
			get
			{
				return this.climbOverShapes;
			}
			set
			{
				SetValue(this.climbOverShapes, value, (e) => { this.climbOverShapes = e; OnPropertyChanged("ClimbOverShapes", PropertyModifications.Geometry); }, "ClimbOverShapes");
			}
		}

		/// <summary>
		/// Gets or sets the angular increment.
		/// </summary>
		/// <value>
		/// The angular increment.
		/// </value>
		[AngleParameterType(Name = "UserMovementsOptions_AngularIncrement", ResourceType = typeof(Resources), Prompt = "UserMovementsOptions_AngularIncrement_Prompt", Unit = Angle.Radian)]
		[DataMember]
		public double AngularIncrement
		{
			get
			{
				return this.angularIncrement;
			}
			set
			{
				// Always goes through the undo-managed path; call SetAngularIncrement with false
				// to skip undo.
				SetAngularIncrement(value, true);
			}
		}

		/// <summary>
		/// Sets the angular increment.
		/// </summary>
		/// <param name="inValue">The value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> the undo redo is managed.</param>
		public void SetAngularIncrement(double inValue, bool inManageUndoRedo)
		{
			// The value is in radians, matching Unit = Angle.Radian on the property.
			SetAngle(this.angularIncrement, inValue, (v) => { this.angularIncrement = v; OnPropertyChanged("AngularIncrement", PropertyModifications.Geometry); }, "AngularIncrement", inManageUndoRedo);
		}

		/// <summary>
		/// Sets the angular increment without using members.
		/// </summary>
		/// <param name="inValue">The value.</param>
		public void SetAngularIncrementRaw(double inValue)
		{
			// Assigns the field only: no change notification and no undo step, so anything bound
			// to the property is not told.
			this.angularIncrement = inValue;
		}

		/// <summary>
		/// Gets or sets the linear increment.
		/// </summary>
		/// <value>
		/// The linear increment.
		/// </value>
		[LengthParameterType(Name = "UserMovementsOptions_LinearIncrement", ResourceType = typeof(Resources), Prompt = "UserMovementsOptions_LinearIncrement_Prompt", Unit = Length.Meter)]
		[DataMember]
		public double LinearIncrement
		{
			get
			{
				return this.linearIncrement;
			}
			set
			{
				SetLinearIncrement(value, true);
			}
		}

		/// <summary>
		/// Sets the linear increment.
		/// </summary>
		/// <param name="inValue">The value.</param>
		/// <param name="inManageUndoRedo">if set to <c>true</c> the undo redo is managed.</param>
		public void SetLinearIncrement(double inValue, bool inManageUndoRedo)
		{
			SetLength(this.linearIncrement, inValue, (e) => { this.linearIncrement = e; OnPropertyChanged("LinearIncrement", PropertyModifications.Geometry); }, "LinearIncrement", inManageUndoRedo);
		}

		/// <summary>
		/// Sets the linear increment without using members.
		/// </summary>
		/// <param name="inValue">The value.</param>
		public void SetLinearIncrementRaw(double inValue)
		{
			// Same as SetAngularIncrementRaw: the field is assigned with no notification and no
			// undo step.
			this.linearIncrement = inValue;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UserMovementsOptions"/> class.
		/// </summary>
		public UserMovementsOptions() : base()
		{
			// Defaults: teleportation, 4 degrees per unit of angular speed stored as radians
			// (about 0.0698), linear speed 0.2, climbing on, 45-degree turn steps (about 0.785
			// rad) and 0.25 m linear steps.
			this.defaultMode = DefaultUserMovementsMode.Teleportation;
			this.angularSpeed = Maths.Angle.DegreesToRadians(4);
			this.linearSpeed = 0.2;
			this.climbOverShapes = true;
			this.angularIncrement = Maths.Angle.DegreesToRadians(45);
			this.linearIncrement = 0.25;
		}

		#endregion

		#region Private constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UserMovementsOptions"/> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		private UserMovementsOptions(IReader inReader) : base(inReader)
		{
			// Files older than 1.0.34 hold no DefaultMode entry, so none is read and teleportation
			// is assumed; reading one anyway would shift every later field.
			if (inReader.FileVersion.IsBefore(1, 0, 34))
			{
				this.defaultMode = DefaultUserMovementsMode.Teleportation;
			}
			else
			{
				this.defaultMode = (DefaultUserMovementsMode)inReader.ReadEnumAsByte("DefaultMode");
			}
			// The remaining fields are read in the order WriteRaw writes them.
			this.angularSpeed = inReader.ReadDouble("AngularSpeed");
			this.linearSpeed = inReader.ReadDouble("LinearSpeed");
			this.climbOverShapes = inReader.ReadBool("ClimbOverShapes");
			this.angularIncrement = inReader.ReadDouble("AngularIncrement");
			this.linearIncrement = inReader.ReadDouble("LinearIncrement");
		}

		#endregion

		#region Copy constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UserMovementsOptions"/> class.
		/// </summary>
		/// <param name="inUserMovementsOptions">The in user movements options.</param>
		public UserMovementsOptions(UserMovementsOptions inUserMovementsOptions) : this(inUserMovementsOptions, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UserMovementsOptions"/> class.
		/// </summary>
		/// <param name="inUserMovementsOptions">The in user movements options.</param>
		/// <param name="inInfos">The in infos.</param>
		public UserMovementsOptions(UserMovementsOptions inUserMovementsOptions, CopyingInfos inInfos) : base(inUserMovementsOptions, inInfos)
		{
			// The copy reads the source's fields directly, so it raises no property change and
			// records no undo step.
			this.defaultMode = inUserMovementsOptions.defaultMode;
			this.angularSpeed = inUserMovementsOptions.angularSpeed;
			this.linearSpeed = inUserMovementsOptions.linearSpeed;
			this.climbOverShapes = inUserMovementsOptions.climbOverShapes;
			this.angularIncrement = inUserMovementsOptions.angularIncrement;
			this.linearIncrement = inUserMovementsOptions.linearIncrement;
		}

		#endregion

		#region Class public overriden methods

		/// <summary>
		/// Gets the name for the <see cref="Options"/>.
		/// </summary>
		/// <value>
		/// The name for the <see cref="Options"/>
		/// </value>
		public override string Title
		{
			get
			{
				return Resources.UserMovementsOptions_Title;
			}
		}

		/// <summary>
		/// Gets the description for the <see cref="Options" />.
		/// </summary>
		public override string Descr
		{
			get
			{
				return Resources.UserMovementsOptions_Descr;
			}
		}

		/// <summary>
		/// Gets the name of the image resource.
		/// </summary>
		/// <returns></returns>
		protected override string GetImageResourceName()
		{
			return "GalriVo.Base.Images.usermovements.options";
		}

		/// <summary>
		/// Determines whether the specified <see cref="object" />, is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Any object that is not a UserMovementsOptions, including null, compares unequal.
			UserMovementsOptions item = obj as UserMovementsOptions;
			if (item == null)
			{
				return false;
			}

			return this.Equals(item);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>
		/// Creates a <see cref="IViewModel" />.
		/// </summary>
		/// <param name="inContext">The command context.</param>
		/// <param name="inOptions">The options.</param>
		/// <returns>
		/// The <see cref="IViewModel" /> that has been created
		/// </returns>
		public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
		{
			return new EditableViewModel<UserMovementsOptions>(this);
		}
		#endregion

		#region IEquatable<UserMovementsOptions> implementation

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
		/// </returns>
		public bool Equals(UserMovementsOptions other)
		{
			if (other == null)
			{
				return false;
			}

			if (this.defaultMode != other.defaultMode)
			{
				return false;
			}

			// The angular tolerance 1.7453292519943296e-05 rad is 0.001 degree (pi / 180 * 0.001).
			if (!this.angularSpeed.EqualsWithTol(other.angularSpeed, Maths.Tolerances.AngularSpeedRadiansPerSecond))
			{
				return false;
			}

			// Lengths and linear speeds count as equal within 1e-09.
			if (!this.linearSpeed.EqualsWithTol(other.linearSpeed, Maths.Tolerances.LinearSpeed))
			{
				return false;
			}

			if (this.climbOverShapes != other.climbOverShapes)
			{
				return false;
			}

			if (!this.angularIncrement.EqualsWithTol(other.angularIncrement, Maths.Tolerances.AngleRadian))
			{
				return false;
			}

			if (!this.linearIncrement.EqualsWithTol(other.linearIncrement, Maths.Tolerances.Length))
			{
				return false;
			}

			return base.Equals(other);
		}

		/// <summary>
		/// Equaliss the specified in other.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		/// <returns></returns>
		public override bool Equalise(object inOther)
		{
			// Copies differing values through the public setters, so each change records undo and
			// notifies. It uses the same tolerances as Equals, so the two agree on what counts as
			// different.
			UserMovementsOptions item = inOther as UserMovementsOptions;
			if (item == null)
			{
				return false;
			}

			bool ret = false;

			if (this.defaultMode != item.defaultMode)
			{
				this.DefaultMode = item.defaultMode;
				ret = true;
			}

			if (!this.angularSpeed.EqualsWithTol(item.angularSpeed, Maths.Tolerances.AngularSpeedRadiansPerSecond))
			{
				this.AngularSpeed = item.angularSpeed;
				ret = true;
			}

			if (!this.linearSpeed.EqualsWithTol(item.linearSpeed, Maths.Tolerances.LinearSpeed))
			{
				this.LinearSpeed = item.linearSpeed;
				ret = true;
			}

			if (this.climbOverShapes != item.climbOverShapes)
			{
				this.ClimbOverShapes = item.climbOverShapes;
				ret = true;
			}

			if (!this.angularIncrement.EqualsWithTol(item.angularIncrement, Maths.Tolerances.AngleRadian))
			{
				// Goes through SetAngularIncrement with undo managed, as the property setter does.
				this.AngularIncrement = item.angularIncrement;
				ret = true;
			}

			if (!this.linearIncrement.EqualsWithTol(item.linearIncrement, Maths.Tolerances.Length))
			{
				this.LinearIncrement = item.linearIncrement;
				ret = true;
			}

			// The base is always equalised and its result ORed in.
			ret |= base.Equalise(item);
			return ret;
		}

		#endregion

		#region KnownType

		/// <summary>
		/// Gets the known type.
		/// </summary>
		/// <returns></returns>
		[Preserve]
		private static IEnumerable<Type> GetKnownType()
		{
			// Supplies the data contract serializer with every type the factory knows, so derived
			// options can be resolved.
			return ApplicationContext.Current.KnownObjectFactory.GetAll();
		}
		#endregion

		#region IKnownObjectClient implementation

		/// <summary>
		/// Gets the type identifier of a known type.
		/// </summary>
		/// <returns>Returns the Guid of a type.</returns>
		public override Guid GetTypeIdentifier()
		{
			return TypeIdentifier;
		}

		/// <summary>
		/// Method to get the instanciate know object delegate to use to instanciate
		/// a known object
		/// </summary>
		/// <returns>Returns the delegate.</returns>
		public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
		{
			return () => { return new UserMovementsOptions(); };
		}

		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns>Returns the delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Used when the factory creates an instance from a file; the reader constructor
			// applies the same version check as ReadRaw.
			return (reader) => { return new UserMovementsOptions(reader); };
		}

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>Returns the known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(UserMovementsOptions) };
		}

		#endregion

		#region ICloneable implementation

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override object Clone()
		{
			return new UserMovementsOptions(this);
		}

		/// <summary>
		/// Copies the using the copy infos.
		/// </summary>
		/// <param name="inInfos">The copying infos.</param>
		/// <returns>Returns the copy object.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new UserMovementsOptions(this, inInfos);
		}

		#endregion

		#region Class protected overriden methods

		/// <summary>
		/// Writes the raw to the file.
		/// </summary>
		/// <param name="inWriter">The in writer.</param>
		/// <returns></returns>
		protected override long WriteRaw(IWriter inWriter)
		{
			// The base part is written first. DefaultMode is always written now, so new files
			// never take the pre-1.0.34 path on reading.
			long ret = base.WriteRaw(inWriter);
			ret += inWriter.WriteEnumAsByte<DefaultUserMovementsMode>("DefaultMode", (byte)this.defaultMode);
			ret += inWriter.WriteDouble("AngularSpeed", this.angularSpeed);
			ret += inWriter.WriteDouble("LinearSpeed", this.linearSpeed);
			ret += inWriter.WriteBool("ClimbOverShapes", this.climbOverShapes);
			ret += inWriter.WriteDouble("AngularIncrement", this.angularIncrement);
			ret += inWriter.WriteDouble("LinearIncrement", this.linearIncrement);
			return ret;
		}

		/// <summary>
		/// Read from the file.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			// Must mirror WriteRaw, and it keeps the same version check as the reader constructor
			// so both read old files alike.
			base.ReadRaw(inReader);
			if (inReader.FileVersion.IsBefore(1, 0, 34))
			{
				this.defaultMode = DefaultUserMovementsMode.Teleportation;
			}
			else
			{
				this.defaultMode = (DefaultUserMovementsMode)inReader.ReadEnumAsByte("DefaultMode");
			}
			this.angularSpeed = inReader.ReadDouble("AngularSpeed");
			this.linearSpeed = inReader.ReadDouble("LinearSpeed");
			this.climbOverShapes = inReader.ReadBool("ClimbOverShapes");
			this.angularIncrement = inReader.ReadDouble("AngularIncrement");
			this.linearIncrement = inReader.ReadDouble("LinearIncrement");
		}

		#endregion
	}
}
