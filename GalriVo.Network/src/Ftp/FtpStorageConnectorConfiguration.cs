/*
 * Holds the host, login and encrypted password that an FTP storage connector needs, on top of
 * whatever the generic base keeps for the connector identifier and its storage configurations. The
 * same three fields travel through property setters that raise change notifications, DataContract
 * and XML serialization, the raw IWriter/IReader format, and copy constructors. Only the encrypted
 * password is ever kept in a field or written out. Pwd decrypts or encrypts on each access. Equals
 * and Equalise compare the three fields with ordinal string comparison and then defer to the base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Storages;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Network.Properties;
using GalriVo.Network.Repositories;

namespace GalriVo.Network.Ftp
{
    /// <summary>
    /// Data embedded in a storage connector for an FTP server (<see cref="FtpStorageConnector"/>).
    /// The password is kept encrypted only.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class FtpStorageConnectorConfiguration : StorageConnectorConfiguration<FtpStorageConnector>
    {
        /// <summary>
        /// Fixed identifier under which saved configurations are recognised.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("A71D5E0B-94C2-4F6A-8B3E-6C0F2D9A47E1");

        #region Properties

        [StringParameterType(Name = "FtpStorageConnectorConfiguration_Host", ResourceType = typeof(Resources), Prompt = "FtpStorageConnectorConfiguration_Host_Prompt")]
        [DataMember]
        public string Host
        {
            get => host;
            // The field is assigned and Changed is raised only inside the callback handed to
            // SetValue, together with the old value, the new value and the property name. Login
            // and EncryptedPwd follow the same pattern.
            set => SetValue(host, value, b =>
            {
                host = b;
                OnPropertyChanged(nameof(Host), PropertyModifications.Changed);
            }, nameof(Host), true);
        }
        private string host;

        [StringParameterType(Name = "FtpStorageConnectorConfiguration_Login", ResourceType = typeof(Resources), Prompt = "FtpStorageConnectorConfiguration_Login_Prompt")]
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
        /// Serialised under the name Pwd but holding the encrypted form; the plain Pwd property is excluded
        /// from the serializers.
        /// </summary>
        [DataMember(Name = "Pwd", EmitDefaultValue = false)]
        [XmlAttribute("Pwd")]
        public string EncryptedPwd
        {
            get => encryptedPwd;
            set => SetValue(encryptedPwd, value, b =>
            {
                encryptedPwd = b;
                OnPropertyChanged(nameof(EncryptedPwd), PropertyModifications.Changed);
                // Pwd is raised too because Pwd has no storage of its own and is computed from
                // this field.
                OnPropertyChanged(nameof(Pwd), PropertyModifications.Changed);
            }, nameof(EncryptedPwd), true);
        }
        private string encryptedPwd;

        [PasswordParameterType(Name = "FtpStorageConnectorConfiguration_Pwd", ResourceType = typeof(Resources), Prompt = "FtpStorageConnectorConfiguration_Pwd_Prompt")]
        [IgnoreEntityFramework]
        [XmlIgnore]
        [IgnoreDataMember]
        public string Pwd
        {
            // Null or empty passes through unchanged in both directions, so an unset password is
            // never handed to Decrypt or Encrypt. For example, setting Pwd to "" stores "" in
            // EncryptedPwd, and reading it back gives "".
            get => string.IsNullOrEmpty(EncryptedPwd) ? EncryptedPwd : EncryptString.Decrypt(EncryptedPwd);
            // Goes through the EncryptedPwd setter, so notifications for both EncryptedPwd and Pwd
            // fire.
            set => EncryptedPwd = string.IsNullOrEmpty(value) ? value : EncryptString.Encrypt(value);
        }

        public override string Title => Resources.FtpStorageConnectorConfiguration_Title;

        public override string Descr => Resources.FtpStorageConnectorConfiguration_Descr;

        #endregion

        #region Constructors

        /// <summary>
        /// The parameterless form is what the known-object delegate below creates. All three fields
        /// start null.
        /// </summary>
        public FtpStorageConnectorConfiguration()
        {
            host = null;
            login = null;
            encryptedPwd = null;
        }

        /// <summary>
        /// Takes the password in plain form and keeps it encrypted.
        /// </summary>
        public FtpStorageConnectorConfiguration(Guid inConnectorIdentifier, string inHost, string inLogin, string inPwd, params IStorageConfiguration[] inStorageConfigurations)
            : base(inConnectorIdentifier, inStorageConfigurations)
        {
            host = inHost;
            login = inLogin;
            // Uses the same null/empty pass-through as the Pwd setter. Fields are set directly
            // here, so no change notification is raised.
            encryptedPwd = string.IsNullOrEmpty(inPwd) ? inPwd : EncryptString.Encrypt(inPwd);
        }

        /// <summary>
        /// Configuration of the connector that reaches a repository connection: same connector identifier,
        /// host, login and encrypted password, no storage yet.
        /// </summary>
        public FtpStorageConnectorConfiguration(FtpRepositoryConnection inRepositoryConnection)
            : base(inRepositoryConnection.ConnectorIdentifier)
        {
            host = inRepositoryConnection.Host;
            login = inRepositoryConnection.Login;
            // The connection already holds the encrypted form, so it is copied as it is, without
            // being encrypted a second time.
            encryptedPwd = inRepositoryConnection.EncryptedPassword;
        }

        /// <summary>
        /// Reads the same sequence as ReadRaw after the base constructor has consumed its part.
        /// </summary>
        private FtpStorageConnectorConfiguration(IReader inReader)
            : base(inReader)
        {
            // The three strings are read in the order WriteRaw writes them, after the base.
            // Reordering either side misaligns every later read.
            host = inReader.ReadString(nameof(Host));
            login = inReader.ReadString(nameof(Login));
            encryptedPwd = inReader.ReadString(nameof(EncryptedPwd));
        }

        public FtpStorageConnectorConfiguration(FtpStorageConnectorConfiguration inFtpStorageConnectorConfiguration)
            : this(inFtpStorageConnectorConfiguration, null)
        {
        }

        /// <summary>
        /// Copies the encrypted password as stored; nothing is decrypted.
        /// </summary>
        public FtpStorageConnectorConfiguration(FtpStorageConnectorConfiguration inFtpStorageConnectorConfiguration, CopyingInfos inInfos)
            : base(inFtpStorageConnectorConfiguration, inInfos)
        {
            // Private fields are copied directly, so the new object raises no notifications.
            // inInfos reaches only the base constructor.
            host = inFtpStorageConnectorConfiguration.host;
            login = inFtpStorageConnectorConfiguration.login;
            encryptedPwd = inFtpStorageConnectorConfiguration.encryptedPwd;
        }

        #endregion

        #region Methods

        protected override string GetImageResourceName() => "GalriVo.Base.Images.file.explorer.sourcenetwork";

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<FtpStorageConnectorConfiguration>(this);
        }

        public override bool Equals(object obj) => Equals(obj as FtpStorageConnectorConfiguration);

        /// <summary>
        /// The hash comes from the base part alone, so editing host, login or password does not
        /// change it. Equal configurations still hash alike because Equals also requires base
        /// equality.
        /// </summary>
        public override int GetHashCode() => base.GetHashCode();

        public bool Equals(FtpStorageConnectorConfiguration other)
        {
            if (other == null) return false;

            // Comparison is ordinal and case-sensitive. Passwords are compared in encrypted form,
            // never decrypted.
            if (!string.Equals(host, other.host)) return false;
            if (!string.Equals(login, other.login)) return false;
            if (!string.Equals(encryptedPwd, other.encryptedPwd)) return false;

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            // An object of another type yields false and nothing is copied.
            if (!(inOther is FtpStorageConnectorConfiguration other)) return false;

            bool modified = false;
            // Only differing fields are written, and through the public setters, so each one that
            // changes raises its notifications.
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
            if (!string.Equals(encryptedPwd, other.encryptedPwd))
            {
                EncryptedPwd = other.encryptedPwd;
                modified = true;
            }
            // The non-short-circuit |= runs the base Equalise even when a field here already
            // changed. The result is true if any part changed.
            modified |= base.Equalise(other);

            return modified;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Looked up by name through the KnownType attribute. It hands DataContract every type
            // registered with the application's factory, so types named in the data can be
            // resolved.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier() => TypeIdentifier;

        /// <summary>
        /// The parameterless creator, whose fields start null.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() => () => new FtpStorageConnectorConfiguration();

        /// <summary>
        /// The creator for the raw format, where the reader constructor consumes the stream.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() => reader => new FtpStorageConnectorConfiguration(reader);

        public override Type[] GetKnownTypes() => new[] { typeof(FtpStorageConnectorConfiguration) };

        /// <summary>
        /// Clone is Copy with null copying infos.
        /// </summary>
        public override object Clone() => new FtpStorageConnectorConfiguration(this);

        public override object Copy(CopyingInfos inInfos) => new FtpStorageConnectorConfiguration(this, inInfos);

        /// <summary>
        /// Base first, then Host, Login, EncryptedPwd; must stay in step with ReadRaw and the reader
        /// constructor. Only the encrypted password is written.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            // The base is written first so the reader constructor, which lets the base consume
            // first, lines up. The result is the sum of the sizes the writer reports.
            long size = base.WriteRaw(inWriter);
            size += inWriter.WriteString(nameof(Host), ref host);
            size += inWriter.WriteString(nameof(Login), ref login);
            size += inWriter.WriteString(nameof(EncryptedPwd), ref encryptedPwd);
            return size;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Mirrors WriteRaw step for step.
            base.ReadRaw(inReader);
            host = inReader.ReadString(nameof(Host));
            login = inReader.ReadString(nameof(Login));
            encryptedPwd = inReader.ReadString(nameof(EncryptedPwd));
        }

        #endregion
    }
}
