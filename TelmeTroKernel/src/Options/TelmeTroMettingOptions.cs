using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI.ViewModels;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace TelmeTroKernel.Options
{
    /// <summary>
    /// Class defining GalriVo metting server options
    /// </summary>
    [DataContract, KnownType("GetKnownType")]
    public sealed class TelmeTroMettingOptions : GalriVo.Base.Options.Options, IEquatable<TelmeTroMettingOptions>
    {
        #region Members

        /// <summary>
        /// The three fields below are written in the same order by WriteRaw, ReadRaw and the reader
        /// constructor.
        /// </summary>
        private bool startServer;

        private int serverPort;

        private int maxConnections;

        /// <summary>
        /// Gets or sets start server option
        /// </summary>
        [BooleanParameterType(Name = nameof(Properties.Resources.TelmeTroMettingOptions_StartServer), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool StartServer
        {
            get { return this.startServer; }
            set
            {
                // SetValue receives the old value, the new value, an apply delegate and the
                // property name; the delegate assigns the field and raises a data change
                // notification.
                this.SetValue<bool>(this.startServer, value, delegate (bool b) {
                    this.startServer = b;
                    OnPropertyChanged("StartServer", PropertyModifications.Data);
                },
                "StartServer", true);
            }
        }

        /// <summary>
        /// Gets or sets serverPort
        /// </summary>
        [IntegerParameterType(Name = nameof(Properties.Resources.TelmeTroMettingOptions_ServerPort), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public int ServerPort
        {
            get { return this.serverPort; }
            set
            {
                this.SetValue<int>(this.serverPort, value, delegate (int b) {
                    this.serverPort = b;
                    OnPropertyChanged("ServerPort", PropertyModifications.Data);
                },
                "ServerPort", true);
            }
        }

        /// <summary>
        /// Gets or sets max connections
        /// </summary>
        [IntegerParameterType(Name = nameof(Properties.Resources.TelmeTroMettingOptions_MaxConnections), ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public int MaxConnections
        {
            get { return this.maxConnections; }
            set
            {
                this.SetValue<int>(this.maxConnections, value, delegate (int b) {
                    this.maxConnections = b;
                    OnPropertyChanged("MaxConnections", PropertyModifications.Data);
                },
                "MaxConnections", true);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public TelmeTroMettingOptions()
        {
            // These defaults match the fallbacks in OptionsUtilities (true, 9050, 10), so a new
            // instance and missing options behave alike.
            this.startServer = true;
            this.serverPort = 9050;
            this.maxConnections = 10;
        }

        #region Serialization

#pragma warning disable RCS1163 // Unused parameter.
        /// <summary>
        /// Constructor using a reader
        /// </summary>
        private TelmeTroMettingOptions(IReader inReader) : base(inReader)
        {
            // Reads by name in the same order as WriteRaw; a name change here must also be made in
            // WriteRaw and ReadRaw, or stored settings no longer load.
            this.startServer = inReader.ReadBool(nameof(this.StartServer));
            this.serverPort = inReader.ReadInt(nameof(this.ServerPort));
            this.maxConnections = inReader.ReadInt(nameof(this.MaxConnections));
        }
#pragma warning restore RCS1163 // Unused parameter.

        #endregion

        #region Copying

        /// <summary>
        /// Copy constructor
        /// </summary>
        public TelmeTroMettingOptions(TelmeTroMettingOptions inTelmeTroMettingOptions) : this(inTelmeTroMettingOptions, null)
        {

        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        public TelmeTroMettingOptions(TelmeTroMettingOptions inTelmeTroMettingOptions, CopyingInfos inInfos) : base(inTelmeTroMettingOptions, inInfos)
        {
            // Copies the fields directly, bypassing the setters, so copying raises no change
            // notification.
            this.startServer = inTelmeTroMettingOptions.startServer;
            this.serverPort = inTelmeTroMettingOptions.serverPort;
            this.maxConnections = inTelmeTroMettingOptions.maxConnections;
        }

        #endregion

        #endregion

        #region GalriVo.Base.Options.Option Implementation

        /// <summary>
        /// Gets title
        /// </summary>
        public override string Title
        {
            get
            {
                return Properties.Resources.TelmeTroMettingOptions_Title;
            }
        }

        /// <summary>
        /// Gets description
        /// </summary>
        public override string Descr
        {
            get
            {
                return Properties.Resources.TelmeTroMettingOptions_Descr;
            }
        }

        /// <summary>
        /// Gets an image resource name
        /// </summary>
        protected override string GetImageResourceName()
        {
            return @"GalriVo.Base.Images.application.general.options";
        }

        #endregion

        #region Known type

        /// <summary>
        /// Used by serialization mecanism
        /// </summary>
        [System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [GalriVo.Base.Attributes.PreserveAttribute]
        private static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            // Gives DataContract every type from the known object factory, so subclasses held by
            // the base options can be deserialized.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// TypeIdentifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new("7CC37327-115A-41FC-85CA-1C40ABB41EBB");

        #endregion

        #region GalriVo.Base.Editables.Editable Implementation

        /// <summary>
        /// Create a view model
        /// </summary>
        /// <param name="inContext">Command context</param>
        /// <param name="inOptions">The options</param>
        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<TelmeTroMettingOptions>(this);
        }

        #endregion

        #region Equatable

        /// <summary>
        /// CastObject option and call it to equals
        /// </summary>
        /// <param name="inOther">The other option</param>
        /// <returns>The result of the comparison</returns>
        public override bool Equals(object inOther)
        {
            return Equals(inOther as TelmeTroMettingOptions);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="object.GetHashCode"/>
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            // The hash is based on reference identity while Equals compares values, so two equal
            // instances can hash differently; avoid using them as keys in a dictionary or set.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Compare two options
        /// </summary>
        /// <param name="other">The other option</param>
        /// <returns>The result of the comparison</returns>
        public bool Equals(TelmeTroMettingOptions? other)
        {
            // Returns false for null and for other types passed through Equals(object).
            return other is not null &&
                this.startServer == other.startServer &&
                this.serverPort == other.serverPort &&
                this.maxConnections == other.maxConnections &&
                base.Equals(other);
        }

        /// <summary>
        /// Equalise the option with an another one
        /// </summary>
        /// <param name="inOther">The other option</param>
        /// <returns>The result if the function</returns>
        public override bool Equalise(object? inOther)
        {
            // Returns true when any field changed, including base fields.
            bool lReturnedValue = false;
            TelmeTroMettingOptions? lTOther = inOther as TelmeTroMettingOptions;
            if (lTOther is not null)
            {
                if (this.startServer != lTOther.startServer)
                {
                    // Assigns through the properties rather than the fields, so each change goes
                    // through SetValue and raises its notification.
                    this.StartServer = lTOther.startServer;
                    lReturnedValue = true;
                }

                if (this.serverPort != lTOther.serverPort)
                {
                    this.ServerPort = lTOther.serverPort;
                    lReturnedValue = true;
                }

                if (this.maxConnections != lTOther.maxConnections)
                {
                    this.MaxConnections = lTOther.maxConnections;
                    lReturnedValue = true;
                }
                // The bitwise OR makes sure the base class is always equalised, even after a field
                // here has already changed.
                lReturnedValue |= base.Equalise(lTOther);
            }
            return lReturnedValue;
        }

        #endregion

        #region GalriVo.Base.Handled.Serializable implementation

        /// <summary>
        /// Gets type unique identifier
        /// </summary>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Gets a function to create a new instance of TelmeTroMettingOptions
        /// </summary>
        public override GalriVo.Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate {
                // Builds an instance with default values; deserialization can then fill it through
                // ReadRaw.
                return new TelmeTroMettingOptions();
            };
        }
        /// <summary>
        /// Gets known types
        /// </summary>
        public override Type[] GetKnownTypes()
        {
            return new System.Type[] { typeof(TelmeTroMettingOptions) };
        }

        /// <summary>
        /// Gets a function to create a new instance of TelmeTroMettingOptions using serialization reading
        /// </summary>
        public override GalriVo.Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(GalriVo.Base.RW.Serializers.IReader reader) {
                return new TelmeTroMettingOptions(reader);
            };
        }

        #endregion

        #region Clonable

        /// <summary>
        /// clone the option
        /// </summary>
        /// <returns>The cloned option</returns>
        public override object Clone()
        {
            return new TelmeTroMettingOptions(this);
        }

        #endregion

        #region Copyable

        /// <summary>
        /// Copy the option using infos
        /// </summary>
        /// <param name="inInfos">The copying infos</param>
        /// <returns>The copied option</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new TelmeTroMettingOptions(this, inInfos);
        }

        #endregion

        #region ISerializationHandler Interface

        /// <summary>
        /// Write the option using a serialization writer
        /// </summary>
        /// <param name="inWriter">The writer</param>
        /// <returns>The number of written characters</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The sum is the total count the writers return, base first; the order must match
            // ReadRaw.
            return base.WriteRaw(inWriter) +
                inWriter.WriteBool(nameof(StartServer), startServer) +
                inWriter.WriteInt(nameof(ServerPort), serverPort) +
                inWriter.WriteInt(nameof(MaxConnections), maxConnections);
        }

        /// <summary>
        /// Read the option using a serialization reader
        /// </summary>
        /// <param name="inReader">The reader</param>
        protected override void ReadRaw(IReader inReader)
        {
            // The base is read first so the reader is positioned at this class's fields, mirroring
            // WriteRaw.
            base.ReadRaw(inReader);
            this.startServer = inReader.ReadBool(nameof(this.StartServer));
            this.serverPort = inReader.ReadInt(nameof(this.ServerPort));
            this.maxConnections = inReader.ReadInt(nameof(this.MaxConnections));
        }

        #endregion
    }
}
