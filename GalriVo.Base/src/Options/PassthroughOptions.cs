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
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.Properties;

namespace GalriVo.Base.Options
{
	/// <summary>
	/// Class that represents passthrough options.
	/// </summary>
	/// <seealso cref="GalriVo.Base.Options.Options" />
	/// <seealso cref="System.IEquatable{GalriVo.Base.Options.PassthroughOptions}" />
	[System.Runtime.Serialization.DataContract]
	[System.Runtime.Serialization.KnownType("GetKnownType")]
	public sealed class PassthroughOptions : Options, IEquatable<PassthroughOptions>
	{
		#region Private fields

		/// <summary>
		/// Identifies this type to the known-object factory, so it must stay fixed once project
		/// files have been saved with it.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("91351C13-3CA5-4E8B-A202-82EC8D8FAC8E");

		/// <summary>
		/// The four fields below are written and read in one order by WriteRaw, ReadRaw and the
		/// reader constructor; a new field has to go in the same place in all three.
		/// </summary>
		private bool passthroughEnable;
		private PassthroughMode passthroughType;
		private double passthroughOpacity;
		private bool occlusionEnable;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets a value indicating whether passthrough is enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if passthrough is enabled; otherwise, <c>false</c>.
		/// </value>
		[BooleanParameterType(Name = "PassthroughOptions_Enable", ResourceType = typeof(Resources))]
		[DataMember]
		public bool PassthroughEnable
		{
			get
			{
				return this.passthroughEnable;
			}
			set
			{
				// The lambda receives the new value, assigns the field and raises a Data change;
				// it is handed to SetValue together with the current value and the property name
				// rather than assigning directly.
				SetValue(this.passthroughEnable, value, (b) => { this.passthroughEnable = b; OnPropertyChanged("PassthroughEnable", PropertyModifications.Data); }, "PassthroughEnable");
			}
		}
		
		/// <summary>
		/// Gets or sets the passthrough type.
		/// </summary>
		/// <value>
		/// The passthrough type.
		/// </value>
		[EnumByteParameterType(Name = "PassthroughOptions_Type", ResourceType = typeof(Resources), EnumType = typeof(PassthroughMode))]
		[DataMember]
		public PassthroughMode PassthroughType
		{
			get
			{
				return this.passthroughType;
			}
			set
			{
				SetValue(this.passthroughType, value, (e) => { this.passthroughType = e; OnPropertyChanged("PassthroughType", PropertyModifications.Data); }, "PassthroughType");
			}
		}

		/// <summary>
		/// Gets or sets the passthrough opacity.
		/// </summary>
		/// <value>
		/// The passthrough opacity.
		/// </value>
		[FactorParameterType(Name = "PassthroughOptions_Opacity", ResourceType = typeof(Resources))]
		[DataMember]
		public double PassthroughOpacity
		{
			get
			{
				return this.passthroughOpacity;
			}
			set
			{
				// No range is enforced here; the value is stored as given.
				SetValue(this.passthroughOpacity, value, (b) => { this.passthroughOpacity = b; OnPropertyChanged("PassthroughOpacity", PropertyModifications.Data); }, "PassthroughOpacity");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether occlusion is enabled.
		/// </summary>
		/// <value>
		///   <c>true</c> if occlusion is enabled; otherwise, <c>false</c>.
		/// </value>
		[BooleanParameterType(Name = "PassthroughOptions_Occlusion", ResourceType = typeof(Resources))]
		[DataMember]
		public bool OcclusionEnable
		{
			get
			{
				return this.occlusionEnable;
			}
			set
			{
				SetValue(this.occlusionEnable, value,
					(b) => { this.occlusionEnable = b; OnPropertyChanged("OcclusionEnable", PropertyModifications.Data); }, "OcclusionEnable");
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PassthroughOptions"/> class.
		/// </summary>
		public PassthroughOptions() : base()
		{
			// Defaults for a new object: passthrough off, underlay mode, opacity 0.3, occlusion
			// off.
			this.passthroughEnable = false;
			this.passthroughType = PassthroughMode.Underlay;
			this.passthroughOpacity = 0.3;
			this.occlusionEnable = false;
		}

		#endregion

		#region Private constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PassthroughOptions"/> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		private PassthroughOptions(IReader inReader) : base(inReader)
		{
			// Fields are read in exactly the order WriteRaw writes them, after the base part has
			// been read by the base constructor.
			this.passthroughEnable = inReader.ReadBool("PassthroughEnable");
			// The mode is stored as a single byte, so the enum values must fit in a byte and keep
			// their numbers for existing files to load.
			this.passthroughType = (PassthroughMode)inReader.ReadEnumAsByte("PassthroughType");
			this.passthroughOpacity = inReader.ReadDouble("PassthroughOpacity");
			this.occlusionEnable = inReader.ReadBool("OcclusionEnable");
		}

		#endregion

		#region Copy constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PassthroughOptions"/> class.
		/// </summary>
		/// <param name="inPassthroughOptions">The in passthrough options.</param>
		public PassthroughOptions(PassthroughOptions inPassthroughOptions) : this(inPassthroughOptions, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PassthroughOptions"/> class.
		/// </summary>
		/// <param name="inPassthroughOptions">The in passthrough options.</param>
		/// <param name="inInfos">The in infos.</param>
		public PassthroughOptions(PassthroughOptions inPassthroughOptions, CopyingInfos inInfos) : base(inPassthroughOptions, inInfos)
		{
			// The copy reads the source's fields directly, so it raises no property change and
			// records no undo step.
			this.passthroughEnable = inPassthroughOptions.passthroughEnable;
			this.passthroughType = inPassthroughOptions.passthroughType;
			this.passthroughOpacity = inPassthroughOptions.passthroughOpacity;
			this.occlusionEnable = inPassthroughOptions.occlusionEnable;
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
				return Resources.PassthroughOptions_Title;
			}
		}

		/// <summary>
		/// Gets the description for the <see cref="Options"/>.
		/// </summary>
		/// <value>
		/// The description for the <see cref="Options"/>.
		/// </value>
		public override string Descr
		{
			get
			{
				return Resources.PassthroughOptions_Descr;
			}
		}

		/// <summary>
		/// Gets the name of the image resource.
		/// </summary>
		/// <returns></returns>
		protected override string GetImageResourceName()
		{
			return "GalriVo.Base.Images.passthrough.on1";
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
			// Any object that is not a PassthroughOptions, including null, compares unequal.
			PassthroughOptions item = obj as PassthroughOptions;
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
			return new EditableViewModel<PassthroughOptions>(this);
		}
		#endregion

		#region IEquatable<PassthroughOptions> implementation

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
		/// </returns>
		public bool Equals(PassthroughOptions other)
		{
			if (other == null)
			{
				return false;
			}
			
			if (this.passthroughEnable != other.passthroughEnable)
			{
				return false;
			}
			
			if (this.passthroughType != other.passthroughType)
			{
				return false;
			}

			// Opacity is a double, so it is compared with the default tolerance of EqualsWithTol
			// rather than exactly.
			if (!this.passthroughOpacity.EqualsWithTol(other.passthroughOpacity))
			{
				return false;
			}

			if (this.occlusionEnable != other.occlusionEnable)
			{
				return false;
			}

			// The base part is compared only after every field here matches.
			return base.Equals(other);
		}

		/// <summary>
		/// Equaliss the specified in other.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		/// <returns></returns>
		public override bool Equalise(object inOther)
		{
			// Copies differing values from the other object through the public setters, so each
			// change goes through SetValue and raises its notification. Returns true if anything
			// here or in the base changed, and false for null or another type.
			PassthroughOptions item = inOther as PassthroughOptions;
			if (item == null)
			{
				return false;
			}

			bool ret = false;

			if (this.passthroughEnable != item.passthroughEnable)
			{
				this.PassthroughEnable = item.passthroughEnable;
				ret = true;
			}
			
			if (this.passthroughType != item.passthroughType)
			{
				this.PassthroughType = item.passthroughType;
				ret = true;
			}

			// Uses the same tolerance as Equals, so a value within tolerance is neither copied nor
			// counted as a change.
			if (!this.passthroughOpacity.EqualsWithTol(item.passthroughOpacity))
			{
				this.PassthroughOpacity = item.passthroughOpacity;
				ret = true;
			}

			if (this.occlusionEnable != item.occlusionEnable)
			{
				this.OcclusionEnable = item.occlusionEnable;
				ret = true;
			}

			// The base is always equalised, even when nothing here changed, and its result is ORed
			// in.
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
			// Supplies the data contract serializer with every type the factory knows about, so
			// derived options found in a graph can be resolved.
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
			// Used when the factory creates an instance with default values.
			return () => { return new PassthroughOptions(); };
		}

		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns>Returns the delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Used when the factory creates an instance from a file through the private reader
			// constructor.
			return (reader) => { return new PassthroughOptions(reader); };
		}

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>Returns the known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(PassthroughOptions) };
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
			return new PassthroughOptions(this);
		}

		/// <summary>
		/// Copies the using the copy infos.
		/// </summary>
		/// <param name="inInfos">The copying infos.</param>
		/// <returns>Returns the copy object.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new PassthroughOptions(this, inInfos);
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
			// The base part is written first and its byte count starts the total; each field adds
			// what its write returns.
			long ret = base.WriteRaw(inWriter);
			ret += inWriter.WriteBool("PassthroughEnable", this.passthroughEnable);
			// Written as a byte; must match the ReadEnumAsByte call in ReadRaw and in the reader
			// constructor.
			ret += inWriter.WriteEnumAsByte<PassthroughMode>("PassthroughType", (byte)this.passthroughType);
			ret += inWriter.WriteDouble("PassthroughOpacity", this.passthroughOpacity);
			ret += inWriter.WriteBool("OcclusionEnable", this.occlusionEnable);
			return ret;
		}

		/// <summary>
		/// Read from the file.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			// Must mirror WriteRaw: base first, then the fields in the same order and with the
			// same names, or later fields read the wrong bytes.
			base.ReadRaw(inReader);
			this.passthroughEnable = inReader.ReadBool("PassthroughEnable");
			this.passthroughType = (PassthroughMode)inReader.ReadEnumAsByte("PassthroughType");
			this.passthroughOpacity = inReader.ReadDouble("PassthroughOpacity");
			this.occlusionEnable = inReader.ReadBool("OcclusionEnable");
		}

		#endregion

	}
}
