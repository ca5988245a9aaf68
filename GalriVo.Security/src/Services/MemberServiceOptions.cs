/*
 * Holds the two boolean options of the member service and lets them be edited, compared, copied
 * and persisted. Each property setter hands SetValue a delegate that stores the field and raises a
 * data change, while the constructors and readers assign the fields directly without notification.
 * Values are saved in two ways that must stay in step: as DataContract members, and through
 * WriteRaw and ReadRaw or the reader constructor, which all use the same field order and keys. The
 * type is registered as a known object through its fixed identifier and the factory delegates it
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Security.Services
{
    /// <summary>
    /// Options of the member service: whether licences are obtained from the member's
    /// subscriptions and whether the settings are synchronized with the member's account.
    /// Both are off until the user turns them on.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class MemberServiceOptions : GalriVo.Base.Options.Options, IEquatable<MemberServiceOptions>
    {
        #region Private Attributes

        /// <summary>
        /// Persisted identifier of this type; changing it breaks reading of saved options.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("999FE8C4-C702-4FE0-9B62-908CBDD3C3B3");

        /// <summary>
        /// Backing fields; outside construction and reading they change only through the property
        /// setters so that a change is announced.
        /// </summary>
        private bool obtainLicenses;
        private bool synchronizeSettings;
        #endregion

        #region Properties

        /// <summary>
        /// The attribute's Name is a key in the base resources, used for the parameter's display
        /// text.
        /// </summary>
        [BooleanParameterType(Name = "MemberServiceOptions_ObtainLicenses", ResourceType = typeof(GalriVo.Base.Properties.Resources))]
        [DataMember]
        public bool ObtainLicenses
        {
            get { return this.obtainLicenses; }
            set
            {
                // The delegate is the only place that stores the new value and raises
                // PropertyChanged with PropertyModifications.Data.
                this.SetValue(this.obtainLicenses, value,
                    delegate (bool b)
                    {
                        this.obtainLicenses = b;
                        this.OnPropertyChanged("ObtainLicenses", PropertyModifications.Data);
                    },
                    "ObtainLicenses", true);
            }
        }

        /// <summary>
        /// The same resource lookup as ObtainLicenses, with its own key.
        /// </summary>
        [BooleanParameterType(Name = "MemberServiceOptions_SynchronizeSettings", ResourceType = typeof(GalriVo.Base.Properties.Resources))]
        [DataMember]
        public bool SynchronizeSettings
        {
            get { return this.synchronizeSettings; }
            set
            {
                // The same pattern as ObtainLicenses: storing and notifying happen only inside the
                // delegate.
                this.SetValue(this.synchronizeSettings, value,
                    delegate (bool b)
                    {
                        this.synchronizeSettings = b;
                        this.OnPropertyChanged("SynchronizeSettings", PropertyModifications.Data);
                    },
                    "SynchronizeSettings", true);
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberServiceOptions"/> class.
        /// </summary>
        public MemberServiceOptions()
        {
            obtainLicenses = false;
            synchronizeSettings = false;
        }

        /// <summary>
        /// Reads in the same order WriteRaw writes: base fields, then both flags.
        /// </summary>
        private MemberServiceOptions(IReader inReader)
            : base(inReader)
        {
            // The order must match WriteRaw: base fields first, then ObtainLicenses, then
            // SynchronizeSettings; the keys match those written.
            obtainLicenses = inReader.ReadBool("ObtainLicenses");
            synchronizeSettings = inReader.ReadBool("SynchronizeSettings");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberServiceOptions"/> class.
        /// </summary>
        /// <param name="inMemberServiceOptions">The in options.</param>
        public MemberServiceOptions(MemberServiceOptions inMemberServiceOptions)
            : this(inMemberServiceOptions, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberServiceOptions"/> class.
        /// </summary>
        /// <param name="inMemberServiceOptions">The in options.</param>
        /// <param name="inInfos">The copying infos.</param>
        public MemberServiceOptions(MemberServiceOptions inMemberServiceOptions, CopyingInfos inInfos)
            : base(inMemberServiceOptions, inInfos)
        {
            // Flags are copied straight into the fields, so the new instance raises no change
            // events.
            obtainLicenses = inMemberServiceOptions.obtainLicenses;
            synchronizeSettings = inMemberServiceOptions.synchronizeSettings;
        }

        #region IEditable Members

        public override string Title
        {
            get { return GalriVo.Base.Properties.Resources.MemberServiceOptions_Title; }
        }

        public override string Descr
        {
            get { return GalriVo.Base.Properties.Resources.MemberServiceOptions_Descr; }
        }

        protected override string GetImageResourceName()
        {
            // The image resource named here is the general options image, not one of its own.
            return "GalriVo.Base.Images.application.general.options";
        }

        #endregion

        #region Object Members

        public override bool Equals(object obj)
        {
            return Equals(obj as MemberServiceOptions);
        }

        public override int GetHashCode()
        {
            // The hash is taken from object identity, not from the two flags.
            return RuntimeHelpers.GetHashCode(this);
        }

        protected override void OnDeserializing(StreamingContext inContext)
        {
            // The base hook runs first; DataContractSerializer builds the object without running a
            // constructor, so the fields are given their defaults here, before any member is read.
            base.OnDeserializing(inContext);
            // A member absent from the stream keeps the default of the constructor.
            obtainLicenses = false;
            synchronizeSettings = false;
        }

        #endregion

        #region IViewModelable Members

        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<MemberServiceOptions>(this);
        }

        #endregion

        #region IEquatable<MemberServiceOptions> Members

        public bool Equals(MemberServiceOptions other)
        {
            if (other == null) return false;
            // Both flags are compared before the base comparison runs.
            if (obtainLicenses != other.obtainLicenses) return false;
            if (synchronizeSettings != other.synchronizeSettings) return false;
            return base.Equals(other);
        }

        #endregion

        #region IEqualizable

        /// <summary>
        /// Values are copied through the properties so that each change is announced; with this at
        /// (false, true) and other at (true, true), only ObtainLicenses is set and the result is
        /// true.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as MemberServiceOptions;
            if (other == null) return false;
            var modified = false;
            if (obtainLicenses != other.obtainLicenses)
            {
                ObtainLicenses = other.obtainLicenses;
                modified = true;
            }
            if (synchronizeSettings != other.synchronizeSettings)
            {
                SynchronizeSettings = other.synchronizeSettings;
                modified = true;
            }
            // The |= operator makes base.Equalise run even after a flag has changed; the result is
            // true when anything here or in the base changed.
            modified |= base.Equalise(other);
            return modified;
        }
        #endregion

        #region IKnownObjectable Members

        /// <summary>
        /// The KnownType attribute names this method as a string, so it is reached only by
        /// reflection.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Every type registered in the current context's known object factory is offered to
            // the serializer as a known type.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            // Saved options are matched to this class by this fixed value.
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new MemberServiceOptions();
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // This delegate is how the private reader constructor is reached from outside the
            // class.
            return reader => new MemberServiceOptions(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(MemberServiceOptions) };
        }

        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            return new MemberServiceOptions(this);
        }

        #endregion

        #region ICopiable members

        public override object Copy(CopyingInfos inInfos)
        {
            return new MemberServiceOptions(this, inInfos);
        }
        #endregion

        #region IWritable Members

        protected override long WriteRaw(IWriter inWriter)
        {
            // The base is written first and the byte counts of all three writes are summed.
            var totalWritten = base.WriteRaw(inWriter);
            totalWritten += inWriter.WriteBool("ObtainLicenses", obtainLicenses);
            totalWritten += inWriter.WriteBool("SynchronizeSettings", synchronizeSettings);
            return totalWritten;
        }

        #endregion

        #region IReadable Members

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            // The order and keys are those of WriteRaw; fields are assigned directly, so reading
            // raises no change events.
            obtainLicenses = inReader.ReadBool("ObtainLicenses");
            synchronizeSettings = inReader.ReadBool("SynchronizeSettings");
        }

        #endregion
    }
}
