/*
 * Holds the host, port and https flag a gRPC storage connector needs, on top of whatever the
 * generic base keeps for the connector identifier and its storage configurations. The fields move
 * through property setters that raise change notifications, DataContract serialization, the raw
 * IWriter/IReader format, and copy constructors. Equals and Equalise compare the three fields and
 * then defer to the base. Write and read order must match between WriteRaw, ReadRaw and the reader
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Network.Properties;
using GalriVo.Network.Repositories;

namespace GalriVo.Network
{
    /// <summary>
    /// Data embedded in a storage connector for a remote server reached over gRPC (<see cref="NetworkStorageConnector"/>).
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class NetworkStorageConnectorConfiguration : StorageConnectorConfiguration<NetworkStorageConnector>
    {
        /// <summary>
        /// Fixed identifier under which saved configurations are recognised.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("3F0C8A52-7D1B-4E39-A6C4-2B9E5D71F086");

        #region Properties

        [StringParameterType(Name = "NetworkStorageConnectorConfiguration_Host", ResourceType = typeof(Resources), Prompt = "NetworkStorageConnectorConfiguration_Host_Prompt")]
        [DataMember]
        public string Host
        {
            get => host;
            // The field is assigned and Changed is raised only inside the callback handed to
            // SetValue. Port and UseHttps follow the same pattern.
            set => SetValue(host, value, b =>
            {
                host = b;
                OnPropertyChanged(nameof(Host), PropertyModifications.Changed);
            }, nameof(Host), true);
        }
        private string host;

        [IntegerParameterType(Name = "NetworkStorageConnectorConfiguration_Port", ResourceType = typeof(Resources), Prompt = "NetworkStorageConnectorConfiguration_Port_Prompt")]
        [DataMember]
        public int Port
        {
            get => port;
            set => SetValue(port, value, b =>
            {
                port = b;
                OnPropertyChanged(nameof(Port), PropertyModifications.Changed);
            }, nameof(Port), true);
        }
        private int port;

        [BooleanParameterType(Name = "NetworkStorageConnectorConfiguration_UseHttps", ResourceType = typeof(Resources), Prompt = "NetworkStorageConnectorConfiguration_UseHttps_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        public bool UseHttps
        {
            get => useHttps;
            set => SetValue(useHttps, value, b =>
            {
                useHttps = b;
                OnPropertyChanged(nameof(UseHttps), PropertyModifications.Changed);
            }, nameof(UseHttps), true);
        }
        private bool useHttps;

        public override string Title => Resources.NetworkStorageConnectorConfiguration_Title;

        public override string Descr => Resources.NetworkStorageConnectorConfiguration_Descr;

        #endregion

        #region Constructors

        public NetworkStorageConnectorConfiguration()
        {
            // The parameterless form is what the known-object delegate below creates: null host,
            // port 0, plain http.
            host = null;
            port = 0;
            useHttps = false;
        }

        /// <summary>
        /// No connector identifier or storage configurations are passed on, so the base keeps
        /// whatever its parameterless constructor sets.
        /// </summary>
        public NetworkStorageConnectorConfiguration(string inHost, int inPort, bool inUseHttps)
        {
            host = inHost;
            port = inPort;
            useHttps = inUseHttps;
        }

        public NetworkStorageConnectorConfiguration(Guid inConnectorIdentifier, string inHost, int inPort, bool inUseHttps, params IStorageConfiguration[] inStorageConfigurations)
            : base(inConnectorIdentifier, inStorageConfigurations)
        {
            // Fields are set directly, so no change notification is raised while constructing.
            host = inHost;
            port = inPort;
            useHttps = inUseHttps;
        }

        /// <summary>
        /// Configuration of the connector that reaches a repository connection: same connector identifier,
        /// host, port and scheme, no storage yet.
        /// </summary>
        public NetworkStorageConnectorConfiguration(NetworkRepositoryConnection inRepositoryConnection)
            : base(inRepositoryConnection.ConnectorIdentifier)
        {
            // Copies the three values straight from the connection, which supplies the connector
            // identifier to the base as well.
            host = inRepositoryConnection.Host;
            port = inRepositoryConnection.Port;
            useHttps = inRepositoryConnection.UseHttps;
        }

        /// <summary>
        /// Reads the same sequence as ReadRaw after the base constructor has consumed its part.
        /// </summary>
        private NetworkStorageConnectorConfiguration(IReader inReader)
            : base(inReader)
        {
            // Reads a string, an int and a bool in the order WriteRaw writes them, after the base.
            // Changing either order misaligns the data.
            host = inReader.ReadString(nameof(Host));
            port = inReader.ReadInt(nameof(Port));
            useHttps = inReader.ReadBool(nameof(UseHttps));
        }

        public NetworkStorageConnectorConfiguration(NetworkStorageConnectorConfiguration inNetworkStorageConnectorConfiguration)
            : this(inNetworkStorageConnectorConfiguration, null)
        {
        }

        public NetworkStorageConnectorConfiguration(NetworkStorageConnectorConfiguration inNetworkStorageConnectorConfiguration, CopyingInfos inInfos)
            : base(inNetworkStorageConnectorConfiguration, inInfos)
        {
            // Private fields are copied directly, so the copy raises no notifications. inInfos
            // reaches only the base constructor.
            host = inNetworkStorageConnectorConfiguration.host;
            port = inNetworkStorageConnectorConfiguration.port;
            useHttps = inNetworkStorageConnectorConfiguration.useHttps;
        }

        #endregion

        #region Methods

        /// <summary>
        /// A different image from the FTP configuration, so the two connector kinds are told apart
        /// in the explorer.
        /// </summary>
        protected override string GetImageResourceName() => "GalriVo.Base.Images.file.explorer.sourceserver2";

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<NetworkStorageConnectorConfiguration>(this);
        }

        public override bool Equals(object obj) => Equals(obj as NetworkStorageConnectorConfiguration);

        /// <summary>
        /// The hash comes from the base part alone, so changing host, port or scheme does not
        /// change it. Equal configurations still hash alike because Equals requires base equality
        /// too.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        public bool Equals(NetworkStorageConnectorConfiguration other)
        {
            if (other == null) return false;

            // The host is compared ordinally and case-sensitively. Port and flag are compared by
            // value.
            if (!string.Equals(host, other.host)) return false;
            if (port != other.port) return false;
            if (useHttps != other.useHttps) return false;

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            // An object of another type yields false and nothing is copied.
            if (!(inOther is NetworkStorageConnectorConfiguration other)) return false;

            bool modified = false;
            // Only differing fields are written, and through the public setters, so each change
            // raises its notifications.
            if (!string.Equals(host, other.host))
            {
                Host = other.host;
                modified = true;
            }
            if (port != other.port)
            {
                Port = other.port;
                modified = true;
            }
            if (useHttps != other.useHttps)
            {
                UseHttps = other.useHttps;
                modified = true;
            }
            // The non-short-circuit |= still runs the base Equalise after a field here changed.
            // The result is true if any part changed.
            modified |= base.Equalise(other);

            return modified;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Looked up by name through the KnownType attribute. It gives DataContract every type
            // registered with the application's factory.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// The fixed value above is returned for every instance.
        /// </summary>
        public override Guid GetTypeIdentifier() => TypeIdentifier;

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new NetworkStorageConnectorConfiguration();

        /// <summary>
        /// The creator for the raw format, where the reader constructor consumes the stream.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => reader => new NetworkStorageConnectorConfiguration(reader);

        public override Type[] GetKnownTypes() => new[] { typeof(NetworkStorageConnectorConfiguration) };

        /// <summary>
        /// Clone is Copy with null copying infos.
        /// </summary>
        public override object Clone() => new NetworkStorageConnectorConfiguration(this);

        public override object Copy(CopyingInfos inInfos) => new NetworkStorageConnectorConfiguration(this, inInfos);

        /// <summary>
        /// Base first, then Host, Port, UseHttps; must stay in step with ReadRaw and the reader constructor.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base is written first to match the reader constructor. Host is passed by
            // reference, while the int and bool are passed by value. The sizes the writer reports
            // are summed.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteString(nameof(Host), ref host);
            size += inWriter.WriteInt(nameof(Port), port);
            size += inWriter.WriteBool(nameof(UseHttps), useHttps);
            return size;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Mirrors WriteRaw step for step: the base, then host, port and flag.
            base.ReadRaw(inReader);
            host = inReader.ReadString(nameof(Host));
            port = inReader.ReadInt(nameof(Port));
            useHttps = inReader.ReadBool(nameof(UseHttps));
        }

        #endregion
    }
}
