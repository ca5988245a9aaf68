/*
 * Describes how to reach a remote repository in two ways: by host, port and an HTTPS flag, or by
 * FTP host, login and a password stored only in encrypted form. Each class keeps its fields in
 * step across a parameterless constructor, a reader constructor used by its instantiation
 * delegate, copy constructors, Equals, Equalise and a WriteRaw/ReadRaw pair that handle the fields
 * in the same order after the base class. Public setters route changes through SetValue and raise
 * change notifications. Constructors and ReadRaw write the backing fields directly, without
 * notifying.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Repositories;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;
using GalriVo.Network.Ftp;
using GalriVo.Network.Properties;

namespace GalriVo.Network.Repositories
{
    /// <summary>
    /// The KnownType attribute makes the data contract serializer call GetKnownType. That method
    /// returns every type registered with the application's known-object factory, not only this
    /// class.
    /// </summary>
    [DebuggerDisplay("NetworkRepositoryConnection Host={Host}:{Port} Secure={Secure}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class NetworkRepositoryConnection : RepositoryConnection
    {
        #region Fields

        #endregion

        #region Properties

        /// <summary>
        /// Ties this connection to NetworkRepository; the base class uses it to know which
        /// repository kind the connection opens.
        /// </summary>
        public override Type RepositoryType => typeof(NetworkRepository);

        /// <summary>
        /// Name and Prompt are keys of strings in the Resources class given by ResourceType, not
        /// literal text, so they must match the key names there exactly.
        /// </summary>
        [StringParameterType(Name = "NetworkRepositoryConnection_Host", ResourceType = typeof(Resources), Prompt = "NetworkRepositoryConnection_Host_Prompt")]
        [DataMember]
        public string Host
        {
            get => host;
            // The field is assigned only inside the callback handed to SetValue, so whether the
            // change is applied and notified is decided by SetValue, not by this setter.
            set => SetValue(host, value, b =>
            {
                host = b;
                OnPropertyChanged(nameof(Host), PropertyModifications.Changed);
            }, nameof(Host), true);
        }
        private string host;

        [IntegerParameterType(Name = "NetworkRepositoryConnection_Port", ResourceType = typeof(Resources), Prompt = "NetworkRepositoryConnection_Port_Prompt")]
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

        /// <summary>
        /// With EmitDefaultValue false, a false value is left out of data contract output, and
        /// reading data that lacks it leaves the field false.
        /// </summary>
        [BooleanParameterType(Name = "NetworkRepositoryConnection_UseHttps", ResourceType = typeof(Resources), Prompt = "NetworkRepositoryConnection_UseHttps_Prompt")]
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

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with no host, port 0 and HTTPS off; the parameterless instantiation delegate
        /// returns this state before any data is read into it.
        /// </summary>
        public NetworkRepositoryConnection()
        {
            host = null;
            port = 0;
            useHttps = false;
        }

        public NetworkRepositoryConnection(string inHost, int inPort, bool inUseHttps)
        {
            host = inHost;
            port = inPort;
            useHttps = inUseHttps;
        }

        /// <summary>
        /// Private because only the reader-based instantiation delegate uses it; the base reads its
        /// own part first, then the fields follow in the order WriteRaw writes them.
        /// </summary>
        private NetworkRepositoryConnection(IReader inReader)
            : base(inReader)
        {
            host = inReader.ReadString(nameof(Host));
            port = inReader.ReadInt(nameof(Port));
            useHttps = inReader.ReadBool(nameof(UseHttps));
        }

        public NetworkRepositoryConnection(NetworkRepositoryConnection inNetworkRepositoryConnection)
            : this(inNetworkRepositoryConnection, null)
        { }

        /// <summary>
        /// Copies the backing fields rather than going through the setters, so the new instance
        /// raises no change notifications; inInfos is passed only to the base and may be null from
        /// the one-argument overload.
        /// </summary>
        public NetworkRepositoryConnection(NetworkRepositoryConnection inNetworkRepositoryConnection, CopyingInfos inInfos) : base(inNetworkRepositoryConnection, inInfos)
        {
            host = inNetworkRepositoryConnection.host;
            port = inNetworkRepositoryConnection.port;
            useHttps = inNetworkRepositoryConnection.useHttps;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The storage connector configuration is built from this connection, so it reflects the
        /// host, port and HTTPS values at the time of the call.
        /// </summary>
        public override IStorageConnectorConfiguration CreateStorageConnectorConfiguration() => new NetworkStorageConnectorConfiguration(this);

        public override IRepositoryConnection Copy() => new NetworkRepositoryConnection(this);

        /// <summary>
        /// The as-cast yields null for any other type, so comparing with an FTP connection or a
        /// string returns false.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as NetworkRepositoryConnection);

        /// <summary>
        /// Hashes the host, which Equals always compares, so equal connections hash alike.
        /// </summary>
        public override int GetHashCode() => host == null ? 0 : host.GetHashCode();

        /// <summary>
        /// Compares only this class's three fields, with ordinal string comparison where two null
        /// hosts count as equal; for example host "a" on port 80 versus "a" on port 443 fails at
        /// the port check, and base-class state is not compared.
        /// </summary>
        public bool Equals(NetworkRepositoryConnection other)
        {
            if (other == null) return false;

            if (!string.Equals(host, other.host)) return false;
            if (port != other.port) return false;
            if (useHttps != other.useHttps) return false;

            return true;
        }

        /// <summary>
        /// Returns false without changing anything when inOther is of another type; otherwise it
        /// copies each differing field through its public setter so notifications fire, and reports
        /// whether anything changed.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is NetworkRepositoryConnection other)) return false;

            bool modified = false;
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
            // Compound assignment always evaluates base.Equalise, so the base state is copied even
            // when a field here already changed.
            modified |= base.Equalise(other);

            return modified;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// A single identifier shared by every instance of the class and returned by
        /// GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("B6A99E2B-1C4F-4535-8DAD-ECB0EA68D7D4");
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new NetworkRepositoryConnection();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new NetworkRepositoryConnection(reader);
        }

        public override Type[] GetKnownTypes() => new[] { typeof(NetworkRepositoryConnection) };

        public override object Clone() => new NetworkRepositoryConnection(this);

        public override object Copy(CopyingInfos inInfos) => new NetworkRepositoryConnection(this, inInfos);

        /// <summary>
        /// The returned size is the sum of what the base and each field write report; host is
        /// passed by ref, so WriteString may replace the field's value.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteString(nameof(Host), ref host);
            size += inWriter.WriteInt(nameof(Port), port);
            size += inWriter.WriteBool(nameof(UseHttps), useHttps);
            return size;
        }

        /// <summary>
        /// Must read in exactly the order WriteRaw writes: base first, then Host, Port, UseHttps.
        /// It assigns fields directly, without notifications.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            host = inReader.ReadString(nameof(Host));
            port = inReader.ReadInt(nameof(Port));
            useHttps = inReader.ReadBool(nameof(UseHttps));
        }

        #endregion
    }

    /// <summary>
    /// The KnownType hook and the type identifier work the same way as in the network connection,
    /// but with a separate identifier.
    /// </summary>
    [DebuggerDisplay("FtpRepositoryConnection Host={Host} Login={Login}")]
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class FtpRepositoryConnection : RepositoryConnection
    {
        #region Fields

        #endregion

        #region Properties

        public override Type RepositoryType => typeof(FtpRepository);

        [StringParameterType(Name = "FtpRepositoryConnection_Host", ResourceType = typeof(Resources), Prompt = "FtpRepositoryConnection_Host_Prompt")]
        [DataMember]
        public string Host
        {
            get => host;
            set => SetValue(host, value, b =>
            {
                host = b;
                OnPropertyChanged(nameof(Host), PropertyModifications.Changed);
            }, nameof(Host), true);
        }
        private string host;

        [StringParameterType(Name = "FtpRepositoryConnection_Login", ResourceType = typeof(Resources), Prompt = "FtpRepositoryConnection_Login_Prompt")]
        [DataMember]
        public string Login
        {
            get => login;
            set => SetValue(login, value, b =>
            {
                login = b;
                OnPropertyChanged(nameof(Login), PropertyModifications.Changed);
            }, nameof(Login), true);
        }
        private string login;

        /// <summary>
        /// The encrypted text is what gets serialized, under the name "Password" for both data
        /// contracts and XML, while the readable Password property below is excluded from both.
        /// </summary>
        [DataMember(Name = "Password", EmitDefaultValue = false)]
        [XmlAttribute("Password")]
        public string EncryptedPassword
        {
            get => encryptedPassword;
            set => SetValue(encryptedPassword, value, b =>
            {
                encryptedPassword = b;
                OnPropertyChanged(nameof(EncryptedPassword), PropertyModifications.Changed);
                // Password is derived from this field, so listeners of either property are told
                // when the stored text changes.
                OnPropertyChanged(nameof(Password), PropertyModifications.Changed);
            }, nameof(EncryptedPassword), true);
        }
        private string encryptedPassword;

        [PasswordParameterType(Name = "FtpRepositoryConnection_Password", ResourceType = typeof(Resources), Prompt = "FtpRepositoryConnection_Password_Prompt")]
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public string Password
        {
            // Null or empty values pass through unchanged both ways: setting "" stores "" without
            // encrypting, and reading "" returns "" without decrypting.
            get => string.IsNullOrEmpty(EncryptedPassword) ? EncryptedPassword : EncryptString.Decrypt(EncryptedPassword);
            set => EncryptedPassword = string.IsNullOrEmpty(value) ? value : EncryptString.Encrypt(value);
        }

        #endregion

        #region Constructors

        public FtpRepositoryConnection()
        {
            host = null;
            login = null;
            encryptedPassword = null;
        }

        /// <summary>
        /// When inPasswordEncrypted is true the text is stored as given. Otherwise it is encrypted,
        /// and unlike the Password setter this path calls Encrypt even for null or empty input.
        /// </summary>
        public FtpRepositoryConnection(string inHost, string inLogin, string inPassword, bool inPasswordEncrypted)
        {
            host = inHost;
            login = inLogin;
            encryptedPassword = inPasswordEncrypted
                ? inPassword
                : EncryptString.Encrypt(inPassword);
        }

        /// <summary>
        /// Reads the password in its encrypted form, matching what WriteRaw stores.
        /// </summary>
        private FtpRepositoryConnection(IReader inReader)
            : base(inReader)
        {
            host = inReader.ReadString(nameof(Host));
            login = inReader.ReadString(nameof(Login));
            encryptedPassword = inReader.ReadString(nameof(EncryptedPassword));
        }

        public FtpRepositoryConnection(FtpRepositoryConnection inFtpRepositoryConnection)
            : this(inFtpRepositoryConnection, null)
        { }

        /// <summary>
        /// The encrypted password is copied verbatim, with no decrypt and re-encrypt round trip.
        /// </summary>
        public FtpRepositoryConnection(FtpRepositoryConnection inFtpRepositoryConnection, CopyingInfos inInfos) : base(inFtpRepositoryConnection, inInfos)
        {
            host = inFtpRepositoryConnection.host;
            login = inFtpRepositoryConnection.login;
            encryptedPassword = inFtpRepositoryConnection.encryptedPassword;
        }

        #endregion

        #region Methods

        public override bool Equals(object obj) => Equals(obj as FtpRepositoryConnection);

        /// <summary>
        /// Hashes the host, which Equals always compares, so equal connections hash alike.
        /// </summary>
        public override int GetHashCode() => host == null ? 0 : host.GetHashCode();

        public override IStorageConnectorConfiguration CreateStorageConnectorConfiguration() => new FtpStorageConnectorConfiguration(this);

        /// <summary>
        /// Passwords are compared in their stored encrypted form, so two connections are equal only
        /// when their encrypted strings match exactly.
        /// </summary>
        public bool Equals(FtpRepositoryConnection other)
        {
            if (other == null) return false;

            if (!string.Equals(host, other.host)) return false;
            if (!string.Equals(login, other.login)) return false;
            if (!string.Equals(encryptedPassword, other.encryptedPassword)) return false;

            return true;
        }

        /// <summary>
        /// The password is copied through the EncryptedPassword setter, which notifies both
        /// EncryptedPassword and Password.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            if (!(inOther is FtpRepositoryConnection other)) return false;

            bool modified = false;
            if (!string.Equals(host, other.host))
            {
                Host = other.host;
                modified = true;
            }
            if (!string.Equals(login, other.login))
            {
                Login = other.login;
                modified = true;
            }
            if (!string.Equals(encryptedPassword, other.encryptedPassword))
            {
                EncryptedPassword = other.encryptedPassword;
                modified = true;
            }
            modified |= base.Equalise(other);

            return modified;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        private static readonly Guid TypeIdentifier = new Guid("6B7F6A9F-C49C-4E62-B7CD-DC6F9585C981");
        public override Guid GetTypeIdentifier() => TypeIdentifier;

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new FtpRepositoryConnection();

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => reader => new FtpRepositoryConnection(reader);

        public override Type[] GetKnownTypes() => new[] { typeof(FtpRepositoryConnection) };

        public override object Clone() => new FtpRepositoryConnection(this);

        public override object Copy(CopyingInfos inInfos) => new FtpRepositoryConnection(this, inInfos);

        /// <summary>
        /// Only the encrypted password reaches the writer; the readable form is never written.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteString(nameof(Host), ref host);
            size += inWriter.WriteString(nameof(Login), ref login);
            size += inWriter.WriteString(nameof(EncryptedPassword), ref encryptedPassword);
            return size;
        }

        /// <summary>
        /// Reads in the same order as WriteRaw: base first, then Host, Login and the encrypted
        /// password.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            host = inReader.ReadString(nameof(Host));
            login = inReader.ReadString(nameof(Login));
            encryptedPassword = inReader.ReadString(nameof(EncryptedPassword));
        }

        #endregion
    }
}
