/*
 * Abstract base for option sets, built on Editable. Subclass setters call the SetValue overloads
 * here. When undo/redo is recording, the BeforeValueChanged and AfterValueChanged overrides wrap a
 * property change in one list action, which also stamps LastModificationDate and adds the
 * subclass's modification flags to Modification. Modification is written and read as a byte after
 * the Editable data and ahead of any subclass fields, while LastModificationDate is carried only
 * as a data-contract member. Equality rests on LastModificationDate alone, compared with a
 * tolerance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;

namespace GalriVo.Base.Options
{
    [DataContract, KnownType("GetKnownType")]
    public abstract class Options : Editable, IOptions, IEquatable<Options>
    {
        #region Constants
        /// <summary>
        /// Text returned by ToString here for every options instance, whatever its type.
        /// </summary>
        private const string name = "%Options";
        #endregion

        #region Fields
        private OptionModifications modification;
        private DateTime lastModificationDate;
        #endregion

        #region Synchronization

        /// <summary>
        /// Returns if the current options is subject to be synchronized (for example with the cloud).
        /// </summary>
        public virtual bool IsSynchronizable
        {
            get { return true; }
        }
        #endregion

        #region Setters
        /// <summary>
        /// Sets a value with undo/redo management, as the options' property setters do.
        /// </summary>
        protected void SetValue<TValue>(TValue inValueBefore, TValue inValueAfter, SetPropertyValueDelegate<TValue> inDelegate, string inPropertyName)
        {
            // The four-argument forms fix the last argument of the base overloads to true,
            // matching what the property setters pass explicitly.
            SetValue(inValueBefore, inValueAfter, inDelegate, inPropertyName, true);
        }

        /// <summary>
        /// Sets a linear speed with undo/redo management.
        /// </summary>
        protected void SetLinearSpeed(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName)
        {
            SetLinearSpeed(inValueBefore, inValueAfter, inDelegate, inPropertyName, true);
        }

        /// <summary>
        /// Sets an angular speed with undo/redo management.
        /// </summary>
        protected void SetAngularSpeed(double inValueBefore, double inValueAfter, SetPropertyValueDelegate<double> inDelegate, string inPropertyName)
        {
            SetAngularSpeed(inValueBefore, inValueAfter, inDelegate, inPropertyName, true);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Excluded from XML and data-contract serialization, so only WriteRaw and ReadRaw carry
        /// it. The setter is protected, so changes come from this class's change tracking or from
        /// subclasses.
        /// </summary>
        [XmlIgnore, IgnoreDataMember, IgnoreEntityFramework]
        public OptionModifications Modification
        {
            get { return modification; }
            protected set
            {
                SetValue(modification, value, v => { modification = v; OnPropertyChanged("Modification", PropertyModifications.Data); }, "Modification", true);
            }
        }

        [DataMember]
        public DateTime LastModificationDate
        {
            get { return lastModificationDate; }
            set
            {
                SetDateTime(lastModificationDate, value, v => { lastModificationDate = v; OnPropertyChanged("LastModificationDate", PropertyModifications.Data); }, "LastModificationDate", true);
            }
          
        }
        #endregion

        #region Ctor

        protected Options()
        {
            modification = OptionModifications.None;
            lastModificationDate = DateTime.UtcNow;
        }

        protected Options(IReader inReader)
            : base(inReader)
        {
            // Read right after the base data, the position where WriteRaw writes it.
            modification = (OptionModifications)inReader.ReadEnumAsByte("Modification");
        }

        protected Options(Options inOptions, CopyingInfos inInfos)
            : base(inOptions, inInfos)
        {
            modification = inOptions.modification;
            // Copies the fields directly, so the copy keeps the source's timestamp instead of
            // taking a new one.
            lastModificationDate = inOptions.lastModificationDate;
        }
        #endregion

        #region Overrides
        public override string ToString()
        {
            return name;
        }

        public override bool Equals(object obj)
        {
            Options aObj = obj as Options;
            if (aObj == null) return false;
            return Equals(aObj);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region Implementation of IUndoable

        public override void BeforeValueChanged(string inPropertyName)
        {
            // Changes to the two bookkeeping properties are skipped, because AfterValueChanged
            // sets them itself while a list action is already open.
            if (string.Equals(inPropertyName, "LastModificationDate", System.StringComparison.Ordinal)
                || string.Equals(inPropertyName, "Modification", System.StringComparison.Ordinal))
                return;

            // Opens the list action that AfterValueChanged closes, so the property change and the
            // bookkeeping updates below are undone together.
            if (UndoRedoRecording)
                UndoRedoManager.OpenListAction();
        }

        public override void AfterValueChanged(string inPropertyName)
        {
            if (string.Equals(inPropertyName, "LastModificationDate", System.StringComparison.Ordinal)
                || string.Equals(inPropertyName, "Modification", System.StringComparison.Ordinal))
                return;

            // During deserialization, the stored timestamp and flags are left as read rather than
            // treated as fresh edits.
            if (!DeserializationInProcess)
            {
                LastModificationDate = DateTime.UtcNow;
                // Flags are ORed in, so earlier modifications stay set. With the default
                // GetOptionModification, nothing is added.
                Modification |= GetOptionModification(inPropertyName);
            }

            if(UndoRedoRecording)
                UndoRedoManager.CloseListAction();
        }
        #endregion


        #region Members
        /// <summary>
        /// Subclasses map a property name to the flags it affects. The default maps every name to
        /// None, and ApplicationGeneralOptions keeps that default.
        /// </summary>
        public virtual OptionModifications GetOptionModification(string inPropertyName)
        {
            return OptionModifications.None;
        }
        #endregion

        #region Equatable<options>

        public bool Equals(Options other)
        {
            if (other == null) return false;
            // Only the timestamps are compared, with a tolerance of 1.0 passed to EqualsWithTol;
            // Modification takes no part.
            if (!lastModificationDate.EqualsWithTol(other.lastModificationDate, 1.0)) return false;
            return true;
        }

        #endregion

        #region IKnownObject Members

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion

        #region GetKnownTypes

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(Options) };
        }
        #endregion

        #region Writable & Readable

        protected override long WriteRaw(IWriter inWriter)
        {
            long aLen = base.WriteRaw(inWriter);
            // Written as a single byte after the base data, where ReadRaw and the reader
            // constructor expect it.
            aLen += inWriter.WriteEnumAsByte<OptionModifications>("Modification", (byte) modification);
            return aLen;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            modification = (OptionModifications)inReader.ReadEnumAsByte("Modification");
        }
        #endregion
    }
}
