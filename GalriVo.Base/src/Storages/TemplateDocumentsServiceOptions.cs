/*
 * Options object for the template document service. It holds two pairs of flag and path for custom
 * VR and AR templates, plus a pair for a custom templates folder. Each setter raises
 * PropertyChanged with the property's own name, and TemplateDocumentsService listens for those
 * exact names to re-run its template search or switch folders. The values are persisted both by
 * DataContract members and by the keyed WriteRaw/ReadRaw pair, and Equals, Equalise and the copy
 * constructor each go over all six fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Editables;
using GalriVo.Base.Options;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;

namespace GalriVo.Base.Storages
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class TemplateDocumentsServiceOptions : Options.Options, IEquatable<TemplateDocumentsServiceOptions>
    {
        #region Globales

        /// <summary>
        /// Returned by GetTypeIdentifier so the known-object system can recognise this options
        /// type. It must stay constant, or stored options would no longer map to this class.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("3FB86D4B-363B-4BAF-A38E-FE94C7639D20");

        #endregion

        #region Members

        /// <summary>
        /// Each path takes effect only while its flag is true. The service ignores the stored path
        /// otherwise, so turning a flag off keeps the path for later.
        /// </summary>
        private bool useCustomDefaultTemplateVR;
        private string customDefaultTemplateVR;

        private bool useCustomDefaultTemplateAR;
        private string customDefaultTemplateAR;

        private bool useCustomTemplatesDirectory;
        private string customTemplatesDirectory;

        #endregion

        #region Properties

        [BooleanParameterType(Name = "TemplateDocumentsServiceOptions_UseCustomDefaultTemplateVR", ResourceType = typeof(Resources))]
        [DataMember]
        public bool UseCustomDefaultTemplateVR
        {
            get
            {
                return useCustomDefaultTemplateVR;
            }
            set
            {
                // The lambda is the only place that writes the field and raises the event, and
                // SetValue receives both the old and the new value.
                this.SetValue(
                    useCustomDefaultTemplateVR,
                    value,
                    (b) =>
                    {
                        useCustomDefaultTemplateVR = b;
                        // This exact string is what
                        // TemplateDocumentsService.OptionsPropertyChanged compares against, so a
                        // change here must be made there too.
                        this.OnPropertyChanged("UseCustomDefaultTemplateVR", PropertyModifications.Data);
                    },
                    "UseCustomDefaultTemplateVR",
                    true);
            }
        }

        [StringParameterType(Name = "TemplateDocumentsServiceOptions_CustomDefaultTemplateVR", ResourceType = typeof(Resources))]
        [DataMember]
        public string CustomDefaultTemplateVR
        {
            get
            {
                return customDefaultTemplateVR;
            }
            set
            {
                this.SetValue(
                    customDefaultTemplateVR,
                    value,
                    (b) =>
                    {
                        customDefaultTemplateVR = b;
                        // A change to this name would also stop the service from clearing
                        // templateVR and starting a new search.
                        this.OnPropertyChanged("CustomDefaultTemplateVR", PropertyModifications.Data);
                    },
                    "CustomDefaultTemplateVR",
                    true);
            }
        }

        [BooleanParameterType(Name = "TemplateDocumentsServiceOptions_UseCustomDefaultTemplateAR", ResourceType = typeof(Resources))]
        [DataMember]
        public bool UseCustomDefaultTemplateAR
        {
            get
            {
                return useCustomDefaultTemplateAR;
            }
            set
            {
                this.SetValue(
                    useCustomDefaultTemplateAR,
                    value,
                    (b) =>
                    {
                        useCustomDefaultTemplateAR = b;
                        this.OnPropertyChanged("UseCustomDefaultTemplateAR", PropertyModifications.Data);
                    },
                    "UseCustomDefaultTemplateAR",
                    true);
            }
        }

        [StringParameterType(Name = "TemplateDocumentsServiceOptions_CustomDefaultTemplateAR", ResourceType = typeof(Resources))]
        [DataMember]
        public string CustomDefaultTemplateAR
        {
            get
            {
                return customDefaultTemplateAR;
            }
            set
            {
                this.SetValue(
                    customDefaultTemplateAR,
                    value,
                    (b) =>
                    {
                        customDefaultTemplateAR = b;
                        this.OnPropertyChanged("CustomDefaultTemplateAR", PropertyModifications.Data);
                    },
                    "CustomDefaultTemplateAR",
                    true);
            }
        }

        [BooleanParameterType(Name = "TemplateDocumentsServiceOptions_UseCustomTemplatesDirectory", ResourceType = typeof(Resources))]
        [DataMember]
        public bool UseCustomTemplatesDirectory
        {
            get
            {
                return useCustomTemplatesDirectory;
            }
            set
            {
                this.SetValue(
                    useCustomTemplatesDirectory,
                    value,
                    (b) =>
                    {
                        useCustomTemplatesDirectory = b;
                        this.OnPropertyChanged("UseCustomTemplatesDirectory", PropertyModifications.Data);
                    },
                    "UseCustomTemplatesDirectory",
                    true);
            }
        }

        [StringParameterType(Name = "TemplateDocumentsServiceOptions_CustomTemplatesDirectory", ResourceType = typeof(Resources))]
        [DataMember]
        public string CustomTemplatesDirectory
        {
            get
            {
                return customTemplatesDirectory;
            }
            set
            {
                this.SetValue(
                    customTemplatesDirectory,
                    value,
                    (b) =>
                    {
                        customTemplatesDirectory = b;
                        // The service rebuilds its folder storage on this name and on
                        // "UseCustomTemplatesDirectory".
                        this.OnPropertyChanged("CustomTemplatesDirectory", PropertyModifications.Data);
                    },
                    "CustomTemplatesDirectory",
                    true);
            }
        }

        #endregion

        #region Accessors

        public override string Title
        {
            get
            {
                return Resources.TemplateDocumentsServiceOptions_Title;
            }
        }

        public override string Descr
        {
            get
            {
                return Resources.TemplateDocumentsServiceOptions_Descr;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The defaults make the service use the default templates folder and pick templates only
        /// by the built-in asset identifiers.
        /// </summary>
        public TemplateDocumentsServiceOptions()
            : base()
        {
            useCustomDefaultTemplateVR = false;
            customDefaultTemplateVR = null;

            useCustomDefaultTemplateAR = false;
            customDefaultTemplateAR = null;

            useCustomTemplatesDirectory = false;
            customTemplatesDirectory = null;
        }

        /// <summary>
        /// Private. Outside this class it is reached only through the delegate from
        /// GetInstanciateWithReaderKnownObjectDelegate. The keys are read in the same order as
        /// WriteRaw writes them.
        /// </summary>
        private TemplateDocumentsServiceOptions(IReader inReader)
            : base(inReader)
        {
            useCustomDefaultTemplateVR = inReader.ReadBool("UseCustomDefaultTemplateVR");
            customDefaultTemplateVR = inReader.ReadString("CustomDefaultTemplateVR");

            useCustomDefaultTemplateAR = inReader.ReadBool("UseCustomDefaultTemplateAR");
            customDefaultTemplateAR = inReader.ReadString("CustomDefaultTemplateAR");

            useCustomTemplatesDirectory = inReader.ReadBool("UseCustomTemplatesDirectory");
            customTemplatesDirectory = inReader.ReadString("CustomTemplatesDirectory");
        }

        public TemplateDocumentsServiceOptions(TemplateDocumentsServiceOptions inTemplateDocumentsServiceOptions)
            : this(inTemplateDocumentsServiceOptions, null)
        {
        }

        public TemplateDocumentsServiceOptions(TemplateDocumentsServiceOptions inTemplateDocumentsServiceOptions, CopyingInfos inInfos)
            : base(inTemplateDocumentsServiceOptions, inInfos)
        {
            // Fields are copied directly, so no change events fire on the new object. Strings are
            // immutable, so sharing them with the source is harmless.
            useCustomDefaultTemplateVR = inTemplateDocumentsServiceOptions.useCustomDefaultTemplateVR;
            customDefaultTemplateVR = inTemplateDocumentsServiceOptions.customDefaultTemplateVR;

            useCustomDefaultTemplateAR = inTemplateDocumentsServiceOptions.useCustomDefaultTemplateAR;
            customDefaultTemplateAR = inTemplateDocumentsServiceOptions.customDefaultTemplateAR;

            useCustomTemplatesDirectory = inTemplateDocumentsServiceOptions.useCustomTemplatesDirectory;
            customTemplatesDirectory = inTemplateDocumentsServiceOptions.customTemplatesDirectory;
        }

        #endregion

        #region Methods

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.files";
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as TemplateDocumentsServiceOptions);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override IViewModel CreateViewModel(Commands.ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            return new EditableViewModel<TemplateDocumentsServiceOptions>(this);
        }

        /// <summary>
        /// Strings are compared ordinally and case-sensitively. For example, "C:\\T.vrt" and
        /// "c:\\t.vrt" make two option sets unequal even if they name the same file.
        /// </summary>
        public bool Equals(TemplateDocumentsServiceOptions other)
        {
            if (other == null)
                return false;

            if (this.useCustomDefaultTemplateVR != other.useCustomDefaultTemplateVR)
                return false;

            if (!string.Equals(this.customDefaultTemplateVR, other.customDefaultTemplateVR))
                return false;

            if (this.useCustomDefaultTemplateAR != other.useCustomDefaultTemplateAR)
                return false;

            if (!string.Equals(this.customDefaultTemplateAR, other.customDefaultTemplateAR))
                return false;

            if (this.useCustomTemplatesDirectory != other.useCustomTemplatesDirectory)
                return false;

            if (!string.Equals(this.customTemplatesDirectory, other.customTemplatesDirectory))
                return false;

            return base.Equals(other);
        }

        /// <summary>
        /// Copies each differing value from inOther and returns true if anything, including base
        /// state, changed. A null or different-typed argument returns false and changes nothing.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as TemplateDocumentsServiceOptions;
            if (other == null)
                return false;

            var modif = false;

            if (this.useCustomDefaultTemplateVR != other.useCustomDefaultTemplateVR)
            {
                // Assigned through the property rather than the field, so the change goes through
                // SetValue and its notification as a user edit would. Because the service listens
                // to each property, equalising both a VR flag and its path can start two searches
                // in a row, and the second cancels the first.
                this.UseCustomDefaultTemplateVR = other.useCustomDefaultTemplateVR;
                modif = true;
            }
            if (!string.Equals(this.customDefaultTemplateVR, other.customDefaultTemplateVR))
            {
                this.CustomDefaultTemplateVR = other.customDefaultTemplateVR;
                modif = true;
            }

            if (this.useCustomDefaultTemplateAR != other.useCustomDefaultTemplateAR)
            {
                this.UseCustomDefaultTemplateAR = other.useCustomDefaultTemplateAR;
                modif = true;
            }
            if (!string.Equals(this.customDefaultTemplateAR, other.customDefaultTemplateAR))
            {
                this.CustomDefaultTemplateAR = other.customDefaultTemplateAR;
                modif = true;
            }

            if (this.useCustomTemplatesDirectory != other.useCustomTemplatesDirectory)
            {
                this.UseCustomTemplatesDirectory = other.useCustomTemplatesDirectory;
                modif = true;
            }
            if (!string.Equals(this.customTemplatesDirectory, other.customTemplatesDirectory))
            {
                this.CustomTemplatesDirectory = other.customTemplatesDirectory;
                modif = true;
            }

            // The base state is equalised even when no field here changed, and its result is OR-ed
            // into the return value.
            modif |= base.Equalise(other);

            return modif;
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <summary>
        /// Returns a factory that builds the default instance, with every flag off and every path
        /// null.
        /// </summary>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return delegate ()
            {
                return new TemplateDocumentsServiceOptions();
            };
        }

        /// <summary>
        /// Returns a factory that builds an instance from a reader through the private reader
        /// constructor.
        /// </summary>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return delegate (IReader reader)
            {
                return new TemplateDocumentsServiceOptions(reader);
            };
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(TemplateDocumentsServiceOptions), typeof(Language) };
        }

        public override object Clone()
        {
            return new TemplateDocumentsServiceOptions(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new TemplateDocumentsServiceOptions(this, inInfos);
        }

        /// <summary>
        /// The base data is written first. Then each flag is written before its path, under the
        /// same keys ReadRaw and the reader constructor use. The return value is the total byte
        /// count.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long bytes = base.WriteRaw(inWriter);

            bytes += inWriter.WriteBool("UseCustomDefaultTemplateVR", this.useCustomDefaultTemplateVR);
            bytes += inWriter.WriteString("CustomDefaultTemplateVR", ref this.customDefaultTemplateVR);

            bytes += inWriter.WriteBool("UseCustomDefaultTemplateAR", this.useCustomDefaultTemplateAR);
            bytes += inWriter.WriteString("CustomDefaultTemplateAR", ref this.customDefaultTemplateAR);

            bytes += inWriter.WriteBool("UseCustomTemplatesDirectory", this.useCustomTemplatesDirectory);
            bytes += inWriter.WriteString("CustomTemplatesDirectory", ref this.customTemplatesDirectory);

            return bytes;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // The base data is read first, so the field order matches WriteRaw. Fields are
            // assigned directly, so loading raises no PropertyChanged and the service does not
            // re-run its search.
            base.ReadRaw(inReader);

            this.useCustomDefaultTemplateVR = inReader.ReadBool("UseCustomDefaultTemplateVR");
            this.customDefaultTemplateVR = inReader.ReadString("CustomDefaultTemplateVR");

            this.useCustomDefaultTemplateAR = inReader.ReadBool("UseCustomDefaultTemplateAR");
            this.customDefaultTemplateAR = inReader.ReadString("CustomDefaultTemplateAR");

            this.useCustomTemplatesDirectory = inReader.ReadBool("UseCustomTemplatesDirectory");
            this.customTemplatesDirectory = inReader.ReadString("CustomTemplatesDirectory");
        }

        #endregion
    }
}
