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
	/// Class that represents diagnostic options.
	/// </summary>
	/// <seealso cref="GalriVo.Base.Options.Options" />
	/// <seealso cref="System.IEquatable{GalriVo.Base.Options.DiagnosticOptions}" />
	[System.Runtime.Serialization.DataContract]
	[System.Runtime.Serialization.KnownType("GetKnownType")]
	public sealed class DiagnosticOptions : Options, IEquatable<DiagnosticOptions>
	{
		#region Private fields

		/// <summary>
		/// Identifies this type to the known-object factory and must not change once files have
		/// been saved with it.
		/// </summary>
		private static readonly Guid TypeIdentifier = new Guid("783D70ED-06F8-4E69-BDD5-158DA7A8530A");

		private bool showLogOutput;

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets a value indicating whether the log output is shown.
		/// </summary>
		/// <value>
		///   <c>true</c> if the log output is shown; otherwise, <c>false</c>.
		/// </value>
		[BooleanParameterType(Name = "DiagnosticOptions_ShowLogOutput", ResourceType = typeof(Resources))]
		[DataMember]
		public bool ShowLogOutput
		{
			get
			{
				return this.showLogOutput;
			}
			set
			{
				// Raises a Data change through SetValue, as the passthrough options do.
				SetValue(this.showLogOutput, value, (b) => { this.showLogOutput = b; OnPropertyChanged("ShowLogOutput", PropertyModifications.Data); }, "ShowLogOutput");
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagnosticOptions"/> class.
		/// </summary>
		public DiagnosticOptions() : base()
		{
			// Log output is hidden by default.
			this.showLogOutput = false;
		}

		#endregion

		#region Private constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagnosticOptions"/> class.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		private DiagnosticOptions(IReader inReader) : base(inReader)
		{
			// The only field, read after the base part; must match the name and order used in
			// WriteRaw.
			this.showLogOutput = inReader.ReadBool("ShowLogOutput");
		}

		#endregion

		#region Copy constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagnosticOptions"/> class.
		/// </summary>
		/// <param name="inDiagnosticOptions">The in diagnostic options.</param>
		public DiagnosticOptions(DiagnosticOptions inDiagnosticOptions) : this(inDiagnosticOptions, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DiagnosticOptions"/> class.
		/// </summary>
		/// <param name="inDiagnosticOptions">The in diagnostic options.</param>
		/// <param name="inInfos">The in infos.</param>
		public DiagnosticOptions(DiagnosticOptions inDiagnosticOptions, CopyingInfos inInfos) : base(inDiagnosticOptions, inInfos)
		{
			// The copy reads the field directly, with no notification or undo step.
			this.showLogOutput = inDiagnosticOptions.showLogOutput;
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
				return Resources.DiagnosticOptions_Title;
			}
		}

		/// <summary>
		/// Gets the description for the <see cref="Options" />.
		/// </summary>
		public override string Descr
		{
			get
			{
				return Resources.DiagnosticOptions_Descr;
			}
		}

		/// <summary>
		/// Gets the name of the image resource.
		/// </summary>
		/// <returns></returns>
		protected override string GetImageResourceName()
		{
			return "GalriVo.Base.Images.application.general.options";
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
			// Any object that is not a DiagnosticOptions, including null, compares unequal.
			DiagnosticOptions item = obj as DiagnosticOptions;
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
			return new EditableViewModel<DiagnosticOptions>(this);
		}
		#endregion

		#region IEquatable<DiagnosticOptions> implementation

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
		/// </returns>
		public bool Equals(DiagnosticOptions other)
		{
			if (other == null)
			{
				return false;
			}

			if (this.showLogOutput != other.showLogOutput)
			{
				return false;
			}

			// The base part is compared only after the field here matches.
			return base.Equals(other);
		}

		/// <summary>
		/// Equaliss the specified in other.
		/// </summary>
		/// <param name="inOther">The in other.</param>
		/// <returns></returns>
		public override bool Equalise(object inOther)
		{
			// Copies the value through the public setter so the change is notified. Returns true
			// if this field or anything in the base changed, and false for null or another type.
			DiagnosticOptions item = inOther as DiagnosticOptions;
			if (item == null)
			{
				return false;
			}

			bool ret = false;

			if (this.showLogOutput != item.showLogOutput)
			{
				this.ShowLogOutput = item.showLogOutput;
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
			// Supplies the data contract serializer with every type the factory knows.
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
			return () => { return new DiagnosticOptions(); };
		}

		/// <summary>
		/// Gets the instanciate with reader known object delegate.
		/// </summary>
		/// <returns>Returns the delegate.</returns>
		public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
		{
			// Used when the factory creates an instance from a file through the private reader
			// constructor.
			return (reader) => { return new DiagnosticOptions(reader); };
		}

		/// <summary>
		/// Gets the known types.
		/// </summary>
		/// <returns>Returns the known types.</returns>
		public override Type[] GetKnownTypes()
		{
			return new Type[] { typeof(DiagnosticOptions) };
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
			return new DiagnosticOptions(this);
		}

		/// <summary>
		/// Copies the using the copy infos.
		/// </summary>
		/// <param name="inInfos">The copying infos.</param>
		/// <returns>Returns the copy object.</returns>
		public override object Copy(CopyingInfos inInfos)
		{
			return new DiagnosticOptions(this, inInfos);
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
			// The base part is written first; the byte count returned by each write is summed.
			long ret = base.WriteRaw(inWriter);
			ret += inWriter.WriteBool("ShowLogOutput", this.showLogOutput);
			return ret;
		}

		/// <summary>
		/// Read from the file.
		/// </summary>
		/// <param name="inReader">The in reader.</param>
		protected override void ReadRaw(IReader inReader)
		{
			// Must mirror WriteRaw: base first, then the single field.
			base.ReadRaw(inReader);
			this.showLogOutput = inReader.ReadBool("ShowLogOutput");
		}

		#endregion

	}
}
