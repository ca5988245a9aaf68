/*
 * Defines a single annotation note holding a text, an author and a timestamp, editable through
 * undo-aware setters or raw setters. Newly built notes stamp the current local time, while read or
 * copied notes keep their stored date. The three fields are written and read in a fixed order:
 * Text, Author, Date. The comparison methods check them with current-culture string comparison and
 * exact date equality before deferring to the Editable base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Geometry.Annotations
{
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class Note : Editable, IEquatable<Note>
    {
        #region Private Fields
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("573C5994-9718-4F6A-83EA-CA618E80499E");
        #endregion
        #region Private Fields
        private String text;
        private String author;
        /// <summary>
        /// Creation time. DateTime.Equals compares ticks only, so the comparisons below treat two
        /// dates with equal ticks but different Kind as equal.
        /// </summary>
        private DateTime date;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// The text-only and parameterless constructors leave the missing text and author null and
        /// use the local time at construction.
        /// </summary>
        public Note()
        {
            this.text = null;
            this.author = null;
            this.date = DateTime.Now;
        }

        public Note(String inText)
        {
            this.text = inText;
            this.author = null;
            this.date=DateTime.Now;
        }
        public Note(String inText,String inAuthor)
        {
            this.text = inText;
            this.author = inAuthor;
            this.date = DateTime.Now;
        }
        /// <summary>
        /// Reads in the order WriteRaw writes: Text, Author, Date.
        /// </summary>
        public Note(IReader inReader)
            : base(inReader)
        {
            this.text = inReader.ReadString("Text");
            this.author = inReader.ReadString("Author");
            this.date = inReader.ReadDateTime("Date");
        }

        public Note(Note inNote)
            : this(inNote, null)
        {
        }

        /// <summary>
        /// Copies the fields as they are; strings are immutable, so sharing them cannot let one
        /// copy change the other.
        /// </summary>
        public Note(Note inNote, CopyingInfos inInfos)
            : base(inNote, inInfos)
        {
            this.text = inNote.text;
            this.author = inNote.author;
            this.date = inNote.date;
        }

        #endregion Public Constructors

        #region Public Properties

        [DataMember]
        public String Text
        {
            get => this.text;
            set => this.SetText(value, true);
        }

        [DataMember]
        public String Author
        {
            get => this.author;
            set => this.SetAuthor(value, true);
        }

        [DataMember]
        public DateTime Date
        {
            get => this.date;
            set => this.SetDate(value, true);
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// All three undo-aware setters notify with PropertyModifications.Pending and record undo
        /// when inManageUndoRedo is true; the property setters pass true.
        /// </summary>
        public void SetText(String inValue, Boolean inManageUndoRedo)
            => this.SetValue(this.text, inValue, v =>
                    {
                        this.text = v;
                        this.OnPropertyChanged(nameof(this.Text), PropertyModifications.Pending);
                    }, nameof(this.Text), inManageUndoRedo);

        /// <summary>
        /// Raw setters assign the field only, with no undo entry or notification.
        /// </summary>
        public void SetTextRaw(String inValue)
            => this.text = inValue;

        public void SetAuthor(String inValue, Boolean inManageUndoRedo)
            => this.SetValue(this.author, inValue, v =>
                    {
                        this.author = v;
                        this.OnPropertyChanged(nameof(this.Author), PropertyModifications.Pending);
                    }, nameof(this.Author), inManageUndoRedo);

        public void SetAuthorRaw(String inValue)
            => this.author = inValue;

        public void SetDate(DateTime inValue, Boolean inManageUndoRedo)
            => this.SetValue(this.date, inValue, v =>
                    {
                        this.date = v;
                        this.OnPropertyChanged(nameof(this.Date), PropertyModifications.Pending);
                    }, nameof(this.Date), inManageUndoRedo);

        public void SetDateRaw(DateTime inValue)
            => this.date = inValue;

        #endregion Public Methods

        #region Public Methods
        public override Boolean Equals(Object obj)
            => this.Equals(obj as Note);

        /// <summary>
        /// The hash is per instance, from RuntimeHelpers.GetHashCode, and does not depend on text,
        /// author or date.
        /// </summary>
        public override Int32 GetHashCode()
            => RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Compares text and author under the current culture and the date exactly, then defers to
        /// the base similarity check.
        /// </summary>
        public override Boolean IsSimilar(Object inOther)
        {
            if (!(inOther is Note note))
            {
                return false;
            }
            if (!String.Equals(this.text, note.text, StringComparison.CurrentCulture))
            {
                return false;
            }
            if (!String.Equals(this.author, note.author, StringComparison.CurrentCulture))
            {
                return false;
            }
            if (!this.date.Equals(note.date))
            {
                return false;
            }
            return base.IsSimilar(note);
        }

        /// <summary>
        /// Same field checks as IsSimilar, ending with base.Equals instead of base.IsSimilar; a
        /// null argument gives false.
        /// </summary>
        public Boolean Equals(Note other)
        {
            if (other == null)
            {
                return false;
            }
            if (!String.Equals(this.text, other.text, StringComparison.CurrentCulture))
            {
                return false;
            }
            if (!String.Equals(this.author, other.author, StringComparison.CurrentCulture))
            {
                return false;
            }
            if (!this.date.Equals(other.date))
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <summary>
        /// Copies differing values straight into the backing fields, so no setter runs: no undo
        /// entry and no notification. The | operator makes base.Equalise run even when a field
        /// changed.
        /// </summary>
        public override Boolean Equalise(Object inOther)
        {
            if (!(inOther is Note note))
            {
                return false;
            }
            Boolean modified = false;
            if (!String.Equals(this.text, note.text, StringComparison.CurrentCulture))
            {
                this.text = note.text;
                modified = true;
            }
            if (!String.Equals(this.author, note.author, StringComparison.CurrentCulture))
            {
                this.author = note.author;
                modified = true;
            }
            if (!this.date.Equals(note.date))
            {
                this.date = note.date;
                modified = true;
            }
            return modified | base.Equalise(inOther);
        }

        /// <summary>
        /// Named by the KnownType attribute; returns every type the known-object factory knows.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
            => ApplicationContext.Current.KnownObjectFactory.GetAll();

        /// <summary>
        /// The identifier and instantiation delegates let the known-object factory create a Note,
        /// either empty or from a reader.
        /// </summary>
        public override Guid GetTypeIdentifier()
            => Note.TypeIdentifier;

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
            => () => new Note();

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
            => reader => new Note(reader);

        public override Type[] GetKnownTypes()
            => new[] { typeof(Note) };
        #endregion
        #region Public Methods

        public override Object Clone()
            => new Note(this);

        public override Object Copy(CopyingInfos inInfos)
            => new Note(this, inInfos);

        /// <summary>
        /// Accepts only another Note, then leaves the work to the base class; text, author and date
        /// are not touched here.
        /// </summary>
        public override Boolean Replace(Object inOther, ReplacingInfos inInfos)
        {
            if (!(inOther is Note note))
            {
                return false;
            }
            return base.Replace(note, inInfos);
        }

        /// <summary>
        /// Sums the lengths from the base write and each field write; the order must match ReadRaw
        /// and the reader constructor.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            Int64 length = base.WriteRaw(inWriter);
            length += inWriter.WriteString("Text", ref this.text);
            length += inWriter.WriteString("Author", ref this.author);
            length += inWriter.WriteDateTime("Date", ref this.date);
            return length;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.text = inReader.ReadString("Text");
            this.author = inReader.ReadString("Author");
            this.date = inReader.ReadDateTime("Date");
        }
        #endregion
    }
}
