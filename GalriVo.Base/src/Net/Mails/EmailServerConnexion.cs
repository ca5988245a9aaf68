/*
 * Holds mail server settings as an editable object that can be saved three ways: through its data
 * contract attributes, through the IWriter and IReader pair, and by copying. Each public setter
 * passes its change to SetValue with a delegate that stores the field and raises a Data change
 * notification. Equalise reuses those setters so that syncing from another instance raises the
 * same notifications. Equals compares all seven fields and then the base state. Copying and
 * reading assign the fields directly, without going through the setters. WriteRaw and ReadValues
 * must handle the fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Net.Mails
{
    /// <summary>
    /// Mail server settings: SMTP host and port for sending, POP3 host and port for receiving, and
    /// the credentials used when UseNetworkCredential is true. A new instance has every setting
    /// unset.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class EmailServerConnexion : Editable, IEmailServerConnexion, IEquatable<EmailServerConnexion>
    {
        #region Private Members
        /// <summary>
        /// A null string or port means the setting is unset. WriteRaw passes the string fields to
        /// the writer by ref.
        /// </summary>
        private string pop3;
        private int? pop3Port;
        private string smtp;
        private int? smtpPort;
        private bool useNetworkCredential;
        private string login;
        private string password;

        #endregion

        #region Public Properties

        /// <summary>
        /// EmitDefaultValue = false leaves a null value out of the data contract output, so an
        /// unset Pop3 is absent rather than written as null.
        /// </summary>
        [StringParameterType(Name = "EmailServerConnexion_Pop3", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public string Pop3
        {
            get { return pop3; }
            set
            {
                // The delegate given to SetValue is the code that stores the new value and raises
                // the change with PropertyModifications.Data. Every other setter follows the same
                // shape with its own field and name.
                this.SetValue(this.pop3, value, delegate (string b)
                {
                    this.pop3 = b;
                    base.OnPropertyChanged("Pop3", PropertyModifications.Data);
                }, "Pop3", true);
            }
        }

        /// <summary>
        /// A null port is unset and is left out of the data contract output, like the strings. No
        /// range is enforced here, so any int is kept.
        /// </summary>
        [IntegerNullableParameterType(Name = "EmailServerConnexion_Pop3Port", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public int? Pop3Port
        {
            get { return pop3Port; }
            set
            {
                this.SetValue(this.pop3Port, value, delegate (int? b)
                {
                    this.pop3Port = b;
                    base.OnPropertyChanged("Pop3Port", PropertyModifications.Data);
                }, "Pop3Port", true);
            }
        }

        [StringParameterType(Name = "EmailServerConnexion_Smtp", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public string Smtp
        {
            get { return smtp; }
            set
            {
                this.SetValue(this.smtp, value, delegate (string b)
                {
                    this.smtp = b;
                    base.OnPropertyChanged("Smtp", PropertyModifications.Data);
                }, "Smtp", true);
            }
        }

        [IntegerNullableParameterType(Name = "EmailServerConnexion_SmtpPort", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public int? SmtpPort
        {
            get { return smtpPort; }
            set
            {
                this.SetValue(this.smtpPort, value, delegate (int? b)
                {
                    this.smtpPort = b;
                    base.OnPropertyChanged("SmtpPort", PropertyModifications.Data);
                }, "SmtpPort", true);
            }
        }

        /// <summary>
        /// This is a plain DataMember, so false is still written by the data contract serializer,
        /// unlike the members that omit default values.
        /// </summary>
        [BooleanParameterType(Name = "EmailServerConnexion_UseNetworkCredential", ResourceType = typeof(Resources))]
        [DataMember]
        public bool UseNetworkCredential
        {
            get { return useNetworkCredential; }
            set
            {
                this.SetValue(this.useNetworkCredential, value, delegate (bool b)
                {
                    this.useNetworkCredential = b;
                    base.OnPropertyChanged("UseNetworkCredential", PropertyModifications.Data);
                }, "UseNetworkCredential", true);
            }
        }

        [StringParameterType(Name = "EmailServerConnexion_Login", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public string Login
        {
            get { return login; }
            set
            {
                this.SetValue(this.login, value, delegate (string b)
                {
                    this.login = b;
                    base.OnPropertyChanged("Login", PropertyModifications.Data);
                }, "Login", true);
            }
        }

        [PasswordParameterType(Name = "EmailServerConnexion_Password", ResourceType = typeof(Resources))]
        [DataMember(EmitDefaultValue = false)]
        public string Password
        {
            get { return password; }
            set
            {
                this.SetValue(this.password, value, delegate (string b)
                {
                    this.password = b;
                    base.OnPropertyChanged("Password", PropertyModifications.Data);
                }, "Password", true);
            }
        }

        #endregion
        #region Constructors

        public EmailServerConnexion()
        {
            this.pop3 = null;
            this.pop3Port = null;
            this.smtp = null;
            this.smtpPort = null;
            this.useNetworkCredential = false;
            this.login = null;
            this.password = null;
        }

        /// <summary>
        /// This is what the reader delegate from GetInstanciateWithReaderKnownObjectDelegate calls.
        /// The base constructor gets the reader first, then ReadValues reads this class's fields in
        /// WriteRaw's order.
        /// </summary>
        protected EmailServerConnexion(IReader inReader)
            : base(inReader)
        {
            this.ReadValues(inReader);
        }

        /// <summary>
        /// Copies with null copying infos, which is the path Clone takes.
        /// </summary>
        public EmailServerConnexion(EmailServerConnexion inEmailServerConnexion)
            : this(inEmailServerConnexion, null)
        {
        }

        /// <summary>
        /// Fields are copied directly rather than through the setters, so the new object raises no
        /// notification for them. Strings are immutable, so a later set on either object replaces
        /// its own reference and leaves the other unchanged. A null source cannot be copied,
        /// because reading its fields throws.
        /// </summary>
        public EmailServerConnexion(EmailServerConnexion inEmailServerConnexion, CopyingInfos inInfos)
            : base(inEmailServerConnexion, inInfos)
        {
            this.pop3 = inEmailServerConnexion.pop3;
            this.pop3Port = inEmailServerConnexion.pop3Port;
            this.smtp = inEmailServerConnexion.smtp;
            this.smtpPort = inEmailServerConnexion.smtpPort;
            this.useNetworkCredential = inEmailServerConnexion.useNetworkCredential;
            this.login = inEmailServerConnexion.login;
            this.password = inEmailServerConnexion.password;
        }

        #endregion
        #region Overrides of Object

        /// <summary>
        /// Takes the first non-null of smtp and pop3, else the literal type name. For example, smtp
        /// null and pop3 "p" gives "p". An empty smtp "" is not null, so it yields an empty string.
        /// </summary>
        public override string ToString()
        {
            return this.smtp ?? this.pop3 ?? "EmailServerConnexion";
        }

        /// <summary>
        /// A null argument, or an object of another type, becomes null through the as cast and so
        /// compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as EmailServerConnexion);
        }

        /// <summary>
        /// Hash is per instance and does not follow Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion
        #region Implementation of IEquatable<EmailServerConnexion>

        /// <summary>
        /// Strings are compared ordinally and with case, so "Mail" and "mail" differ while two null
        /// strings match. Nullable ports match when both are null or both hold the same number.
        /// </summary>
        public bool Equals(EmailServerConnexion other)
        {
            if (other == null)
                return false;
            if (!string.Equals(this.pop3, other.pop3, StringComparison.Ordinal))
                return false;
            if (this.pop3Port != other.pop3Port)
                return false;
            if (!string.Equals(this.smtp, other.smtp, StringComparison.Ordinal))
                return false;
            if (this.smtpPort != other.smtpPort)
                return false;
            if (this.useNetworkCredential != other.useNetworkCredential)
                return false;
            if (!string.Equals(this.login, other.login, StringComparison.Ordinal))
                return false;
            if (!string.Equals(this.password, other.password, StringComparison.Ordinal))
                return false;

            // Reached only when every field matches; the base class then decides on its own state.
            return base.Equals(other);
        }

        #endregion
        #region IEqualisable. Overrides of Editable

        /// <summary>
        /// Goes through the public setters so the change notifications fire. Returns true if
        /// anything changed.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            // A null argument, or one that is not an EmailServerConnexion, returns false and
            // changes nothing.
            var other = inOther as EmailServerConnexion;
            if (other == null)
                return false;

            var hasChanged = false;
            if (!string.Equals(this.pop3, other.pop3, StringComparison.Ordinal))
            {
                // Assigning through the property rather than the field makes each copied value
                // raise its own change notification.
                this.Pop3 = other.pop3;
                hasChanged = true;
            }
            if (this.pop3Port != other.pop3Port)
            {
                this.Pop3Port = other.pop3Port;
                hasChanged = true;
            }
            if (!string.Equals(this.smtp, other.smtp, StringComparison.Ordinal))
            {
                this.Smtp = other.smtp;
                hasChanged = true;
            }
            if (this.smtpPort != other.smtpPort)
            {
                this.SmtpPort = other.smtpPort;
                hasChanged = true;
            }
            if (this.useNetworkCredential != other.useNetworkCredential)
            {
                this.UseNetworkCredential = other.useNetworkCredential;
                hasChanged = true;
            }
            if (!string.Equals(this.login, other.login, StringComparison.Ordinal))
            {
                this.Login = other.login;
                hasChanged = true;
            }
            if (!string.Equals(this.password, other.password, StringComparison.Ordinal))
            {
                this.Password = other.password;
                hasChanged = true;
            }

            // True when at least one field differed. For example, if only the two ports differ,
            // two setters run and the result is true.
            return hasChanged;
        }

        #endregion
        #region Implementation of IKnownObject

        /// <summary>
        /// The data contract serializer reaches this private static method by name from the
        /// KnownType attribute on the class, not by a direct call.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Gives the data contract serializer every type the application's known-object factory
            // holds, so those types can be resolved when they appear in the serialized data.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Shared by every instance and returned by GetTypeIdentifier, so this type is told apart
        /// by a fixed value rather than by its name.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("6F3A2C81-0D4E-4B7A-9E15-2B8C7D4A9F30");
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Factory for an empty instance with every setting unset.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new EmailServerConnexion();
        }
        /// <summary>
        /// Factory that builds an instance straight from a reader through the protected
        /// constructor.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new EmailServerConnexion(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(EmailServerConnexion) };
        }

        #endregion
        #region Implementation of ICopyable.

        /// <summary>
        /// Goes through the one-argument copy constructor, so it matches Copy with null infos.
        /// </summary>
        public override object Clone()
        {
            return new EmailServerConnexion(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new EmailServerConnexion(this, inInfos);
        }

        #endregion
        #region IO Methodes

        /// <summary>
        /// Writes the base state first and then the seven fields, each under its own name. It
        /// returns the total of the byte counts the writer reports.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long bytesWritten = base.WriteRaw(inWriter);

            // The field order here must match ReadValues.
            bytesWritten += inWriter.WriteString("Pop3", ref this.pop3);
            // Ports are written as nullable ints, so an unset port reads back as null rather than
            // zero.
            bytesWritten += inWriter.WriteNullableInt("Pop3Port", this.pop3Port);
            bytesWritten += inWriter.WriteString("Smtp", ref this.smtp);
            bytesWritten += inWriter.WriteNullableInt("SmtpPort", this.smtpPort);
            bytesWritten += inWriter.WriteBool("UseNetworkCredential", this.useNetworkCredential);
            bytesWritten += inWriter.WriteString("Login", ref this.login);
            bytesWritten += inWriter.WriteString("Password", ref this.password);

            return bytesWritten;
        }
        /// <summary>
        /// Reads the base state first, matching the base-first order in WriteRaw, then this class's
        /// fields.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.ReadValues(inReader);
        }

        /// <summary>
        /// Shared by the reader constructor and ReadRaw, so both restore the fields the same way.
        /// It assigns the fields directly, so reading raises no change notifications.
        /// </summary>
        private void ReadValues(IReader inReader)
        {
            this.pop3 = inReader.ReadString("Pop3");
            this.pop3Port = inReader.ReadNullableInt("Pop3Port");
            this.smtp = inReader.ReadString("Smtp");
            this.smtpPort = inReader.ReadNullableInt("SmtpPort");
            this.useNetworkCredential = inReader.ReadBool("UseNetworkCredential");
            this.login = inReader.ReadString("Login");
            this.password = inReader.ReadString("Password");
        }

        #endregion
    }
}
