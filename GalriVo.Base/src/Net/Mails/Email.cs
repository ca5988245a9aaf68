using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using GalriVo.Base.Data;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Parameters;
using GalriVo.Base.Parameters.Validation;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.Context;

namespace GalriVo.Base.Net.Mails
{
    /// <summary>
    /// Serialized through data contracts; the KnownType hook resolves the types allowed in
    /// polymorphic members such as the calendar event at runtime through GetKnownType.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class Email : Editable, IEmail, IDisposable, IEquatable<Email>
    {
        #region IdentifiableObject Implementation
        /// <summary>
        /// The type id.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("1091348B-AA8E-4631-8F76-D054D0EF32D7");
        #endregion

        #region Attributes
        /// <summary>
        /// The indix.
        /// </summary>
        private int indix;

        /// <summary>
        /// The email from.
        /// </summary>
        private string emailFrom;

        /// <summary>
        /// The emails to.
        /// </summary>
        private List<string> emailsTo;

        /// <summary>
        /// The subject.
        /// </summary>
        private string subject;

        /// <summary>
        /// The body.
        /// </summary>
        private string body;

        /// <summary>
        /// The body hTML.
        /// </summary>
        private bool bodyHtml;

        /// <summary>
        /// The body encoding.
        /// </summary>
        private Encoding bodyEncoding;

        /// <summary>
        /// The calendar event.
        /// </summary>
        private ICalendarEventData calendarEvent;

        /// <summary>
        /// The compress attached files.
        /// </summary>
        private bool compressAttachedFiles;

        /// <summary>
        /// The compress filename.
        /// </summary>
        private string compressFilename;

        /// <summary>
        /// The compression level.
        /// </summary>
        private int compressionLevel;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the indix.
        /// </summary>
        /// <value>The indix.</value>
        [IntegerParameterType(Name = "Email_Indix", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public int Indix
        {
            get
            {
                return this.indix;
            }

            set
            {
                // SetValue receives the old value, the new value, an apply delegate and the
                // property name, so that edit tracking and undo can record the change before the
                // field is assigned.
                this.SetValue(
                    this.indix,
                    value,
                    delegate(int v) { this.indix = v; OnPropertyChanged("Indix", PropertyModifications.Data); },
                    "Indix",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the email from.
        /// </summary>
        /// <value>The email from.</value>
        [EmailParameterType(Name = "Email_EmailFrom", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public string EmailFrom
        {
            get
            {
                return this.emailFrom;
            }

            set
            {
                this.SetValue(
                    this.emailFrom,
                    value,
                    delegate(string v)
                    {
                        this.emailFrom = v;
                        OnPropertyChanged("EmailFrom", PropertyModifications.Data);
                    },
                    "EmailFrom",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the emails to.
        /// </summary>
        /// <value>The emails to.</value>
        [StringListParameterType(Name = "Email_EmailsTo", ResourceType = typeof(Properties.Resources))]
        [XmlIgnore]
        [IgnoreDataMember]
        public List<string> EmailsTo
        {
            get
            {
                return this.emailsTo;
            }

            set
            {
                this.SetValue(
                    this.emailsTo,
                    value,
                    delegate(List<string> v)
                    {
                        this.emailsTo = v;
                        OnPropertyChanged("EmailsTo", PropertyModifications.Data);
                    },
                    "EmailsTo",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the Emails to string.
        /// </summary>
        /// <value>The Emails to string.</value>
        [XmlAttribute("EmailsTo")]
        [DefaultValue(null)]
        [DataMember(Name = "EmailsTo", EmitDefaultValue = false)]
        public string EmailsToString
        {
            get
            {
                // The recipient list is written to XML and data contracts only as one concatenated
                // string, which is why EmailsTo itself is excluded from both serializers.
                return this.emailsTo.Concatenate();
            }

            set
            {
                // Assigns the field directly, bypassing SetValue, so reading a stored value never
                // records an undoable edit or raises a change notification.
                this.emailsTo = value.Separate();
            }
        }

        /// <summary>
        /// Gets or sets the subject.
        /// </summary>
        /// <value>The subject.</value>
        [StringParameterType(Name = "Email_Subject", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public string Subject
        {
            get
            {
                return this.subject;
            }

            set
            {
                this.SetValue(
                    this.subject,
                    value,
                    delegate(string v)
                    {
                        this.subject = v;
                        OnPropertyChanged("Subject", PropertyModifications.Data);
                    },
                    "Subject",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>The body.</value>
        [StringParameterType(Name = "Email_Body", ResourceType = typeof(Properties.Resources), MultiLines = true)]
        [DataMember]
        public string Body
        {
            get
            {
                return this.body;
            }

            set
            {
                this.SetValue(
                    this.body,
                    value,
                    delegate(string v)
                    {
                        this.body = v;
                        OnPropertyChanged("Body", PropertyModifications.Data);
                    },
                    "Body",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the body HTML.
        /// </summary>
        /// <value><c>true</c> if body HTML; otherwise, <c>false</c>.</value>
        [BooleanParameterType(Name = "Email_BodyHtml", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool BodyHtml
        {
            get
            {
                return this.bodyHtml;
            }

            set
            {
                this.SetValue(
                    this.bodyHtml,
                    value,
                    delegate(bool v)
                    {
                        this.bodyHtml = v;
                        OnPropertyChanged("BodyHtml", PropertyModifications.Data);
                    },
                    "BodyHtml",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the body encoding.
        /// </summary>
        /// <value>The body encoding.</value>
        [XmlIgnore]
        [IgnoreDataMember]
        public Encoding BodyEncoding
        {
            get
            {
                return this.bodyEncoding;
            }

            set
            {
                this.SetValue(
                    this.bodyEncoding,
                    value,
                    delegate(Encoding v)
                    {
                        this.bodyEncoding = v;
                        OnPropertyChanged("BodyEncoding", PropertyModifications.Data);
                    },
                    "BodyEncoding",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the body encoding to string.
        /// </summary>
        /// <value>The body encoding to string.</value>
        [XmlAttribute("BodyEncoding")]
        [DataMember(Name = "BodyEncoding")]
        public string BodyEncodingToString
        {
            get
            {
                // Only the encoding's web name is stored, for example "utf-8" for Encoding.UTF8. A
                // null encoding would make this getter throw.
                return this.bodyEncoding.WebName;
            }

            set
            {
                // A missing or empty stored name keeps the current encoding, which is UTF-8 after
                // the default constructor, rather than failing.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Encoding.GetEncoding throws for a name the platform does not know, so an unknown
                // stored name stops the read at this point.
                this.bodyEncoding = Encoding.GetEncoding(value);
            }
        }

        /// <summary>
        /// Gets or sets the calendar event.
        /// </summary>
        /// <value>The calendar event.</value>
        [XmlIgnore]
        [IgnoreDataMember]
        public ICalendarEventData CalendarEvent
        {
            get
            {
                return this.calendarEvent;
            }

            set
            {
                this.SetValue(
                    this.calendarEvent,
                    value,
                    delegate(ICalendarEventData v)
                    {
                        this.calendarEvent = v;
                        OnPropertyChanged("CalendarEvent", PropertyModifications.Data);
                    },
                    "CalendarEvent",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the attachments.
        /// </summary>
        /// <value>The attachments.</value>
        [XmlIgnore]
        [IgnoreDataMember]
        public IEnumerable<IEmailAttachment> Attachments { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [compress attached files].
        /// </summary>
        /// <value><c>true</c> if [compress attached files]; otherwise, <c>false</c>.</value>
        [BooleanParameterType(Name = "Email_CompressAttachedFiles", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public bool CompressAttachedFiles
        {
            get
            {
                return this.compressAttachedFiles;
            }

            set
            {
                this.SetValue(
                    this.compressAttachedFiles,
                    value,
                    delegate(bool v)
                    {
                        this.compressAttachedFiles = v;
                        OnPropertyChanged("CompressAttachedFiles", PropertyModifications.Data);
                    },
                    "CompressAttachedFiles",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the compress filename.
        /// </summary>
        /// <value>The compress filename.</value>
        [StringParameterType(Name = "Email_CompressFilename", ResourceType = typeof(Properties.Resources))]
        [DataMember]
        public string CompressFilename
        {
            get
            {
                return this.compressFilename;
            }

            set
            {
                this.SetValue(
                    this.compressFilename,
                    value,
                    delegate(string v)
                    {
                        this.compressFilename = v;
                        OnPropertyChanged("CompressFilename", PropertyModifications.Data);
                    },
                    "CompressFilename",
                    true);
            }
        }

        /// <summary>
        /// Gets or sets the compression level.
        /// </summary>
        /// <value>The compression level.</value>
        [DataMember]
        [IntegerParameterType(
            Name = "Email_CompressionLevel",
            Min = Minimum.EqualsOrSuperiorThan,
            MinValue = 0,
            Max = Maximum.EqualsOrInferiorThan,
            MaxValue = 9,
            Increment = 1,
            ResourceType = typeof(Properties.Resources))]
        public int CompressionLevel
        {
            get
            {
                return this.compressionLevel;
            }

            set
            {
                this.SetValue(
                    this.compressionLevel,
                    value,
                    delegate(int v)
                    {
                        this.compressionLevel = v;
                        OnPropertyChanged("CompressionLevel", PropertyModifications.Data);
                    },
                    "CompressionLevel",
                    true);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        public Email()
        {
            // Index -1 marks an email that has not yet been given a position.
            this.indix = -1;
            this.emailFrom = "noanswer@mailer.example";
            // Starts with an empty recipient list rather than null, because EmailsToString, Equals
            // and Equalise use the list without a null check.
            this.emailsTo = new List<string>(2);
            this.subject = string.Empty;
            this.body = string.Empty;
            this.bodyHtml = true;
            // Defaults to UTF-8 with an HTML body, so BodyEncodingToString and the comparisons
            // always have an encoding to read.
            this.bodyEncoding = Encoding.UTF8;
            this.calendarEvent = null;
            this.compressAttachedFiles = false;
            this.compressFilename = "AttachedFiles.zip";
            // The default compression level of 3 falls inside the 0 to 9 range declared on
            // CompressionLevel.
            this.compressionLevel = 3;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="inReader">In Reader.</param>
        protected Email(IReader inReader)
            : base(inReader)
        {
            this.indix = inReader.ReadInt("Indix");
            this.emailFrom = inReader.ReadString("EmailFrom");
            // Goes through the string property so that the concatenated recipients are split back
            // into a list.
            this.EmailsToString = inReader.ReadString("EmailsTo");
            this.subject = inReader.ReadString("Subject");
            this.body = inReader.ReadString("Body");
            this.bodyHtml = inReader.ReadBool("BodyHtml");
            // Goes through the string property so that a missing encoding name keeps the field
            // unset instead of calling GetEncoding with an empty value.
            this.BodyEncodingToString = inReader.ReadString("BodyEncoding");
            this.calendarEvent = inReader.ReadReadable<ICalendarEventData>("CalendarEvent");
            this.compressAttachedFiles = inReader.ReadBool("CompressAttachedFiles");
            this.compressFilename = inReader.ReadString("CompressFilename");
            this.compressionLevel = inReader.ReadInt("CompressionLevel");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="inEmail">In email.</param>
        public Email(Email inEmail)
            : this(inEmail, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Email"/> class.
        /// </summary>
        /// <param name="inEmail">In email.</param>
        /// <param name="inInfos">In infos.</param>
        public Email(Email inEmail, CopyingInfos inInfos)
        {
            this.indix = inEmail.indix;
            this.emailFrom = inEmail.emailFrom;
            // The recipient list is copied, so later changes to one email's recipients do not show
            // in the other.
            this.emailsTo = new List<string>(inEmail.emailsTo);
            this.subject = inEmail.subject;
            this.body = inEmail.body;
            this.bodyHtml = inEmail.bodyHtml;
            // The Encoding instance is shared rather than copied.
            this.bodyEncoding = inEmail.bodyEncoding;
            // The calendar event is cloned with this email passed as the new owner, so the copy
            // never shares the event object with its source.
            this.calendarEvent = inEmail.calendarEvent != null ? (ICalendarEventData)(object)inEmail.calendarEvent.Clone(this) : null;
            this.compressAttachedFiles = inEmail.compressAttachedFiles;
            this.compressFilename = inEmail.compressFilename;
            this.compressionLevel = inEmail.compressionLevel;
        }
        #endregion

        #region IEquatable<Email> Implementation
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="T:System.Object"/> is equal to the current
        /// <see cref="T:System.Object"/>; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            Email other = obj as Email;
            if (other == null)
            {
                return false;
            }

            return this.Equals(other);
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <see cref="M:System.Object.GetHashCode"/> is suitable for use in
        /// hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes by reference identity while Equals compares field values. Two equal emails
            // can therefore give different hash codes, and a hash-based collection would treat
            // them as different keys.
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        /// <summary>
        /// Gets the know type method.
        /// </summary>
        /// <returns>An IEnumerable of Type objects.</returns>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Returns every type registered with the application's known-object factory, so the
            // current context must be set up before serialization begins.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region IEquatable Implementation
        /// <summary>
        /// Equals the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// <c>true</c> if the specified other is equal; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(Email other)
        {
            // Throws when other is null, because this overload dereferences other without checking
            // it.
            if (this.indix != other.indix)
            {
                return false;
            }

            if (!string.Equals(this.emailFrom, other.emailFrom, StringComparison.Ordinal))
            {
                return false;
            }

            // Recipients are compared without regard to case, while the sender and the compress
            // filename are compared exactly.
            if (!this.emailsTo.ListEquals(other.emailsTo, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Subject and body use current-culture comparison, so the result can differ between
            // machines with different cultures.
            if (!string.Equals(this.subject, other.subject, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.body, other.body, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (this.bodyHtml != other.bodyHtml)
            {
                return false;
            }

            // Encodings are compared by web name only, so two Encoding instances with the same
            // name count as equal.
            if (!string.Equals(this.bodyEncoding.WebName, other.bodyEncoding.WebName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            if (!object.Equals(this.calendarEvent, other.calendarEvent))
            {
                return false;
            }

            if (this.compressAttachedFiles != other.compressAttachedFiles)
            {
                return false;
            }

            if (!string.Equals(this.compressFilename, other.compressFilename, StringComparison.Ordinal))
            {
                return false;
            }

            if (this.compressionLevel != other.compressionLevel)
            {
                return false;
            }

            // All fields of this class must match before the base class's state is compared.
            return base.Equals(other);
        }

        /// <summary>
        /// Equalises the specified in other.
        /// </summary>
        /// <param name="inOther">In other.</param>
        /// <returns><c>true</c> if object is modified, <c>false</c> otherwise.</returns>
        public override bool Equalise(object inOther)
        {
            // Makes this email match another one through the public setters, so every change goes
            // through SetValue and is recorded for undo.
            Email other = inOther as Email;
            if (other == null)
            {
                return false;
            }

            bool isModified = false;

            if (this.indix != other.indix)
            {
                this.Indix = other.indix;
                isModified = true;
            }

            if (!string.Equals(this.emailFrom, other.emailFrom, StringComparison.Ordinal))
            {
                this.EmailFrom = other.emailFrom;
                isModified = true;
            }

            if (!this.emailsTo.ListEquals(other.emailsTo, StringComparison.OrdinalIgnoreCase))
            {
                // Assigns the other email's recipient list instance itself, so the two emails
                // share that list from then on.
                this.EmailsTo = other.emailsTo;
                isModified = true;
            }

            if (!string.Equals(this.subject, other.subject, StringComparison.CurrentCulture))
            {
                this.Subject = other.subject;
                isModified = true;
            }

            if (!string.Equals(this.body, other.body, StringComparison.CurrentCulture))
            {
                this.Body = other.body;
                isModified = true;
            }

            if (this.bodyHtml != other.bodyHtml)
            {
                this.BodyHtml = other.bodyHtml;
                isModified = true;
            }

            if (!string.Equals(this.bodyEncoding.WebName, other.bodyEncoding.WebName, StringComparison.OrdinalIgnoreCase))
            {
                this.BodyEncoding = other.bodyEncoding;
                isModified = true;
            }

            if (!object.Equals(this.calendarEvent, other.calendarEvent))
            {
                // Assigns the other email's calendar event by reference, unlike the copy
                // constructor, which clones it.
                this.CalendarEvent = other.calendarEvent;
                isModified = true;
            }

            if (this.compressAttachedFiles != other.compressAttachedFiles)
            {
                this.CompressAttachedFiles = other.compressAttachedFiles;
                isModified = true;
            }

            if (!string.Equals(this.compressFilename, other.compressFilename, StringComparison.Ordinal))
            {
                this.CompressFilename = other.compressFilename;
                isModified = true;
            }

            if (this.compressionLevel != other.compressionLevel)
            {
                this.CompressionLevel = other.compressionLevel;
                isModified = true;
            }

            // Base state is equalised last. The result is true when either this class or the base
            // class changed anything.
            isModified |= base.Equalise(other);
            return isModified;
        }
        #endregion

        #region IIdentifiableType Implementation
        /// <summary>
        /// Gets the type identifier.
        /// </summary>
        /// <returns>Type's identifier.</returns>
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }
        #endregion

        #region IKnownObject Implementation
        /// <summary>
        /// Gets the instanciate known object delegate.
        /// </summary>
        /// <returns>A InstanciateKnownObjectDelegate.</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory builds an email with its default values, without reading any stored
            // data.
            return delegate { return new Email(); };
        }

        /// <summary>
        /// Gets the instanciate with reader known object delegate.
        /// </summary>
        /// <returns>A InstanciateWithReaderKnownObjectDelegate.</returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate(IReader reader) { return new Email(reader); };
        }

        /// <summary>
        /// Gets the known types.
        /// </summary>
        /// <returns>A Type[].</returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(Email) };
        }
        #endregion

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Object cloned.</returns>
        public override object Clone()
        {
            return new Email(this);
        }

        /// <summary>
        /// Copies the specified in infos.
        /// </summary>
        /// <param name="inInfos">In infos.</param>
        /// <returns>Object copied.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new Email(this, inInfos);
        }

        #region IDisposable member
        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            // Close and Dispose do the same work: they dispose each non-null attachment, which
            // closes its content stream.
            this.Dispose();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.Attachments != null)
                {
                    // Attachments is not part of serialization, copying or comparison, so after
                    // Dispose it still holds the attachments that were disposed.
                    foreach (IEmailAttachment attach in this.Attachments)
                    {
                        if (attach != null)
                        {
                            attach.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Writes the raw.
        /// </summary>
        /// <param name="inWriter">In writer.</param>
        /// <returns>Number of bytes written.</returns>
        protected override long WriteRaw(IWriter inWriter)
        {
            long writtenBytes = base.WriteRaw(inWriter);

            // The recipients and the encoding are turned into local strings because the writer
            // takes its string values by reference.
            string emailsToString = this.EmailsToString;
            string bodyEncodingToString = this.BodyEncodingToString;

            // The field names and their order must match ReadRaw and the reader constructor, which
            // read the same keys in the same order.
            writtenBytes += inWriter.WriteInt("Indix", this.indix);
            writtenBytes += inWriter.WriteString("EmailFrom", ref this.emailFrom);
            writtenBytes += inWriter.WriteString("EmailsTo", ref emailsToString);
            writtenBytes += inWriter.WriteString("Subject", ref this.subject);
            writtenBytes += inWriter.WriteString("Body", ref this.body);
            writtenBytes += inWriter.WriteBool("BodyHtml", this.bodyHtml);
            writtenBytes += inWriter.WriteString("BodyEncoding", ref bodyEncodingToString);
            writtenBytes += inWriter.WriteWritable("CalendarEvent", this.calendarEvent);
            writtenBytes += inWriter.WriteBool("CompressAttachedFiles", this.compressAttachedFiles);
            writtenBytes += inWriter.WriteString("CompressFilename", ref this.compressFilename);
            writtenBytes += inWriter.WriteInt("CompressionLevel", this.compressionLevel);

            return writtenBytes;
        }

        /// <summary>
        /// Reads the raw.
        /// </summary>
        /// <param name="inReader">In reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // Base state is read first, mirroring WriteRaw, which writes the base state before
            // this class's fields.
            base.ReadRaw(inReader);

            this.indix = inReader.ReadInt("Indix");
            this.emailFrom = inReader.ReadString("EmailFrom");
            this.EmailsToString = inReader.ReadString("EmailsTo");
            this.subject = inReader.ReadString("Subject");
            this.body = inReader.ReadString("Body");
            this.bodyHtml = inReader.ReadBool("BodyHtml");
            this.BodyEncodingToString = inReader.ReadString("BodyEncoding");
            this.calendarEvent = inReader.ReadReadable<ICalendarEventData>("CalendarEvent");
            this.compressAttachedFiles = inReader.ReadBool("CompressAttachedFiles");
            this.compressFilename = inReader.ReadString("CompressFilename");
            this.compressionLevel = inReader.ReadInt("CompressionLevel");
        }
    }
}
