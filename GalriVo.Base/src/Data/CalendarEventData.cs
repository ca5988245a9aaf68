/*
 * Holds one calendar appointment as an editable object, with text fields, start and end dates, a
 * time zone and an attendee list. Each property setter hands its change to the base SetValue or
 * SetDateTime, with a callback that stores the field and raises a property change. The copy
 * constructors and Clone duplicate an instance. Equals compares the text fields and dates, and
 * Equalise copies differing values from another instance through the setters. CreateIcsFile turns
 * the current values into an iCalendar request in a memory stream, and EscapeIcsText quotes the
 * free-text values on the way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// Classe augmentant DataEditable avec les spécificités d'un rendez-vous Calendrier
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class CalendarEventData : ObjectInEditable, ICalendarEventData, IEquatable<CalendarEventData>
    {
        #region Fields

        /// <summary>
        /// Returned by GetTypeIdentifier as the identity of this type; ContactUsData holds a
        /// different value.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("76A3B230-B9FF-42D5-9D07-7BD31F8B9FDC");

        private string summary;

        private string location;

        private string description;

        private string descriptionHtml;

        private string organizer;

        private string organizerEmail;

        private DateTime dateStart;

        private DateTime dateEnd;

        /// <summary>
        /// CreateIcsFile reads this for both the TZID name and the UTC offset, so it must be set
        /// before that method is called.
        /// </summary>
        private TimeZoneInfo timeZone;

        /// <summary>
        /// Each tuple holds a display name in Item1 and an email address in Item2, which
        /// CreateIcsFile writes as the CN and mailto parts of an ATTENDEE line.
        /// </summary>
        private List<Tuple<string, string>> attendees;

        #endregion

        #region Properties

        /// <summary>
        /// Titre du rendez-vous
        /// </summary>
        [Attributes.StringParameterType(Name = "CalendarEventData_Summary", ResourceType = typeof(Properties.Resources), Prompt = "CalendarEventData_Summary_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Summary
        {
            get
            {
                return this.summary;
            }

            set
            {
                // Outside the constructors, the field is written only by this callback. The
                // callback stores the value and raises PropertyChanged, while SetValue also
                // receives the old value and the property name.
                this.SetValue(this.summary, value, v => { this.summary = v; this.OnPropertyChanged("Summary"); }, "Summary");
            }
        }

        /// <summary>
        /// Lieu du rendez-vous
        /// </summary>
        [Attributes.StringParameterType(Name = "CalendarEventData_Location", ResourceType = typeof(Properties.Resources), Prompt = "CalendarEventData_Location_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Location
        {
            get
            {
                return this.location;
            }

            set
            {
                this.SetValue(this.location, value, v => { this.location = v; this.OnPropertyChanged("Location"); }, "Location");
            }
        }

        /// <summary>
        /// Description du rendez-vous
        /// </summary>
        [Attributes.StringParameterType(Name = "CalendarEventData_Description", ResourceType = typeof(Properties.Resources), Prompt = "CalendarEventData_Description_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.SetValue(this.description, value, v => { this.description = v; this.OnPropertyChanged("Description"); }, "Description");
            }
        }

        /// <summary>
        /// Description du rendez-vous au format Html
        /// </summary>
        [Attributes.StringParameterType(Name = "CalendarEventData_Description", ResourceType = typeof(Properties.Resources), Prompt = "CalendarEventData_Description_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string DescriptionHtml
        {
            get
            {
                return this.descriptionHtml;
            }

            set
            {
                this.SetValue(this.descriptionHtml, value, v => { this.descriptionHtml = v; this.OnPropertyChanged("DescriptionHtml"); }, "DescriptionHtml");
            }
        }

        /// <summary>
        /// Organisateur
        /// </summary>
        [Attributes.StringParameterType(Name = "CalendarEventData_Organizer", ResourceType = typeof(Properties.Resources), Prompt = "CalendarEventData_Organizer_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Organizer
        {
            get
            {
                return this.organizer;
            }

            set
            {
                this.SetValue(this.organizer, value, v => { this.organizer = v; this.OnPropertyChanged("Organizer"); }, "Organizer");
            }
        }

        /// <summary>
        /// Email de l'organisateur
        /// </summary>
        [Attributes.StringParameterType(Name = "CalendarEventData_OrganizerEmail", ResourceType = typeof(Properties.Resources), Prompt = "CalendarEventData_OrganizerEmail_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string OrganizerEmail
        {
            get
            {
                return this.organizerEmail;
            }

            set
            {
                this.SetValue(this.organizerEmail, value, v => { this.organizerEmail = v; this.OnPropertyChanged("OrganizerEmail"); }, "OrganizerEmail");
            }
        }

        /// <summary>
        /// Date et heure de début du rendez-vous
        /// </summary>
        [Attributes.DateTimeParameterType(Name = "CalendarEventData_DateStart", ResourceType = typeof(Properties.Resources), Prompt = "CalendarEventData_DateStart_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public DateTime DateStart
        {
            get
            {
                return this.dateStart;
            }

            set
            {
                // Dates go through SetDateTime instead of SetValue; it gets the same four
                // arguments: old value, new value, storing callback and property name.
                this.SetDateTime(this.dateStart, value, v => { this.dateStart = v; this.OnPropertyChanged("DateStart"); }, "DateStart");
            }
        }

        /// <summary>
        /// Date et heure de fin du rendez-vous
        /// </summary>
        [Attributes.DateTimeParameterType(Name = "CalendarEventData_DateEnd", ResourceType = typeof(Properties.Resources), Prompt = "CalendarEventData_DateEnd_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public DateTime DateEnd
        {
            get
            {
                return this.dateEnd;
            }

            set
            {
                this.SetDateTime(this.dateEnd, value, v => { this.dateEnd = v; this.OnPropertyChanged("DateEnd"); }, "DateEnd");
            }
        }

        /// <summary>
        /// Fuseau horaire du rendez-vous
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public TimeZoneInfo TimeZone
        {
            get
            {
                return this.timeZone;
            }

            set
            {
                this.SetValue(this.timeZone, value, v => { this.timeZone = v; this.OnPropertyChanged("TimeZone"); }, "TimeZone");
            }
        }

        /// <summary>
        /// Liste des participants à la réunion
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public List<Tuple<string, string>> Attendees
        {
            // The list carries XmlIgnore and IgnoreDataMember, so it is not part of the serialized
            // form; an instance that a serializer builds without running a constructor can return
            // null here, and CreateIcsFile checks for that.
            get
            {
                return this.attendees;
            }

            set
            {
                this.SetValue(this.attendees, value, v => { this.attendees = v; this.OnPropertyChanged("Attendees"); }, "Attendees");
            }
        }

        #endregion

        #region Ctors

        /// <summary>
        /// Instanciate a new instance of CalendarEventData class
        /// </summary>
        public CalendarEventData()
        {
            // Starts a one-hour appointment at the current local time in the machine's time zone,
            // with no text values. For example, an instance created at 09:10 runs until 10:10. The
            // attendee list starts empty; the 5 is only its initial capacity.
            this.summary = null;
            this.location = null;
            this.description = null;
            this.descriptionHtml = null;
            this.organizer = null;
            this.dateStart = DateTime.Now;
            this.dateEnd = this.dateStart.AddHours(1);
            this.timeZone = TimeZoneInfo.Local;

            this.attendees = new List<Tuple<string, string>>(5);
        }

        /// <summary>
        /// Instanciate a new instance of DataEditable class
        /// </summary>
        /// <param name="inEditable">Editable owner</param>
        public CalendarEventData(IEditable inEditable)
            : base(inEditable)
        {
            // Sets the same defaults as the parameterless constructor, with the base attached to
            // the owning editable.
            this.summary = null;
            this.location = null;
            this.description = null;
            this.descriptionHtml = null;
            this.organizer = null;
            this.organizerEmail = null;
            this.dateStart = DateTime.Now;
            this.dateEnd = this.dateStart.AddHours(1);
            this.timeZone = TimeZoneInfo.Local;

            this.attendees = new List<Tuple<string, string>>(5);
        }

        /// <summary>
        /// Instanciate a new instance of DataEditable class from an existing instance
        /// </summary>
        /// <param name="inCalendarEventData">Existing instance</param>
        public CalendarEventData(ICalendarEventData inCalendarEventData)
        {
            // Reads through the interface, so any ICalendarEventData can be the source; the base
            // part is built by its parameterless constructor and is not copied from the source.
            this.summary = inCalendarEventData.Summary;
            this.location = inCalendarEventData.Location;
            this.description = inCalendarEventData.Description;
            this.descriptionHtml = inCalendarEventData.DescriptionHtml;
            this.organizer = inCalendarEventData.Organizer;
            this.organizerEmail = inCalendarEventData.OrganizerEmail;
            this.dateStart = inCalendarEventData.DateStart;
            this.dateEnd = inCalendarEventData.DateEnd;
            this.timeZone = inCalendarEventData.TimeZone;

            // Copies the list so the two instances do not share attendees, but the tuples
            // themselves are shared; a null Attendees list on the source gives an empty list.
            this.attendees = inCalendarEventData.Attendees != null
                ? new List<Tuple<string, string>>(inCalendarEventData.Attendees)
                : new List<Tuple<string, string>>(5);
        }

        /// <summary>
        /// Instanciate a new instance of DataEditable class from an existing instance
        /// </summary>
        /// <param name="inCalendarEventData">Existing instance</param>
        public CalendarEventData(CalendarEventData inCalendarEventData)
            : base(inCalendarEventData)
        {
            // Reads the source's private fields and passes the source to the base copy
            // constructor, so the base part is copied too; Clone relies on this constructor.
            this.summary = inCalendarEventData.summary;
            this.location = inCalendarEventData.location;
            this.description = inCalendarEventData.description;
            this.descriptionHtml = inCalendarEventData.descriptionHtml;
            this.organizer = inCalendarEventData.organizer;
            this.organizerEmail = inCalendarEventData.organizerEmail;
            this.dateStart = inCalendarEventData.dateStart;
            this.dateEnd = inCalendarEventData.dateEnd;
            this.timeZone = inCalendarEventData.timeZone;

            // Same shallow copy as above; a null attendees list on the source gives an empty list.
            this.attendees = inCalendarEventData.attendees != null
                ? new List<Tuple<string, string>>(inCalendarEventData.attendees)
                : new List<Tuple<string, string>>(5);
        }

        #endregion

        #region IEquatable

        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // Joins summary, location and description with single spaces. A null part adds
            // nothing, so an instance with none of them set gives two spaces.
            return this.summary + " " +  this.location + " " + this.description;
        }

        public override bool Equals(object obj)
        {
            // A null or differently typed argument becomes null through as, and the typed Equals
            // returns false for null.
            return this.Equals(obj as CalendarEventData);
        }

        public override int GetHashCode()
        {
            // Uses the runtime's identity hash for this instance, which does not depend on any
            // field value.
            return RuntimeHelpers.GetHashCode(this);
        }

        public bool Equals(CalendarEventData other)
        {
            // Compares field by field and stops at the first difference. Text is compared with the
            // current culture, so the result can depend on the calling thread's culture.
            if (other == null)
            {
                return false;
            }

            if (!string.Equals(this.summary, other.summary, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.location, other.location, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.description, other.description, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.descriptionHtml, other.descriptionHtml, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.organizer, other.organizer, StringComparison.CurrentCulture))
            {
                return false;
            }

            if (!string.Equals(this.organizerEmail, other.organizerEmail, StringComparison.CurrentCulture))
            {
                return false;
            }

            // Dates go through the EqualsWithTol extension instead of ==, so any two values that
            // extension accepts count as equal.
            if (!this.dateStart.EqualsWithTol(other.dateStart))
            {
                return false;
            }

            if (!this.dateEnd.EqualsWithTol(other.dateEnd))
            {
                return false;
            }

            // The base part decides the result only when every field checked here matches.
            return base.Equals(other);
        }

        /// <summary>
        /// Gives this instance the other's value for each text field and date that differs. Each
        /// value goes through the public setter, so the change passes through SetValue or
        /// SetDateTime and raises its notification. Returns true when at least one field was
        /// copied; a null or non-CalendarEventData argument changes nothing and returns false. For
        /// example, if only Location differs, one setter runs and the result is true.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as CalendarEventData;

            if (other == null)
            {
                return false;
            }

            var equalised = false;
            if (!string.Equals(this.summary, other.summary, StringComparison.CurrentCulture))
            {
                this.Summary = other.summary;
                equalised = true;
            }

            if (!string.Equals(this.location, other.location, StringComparison.CurrentCulture))
            {
                this.Location = other.location;
                equalised = true;
            }

            if (!string.Equals(this.description, other.description, StringComparison.CurrentCulture))
            {
                this.Description = other.description;
                equalised = true;
            }

            if (!string.Equals(this.descriptionHtml, other.descriptionHtml, StringComparison.CurrentCulture))
            {
                this.DescriptionHtml = other.descriptionHtml;
                equalised = true;
            }

            if (!string.Equals(this.organizer, other.organizer, StringComparison.CurrentCulture))
            {
                this.Organizer = other.organizer;
                equalised = true;
            }

            if (!string.Equals(this.organizerEmail, other.organizerEmail, StringComparison.CurrentCulture))
            {
                this.OrganizerEmail = other.organizerEmail;
                equalised = true;
            }

            // Uses the same tolerance test as Equals, so a date that test accepts is left
            // untouched.
            if (!this.dateStart.EqualsWithTol(other.dateStart))
            {
                this.DateStart = other.dateStart;
                equalised = true;
            }

            if (!this.dateEnd.EqualsWithTol(other.dateEnd))
            {
                this.DateEnd = other.dateEnd;
                equalised = true;
            }

            return equalised;
        }

        #endregion

        #region IKnownObject

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Get delegate to instanciate DataEditable
        /// </summary>
        /// <returns>Delegate to instanciate DataEditable object</returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // The factory builds a default instance, so its dates are set to the moment the
            // delegate runs and it has no owning editable.
            return () => new CalendarEventData();
        }

        /// <summary>
        /// Get list of known type of a DataEditable object
        /// </summary>
        /// <returns>Types known by DataEditable</returns>
        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(CalendarEventData) };
        }

        #endregion

        #region Clonable

        /// <summary>
        /// Clone this DataEditable
        /// </summary>
        /// <returns>Clone of this instance</returns>
        public override Object Clone()
        {
            // Uses the typed copy constructor, which copies the base part and gives the clone its
            // own attendee list holding the same tuples.
            return new CalendarEventData(this);
        }

        #endregion

        /// <summary>
        /// Créé le fichier ics du rendez-vous
        /// </summary>
        /// <returns>Flux vers le fichier crée</returns>
        public Stream CreateIcsFile()
        {
            // The writer is not disposed, because disposing it would also close the memory stream.
            // The caller owns the returned stream and receives it already rewound.
            var stream = new MemoryStream();
            // With Encoding.UTF8, the writer emits a UTF-8 byte order mark before the first line.
            var file = new StreamWriter(stream, Encoding.UTF8);
            // One content line per property, in this order: the calendar header, one time zone
            // block, one event, then the closing lines. METHOD:REQUEST marks the event as an
            // invitation.
            file.WriteLine("BEGIN:VCALENDAR");
            file.WriteLine("VERSION:2.0");
            file.WriteLine("PRODID:www.scheduler.example");
            file.WriteLine("CALSCALE:GREGORIAN");
            file.WriteLine("METHOD:REQUEST");

            // TZID takes the Olson name of the zone; the offsets written below are those of the
            // zone at the start date.
            var timezone = this.timeZone.TimeZoneInfoToOlsonTimeZone();
            // The start date is marked Unspecified so that GetUtcOffset reads it as a time in the
            // event's own zone, not as a time on the machine's clock. The offset is taken at that
            // moment, so it follows any daylight saving rule in force at the start.
            var offset = this.timeZone.GetUtcOffset(DateTime.SpecifyKind(this.DateStart, DateTimeKind.Unspecified));
            // TimeSpan's hhmm format writes no sign, so the sign is added here. An offset of -5:30
            // gives -0530, one hour gives +0100, and zero gives +0000.
            var offsetText = (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString("hhmm");

            // A single STANDARD component whose from and to offsets are equal, so readers apply
            // one fixed offset to every time tagged with this TZID.
            file.WriteLine("BEGIN:VTIMEZONE");
            file.WriteLine("TZID:" + timezone);
            file.WriteLine("BEGIN:STANDARD");
            file.WriteLine("TZOFFSETTO:" + offsetText);
            file.WriteLine("TZOFFSETFROM:" + offsetText);
            file.WriteLine("END:STANDARD");
            file.WriteLine("END:VTIMEZONE");

            file.WriteLine("BEGIN:VEVENT");
            // Times are written as wall-clock values in the named zone. The format keeps hours and
            // minutes and writes a literal 00 for seconds, so a start at 14:30:45 appears ending
            // in T143000.
            file.WriteLine("DTSTART;TZID=" + timezone + ":" + this.DateStart.ToString("yyyyMMddTHHmm00"));
            file.WriteLine("DTEND;TZID=" + timezone + ":" + this.DateEnd.ToString("yyyyMMddTHHmm00"));
            // The UID joins a new GUID and the current time, so each call produces a different
            // UID, even for the same event.
            file.WriteLine("UID:"+ Guid.NewGuid() + DateTime.Now.ToString("yyyyMMddTHHmm00"));
            file.WriteLine("DTSTAMP:" + DateTime.Now.ToString("yyyyMMddTHHmm00"));
            // A null text value comes back null from EscapeIcsText, and string concatenation then
            // leaves the property value empty.
            file.WriteLine("SUMMARY:" + EscapeIcsText(this.Summary));
            file.WriteLine("LOCATION:"+ EscapeIcsText(this.Location));
            file.WriteLine("DESCRIPTION:" + EscapeIcsText(this.Description));
            // The HTML description is added only when it is non-empty, as an X- property next to
            // the plain description.
            if (!string.IsNullOrEmpty(this.DescriptionHtml))
            {
                file.WriteLine("X-ALT-DESC;FMTTYPE=text/html:" + EscapeIcsText(this.DescriptionHtml));
            }

            file.WriteLine("PRIORITY:3");
            // The display name goes in quotes in the CN parameter, and the email follows mailto:.
            file.WriteLine("ORGANIZER;CN=\""+ this.Organizer + "\":mailto:" + this.OrganizerEmail);
            // Skipped when the attendee list was never assigned; otherwise each tuple becomes one
            // ATTENDEE line that asks for a reply.
            if (attendees != null)
            {
                for (var numAttendees = 0; numAttendees < this.attendees.Count; numAttendees++)
                {
                    var currentAttendee = this.attendees[numAttendees];
                    file.WriteLine("ATTENDEE;CN=\""+ currentAttendee.Item1 + "\";RSVP=TRUE:mailto:" + currentAttendee.Item2);
                }
            }

            file.WriteLine("END:VEVENT");
            file.WriteLine("END:VCALENDAR");

            // Flush pushes the buffered text into the memory stream, and the seek rewinds it so
            // the caller reads from the first byte. Without these two steps the caller could read
            // nothing, or start reading at the end.
            file.Flush();
            file.BaseStream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// Escapes a text value for an ics content line.
        /// </summary>
        private static string EscapeIcsText(string text)
        {
            // Null passes through unchanged, so optional fields can be passed in directly.
            if (text == null)
            {
                return null;
            }

            // Backslashes are doubled first, so the backslashes added for ; and , are not doubled
            // again. CRLF is replaced before single LF and CR, so a Windows line break becomes one
            // \n rather than two. For example, a;b,c then CRLF then d becomes a\;b\,c\nd.
            return text.Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,")
                .Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n");
        }

        /// <summary>
        /// The KnownType attribute on the class finds this method by name, so renaming it breaks
        /// that lookup. It hands the serializer every type that the application's known-object
        /// factory returns.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

    }
}
