/*
 * Holds the TelmeTro server settings as an options object built on the GalriVo base Options class,
 * which can be edited, compared, copied and serialized. The settings are the port, the https flag,
 * the cache and repository directories, the automatic update flag, the admin directory and an
 * identifier. Each property writes its field only inside a callback handed to SetValue, and that
 * callback also raises a data change notice. Instances come from the default constructor, the
 * private reader constructor or the copy constructors. WriteRaw, ReadRaw and the reader
 * constructor all handle the same seven fields, by the same names and in the same order, after the
 * base data. Equals compares all seven fields and then the base, while Equalise pulls differing
 * values from another instance through the property setters.
 */
using JetBrains.Annotations;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Expressions;
using GalriVo.Base.Options;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using TelmeTroKernel.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace TelmeTroKernel.Options
{
    /// <inheritdoc />
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class TelmeTroOptions : GalriVo.Base.Options.Options, IEquatable<TelmeTroOptions>
    {
        /// <summary>
        /// Fixed identifier of this type, returned by GetTypeIdentifier; it is the same for every
        /// instance, unlike TelmeTroIdentifier, which differs per instance.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("8BB63903-961A-4F10-BFE5-E20424AC96D8");


        private int serverPort;
        /// <summary>
        /// Gets or sets the server port.
        /// </summary>
        [DataMember]
        [IntegerParameterType(Name = nameof(Resources.TelmeTroOptions_ServerPort), ResourceType = typeof(Resources))]
        public int ServerPort
        {
            get => serverPort;
            // SetValue gets the current value, the new value, a callback, the property name and
            // true; the callback is the only place here that stores the field and raises
            // OnPropertyChanged with PropertyModifications.Data, and every property below follows
            // this pattern.
            set => SetValue(serverPort, value, b =>
            {
                serverPort = b;
                OnPropertyChanged(nameof(ServerPort), PropertyModifications.Data);
            }, nameof(ServerPort), true);
        }

        private bool useHttps;

        /// <summary>
        /// Gets or sets a value indicating whether https should be used
        /// </summary>
        [DataMember]
        [BooleanParameterType(Name = nameof(Resources.TelmeTroOptions_UseHttps), ResourceType = typeof(Resources))]
        public bool UseHttps
        {
            get => useHttps;
            set => SetValue(useHttps, value, b =>
            {
                useHttps = b;
                OnPropertyChanged(nameof(UseHttps), PropertyModifications.Data);
            }, nameof(UseHttps), true);
        }

        /// <summary>
        /// Starts as Path.GetTempPath(), as the repository directory does, so a default instance
        /// points both directories at the same folder.
        /// </summary>
        private string cacheDirectory;

        /// <summary>
        /// Gets or sets the cache directory
        /// </summary>
        [DataMember]
        [PathParameterType(Name = nameof(Resources.TelmeTroOptions_CacheDirectory), ResourceType = typeof(Resources))]
        public string CacheDirectory
        {
            get => cacheDirectory;
            set => SetValue(cacheDirectory, value, b =>
            {
                cacheDirectory = b;
                OnPropertyChanged(nameof(CacheDirectory), PropertyModifications.Data);
            }, nameof(CacheDirectory), true);
        }

        private string repositoryDirectory;

        /// <summary>
        /// Gets or sets the repository directory
        /// </summary>
        [DataMember]
        [PathParameterType(Name = nameof(Resources.TelmeTroOptions_RepositoryDirectory), ResourceType = typeof(Resources))]
        public string RepositoryDirectory
        {
            get => repositoryDirectory;
            set => SetValue(repositoryDirectory, value, b =>
            {
                repositoryDirectory = b;
                OnPropertyChanged(nameof(RepositoryDirectory), PropertyModifications.Data);
            }, nameof(RepositoryDirectory), true);
        }

        private bool automaticUpdate;

        /// <summary>
        /// Gets or sets a value indicating whether updates should be checked automatically
        /// </summary>
        [DataMember]
        [BooleanParameterType(Name = nameof(Resources.TelmeTroOptions_AutomaticUpdate), ResourceType = typeof(Resources))]

        public bool AutomaticUpdate
        {
            get => automaticUpdate;
            set => SetValue(automaticUpdate, value, b =>
            {
                automaticUpdate = b;
                OnPropertyChanged(nameof(AutomaticUpdate), PropertyModifications.Data);
            }, nameof(AutomaticUpdate), true);
        }

        /// <summary>
        /// Starts as null in the default constructor; the static string.Equals calls in Equals and
        /// Equalise accept null, and two nulls count as equal.
        /// </summary>
        private string telmeTroAdminDirectory;

        /// <summary>
        /// Gets or sets the directory where the GalriVo'Server Admin is installed
        /// </summary>
        [DataMember]
        [PathParameterType(Name = nameof(Resources.TelmeTroOptions_TelmeTroAdminDirectory), ResourceType = typeof(Resources))]
        public string TelmeTroAdminDirectory
        {
            get => telmeTroAdminDirectory;
            set => SetValue(telmeTroAdminDirectory, value, b =>
            {
                telmeTroAdminDirectory = b;
                OnPropertyChanged(nameof(TelmeTroAdminDirectory), PropertyModifications.Data);
            }, nameof(TelmeTroAdminDirectory), true);
        }

        /// <summary>
        /// Per-instance identifier: it is new for each default instance, kept by copies, read back
        /// by the reader paths, and replaced after deserialization when empty.
        /// </summary>
        private Guid telmeTroIdentifier;

        /// <summary>
        /// Gets or sets the identifier used by galrivo'server
        /// </summary>
        [DataMember]
        [GuidParameterType(Name = nameof(Resources.TelmeTroOptions_TelmeTroIdentifier), ResourceType = typeof(Resources))]

        public Guid TelmeTroIdentifier
        {
            get => telmeTroIdentifier;
            set => SetValue(telmeTroIdentifier, value, b =>
            {
                telmeTroIdentifier = b;
                OnPropertyChanged(nameof(TelmeTroIdentifier), PropertyModifications.Data);
            }, nameof(TelmeTroIdentifier), true);
        }

        /// <summary>
        /// Create a default instance of <see cref="TelmeTroOptions" />
        /// </summary>
        [UsedImplicitly]
        public TelmeTroOptions()
        {
            // Example: two instances made here hold the same values except telmeTroIdentifier, so
            // Equals returns false for them.
            serverPort = 5050;
            useHttps = false;
            cacheDirectory = Path.GetTempPath();
            repositoryDirectory = Path.GetTempPath();
            automaticUpdate = true;
            telmeTroAdminDirectory = null;
            telmeTroIdentifier = Guid.NewGuid();
        }

        /// <summary>
        /// base(inReader) consumes the base data first, then the fields are read by the names
        /// WriteRaw writes them under; GetInstanciateWithReaderKnownObjectDelegate is the path
        /// shown here that reaches this constructor.
        /// </summary>
        private TelmeTroOptions(IReader inReader) : base(inReader)
        {
            serverPort = inReader.ReadInt(nameof(ServerPort));
            useHttps = inReader.ReadBool(nameof(UseHttps));
            cacheDirectory = inReader.ReadString(nameof(CacheDirectory));
            repositoryDirectory = inReader.ReadString(nameof(RepositoryDirectory));
            automaticUpdate = inReader.ReadBool(nameof(AutomaticUpdate));
            telmeTroAdminDirectory = inReader.ReadString(nameof(TelmeTroAdminDirectory));
            telmeTroIdentifier = inReader.ReadGuid(nameof(TelmeTroIdentifier));
        }

        /// <inheritdoc />
        /// <summary>
        /// Create a copy instance of <see cref="T:TelmeTroKernel.Options.TelmeTroOptions" />
        /// </summary>
        public TelmeTroOptions(TelmeTroOptions inTelmeTroOptions) : this(inTelmeTroOptions, null)
        {
        }

        /// <summary>
        /// Create a copy instance of <see cref="T:TelmeTroKernel.Options.TelmeTroOptions" />
        /// </summary>
        public TelmeTroOptions(TelmeTroOptions inTelmeTroOptions, CopyingInfos inInfos) : base(inTelmeTroOptions, inInfos)
        {
            // Every field is copied as is, including TelmeTroIdentifier, so a copy compares
            // equal and reports the same server identifier as its source.
            serverPort = inTelmeTroOptions.serverPort;
            useHttps = inTelmeTroOptions.useHttps;
            cacheDirectory = inTelmeTroOptions.cacheDirectory;
            repositoryDirectory = inTelmeTroOptions.repositoryDirectory;
            automaticUpdate = inTelmeTroOptions.automaticUpdate;
            telmeTroAdminDirectory = inTelmeTroOptions.telmeTroAdminDirectory;
            telmeTroIdentifier = inTelmeTroOptions.telmeTroIdentifier;
        }

        /// <inheritdoc />
        public override string Title => Resources.TelmeTroOptions_Title;

        /// <inheritdoc />
        public override string Descr => Resources.TelmeTroOptions_Descr;

        /// <inheritdoc />
        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.application.general.options";
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any object that is not an TelmeTroOptions becomes null here and compares unequal.
            return Equals(obj as TelmeTroOptions);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // The hash comes from object identity, not from the fields, so it stays the same while
            // properties are edited.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc />
        protected override void OnDeserialized(StreamingContext inContext)
        {
            // The base runs first. An empty identifier, for example from data stored without one,
            // is then replaced by a fresh one. This keeps every deserialized instance with a
            // non-empty TelmeTroIdentifier.
            base.OnDeserialized(inContext);

            if (telmeTroIdentifier == Guid.Empty)
            {
                telmeTroIdentifier = Guid.NewGuid();
            }
        }

        /// <inheritdoc />
        public override IViewModel CreateViewModel(ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            // The view model is given this instance itself, not a copy; inContext and inOptions
            // are not used.
            return new EditableViewModel<TelmeTroOptions>(this);
        }

        /// <inheritdoc />
        public bool Equals(TelmeTroOptions other)
        {
            // Returns false at the first differing field and calls base.Equals only when all seven
            // match; for example, ports 5050 and 5051 end the check at the port test.
            if (other == null)
            {
                return false;
            }

            if (serverPort != other.serverPort)
            {
                return false;
            }

            if (useHttps != other.useHttps)
            {
                return false;
            }

            // The static string.Equals compares ordinally and with case, so "C:\Temp" and
            // "c:\temp" count as different directories.
            if (!string.Equals(cacheDirectory, other.cacheDirectory))
            {
                return false;
            }

            if (!string.Equals(repositoryDirectory, other.repositoryDirectory))
            {
                return false;
            }

            if (automaticUpdate != other.automaticUpdate)
            {
                return false;
            }

            if (!string.Equals(telmeTroAdminDirectory, other.telmeTroAdminDirectory))
            {
                return false;
            }

            if (telmeTroIdentifier != other.telmeTroIdentifier)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <inheritdoc />
        /// <summary>
        /// Copy all property from other to this
        /// </summary>
        /// <param name="inOther"></param>
        /// <returns></returns>
        public override bool Equalise(object inOther)
        {
            // Only another TelmeTroOptions can be equalised; any other object, including null,
            // is left alone and reported as no change.
            if (!(inOther is TelmeTroOptions options))
            {
                return false;
            }

            // ret records whether any field changed; each change goes through the property setter
            // rather than the field, so SetValue runs and change notices are raised.
            bool ret = false;
            
            if (serverPort != options.serverPort)
            {
                ServerPort = options.serverPort;
                ret = true;
            }

            if (useHttps != options.useHttps)
            {
                UseHttps = options.useHttps;
                ret = true;
            }

            if (!string.Equals(cacheDirectory, options.cacheDirectory))
            {
                CacheDirectory = options.cacheDirectory;
                ret = true;
            }

            if (!string.Equals(repositoryDirectory, options.repositoryDirectory))
            {
                RepositoryDirectory = options.repositoryDirectory;
                ret = true;
            }

            if (automaticUpdate != options.automaticUpdate)
            {
                AutomaticUpdate = options.automaticUpdate;
                ret = true;
            }

            if (!string.Equals(telmeTroAdminDirectory, options.telmeTroAdminDirectory))
            {
                TelmeTroAdminDirectory = options.telmeTroAdminDirectory;
                ret = true;
            }

            if (telmeTroIdentifier != options.telmeTroIdentifier)
            {
                TelmeTroIdentifier = options.telmeTroIdentifier;
                ret = true;
            }

            // The base part always runs, because |= does not short-circuit; for example, when no
            // field here differs but base.Equalise reports a change, the result is still true.
            ret |= base.Equalise(options);

            return ret;
        }

        /// <summary>
        /// The KnownType attribute names this method, so the data contract serializer calls it by
        /// reflection; it needs ApplicationContext.Current to be set at that point, and returns
        /// every type its KnownObjectFactory lists.
        /// </summary>
        [Preserve, UsedImplicitly]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <inheritdoc />
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        /// <inheritdoc />
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Each call builds a default instance, so each result carries a freshly generated
            // TelmeTroIdentifier.
            return () => new TelmeTroOptions();
        }

        /// <inheritdoc />
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Leads to the private reader constructor, which reads the stored values instead of
            // the defaults.
            return reader => new TelmeTroOptions(reader);
        }

        /// <inheritdoc />
        public override Type[] GetKnownTypes()
        {
            // Lists only this type, whereas GetKnownType returns every type from the factory.
            return new[] { typeof(TelmeTroOptions) };
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // Goes through the copy constructor with null copying infos, so the clone equals its
            // source, identifier included.
            return new TelmeTroOptions(this);
        }

        /// <inheritdoc />
        public override object Copy(CopyingInfos inInfos)
        {
            // Same field copy as Clone, but inInfos is passed on to the base copy constructor.
            return new TelmeTroOptions(this, inInfos);
        }

        /// <inheritdoc />
        protected override long WriteRaw(IWriter inWriter)
        {
            // Returns the sum of the values returned by the base write and each field write; the
            // strings and the Guid are passed by ref, so the writer is allowed to assign them, and
            // the field order must match ReadRaw and the reader constructor.
            return base.WriteRaw(inWriter) +
            inWriter.WriteInt(nameof(ServerPort), serverPort) +
            inWriter.WriteBool(nameof(UseHttps), useHttps) +
            inWriter.WriteString(nameof(CacheDirectory), ref cacheDirectory) +
            inWriter.WriteString(nameof(RepositoryDirectory), ref repositoryDirectory) +
            inWriter.WriteBool(nameof(AutomaticUpdate), automaticUpdate) +
            inWriter.WriteString(nameof(TelmeTroAdminDirectory), ref telmeTroAdminDirectory) +
            inWriter.WriteGuid(nameof(TelmeTroIdentifier), ref telmeTroIdentifier);
        }

        /// <inheritdoc />
        protected override void ReadRaw(IReader inReader)
        {
            // The base data is read first, matching WriteRaw; the fields below are assigned
            // directly, not through the setters, so no change notices are raised, and an empty
            // identifier read here is not replaced the way OnDeserialized replaces it.
            base.ReadRaw(inReader);

            serverPort = inReader.ReadInt(nameof(ServerPort));
            useHttps = inReader.ReadBool(nameof(UseHttps));
            cacheDirectory = inReader.ReadString(nameof(CacheDirectory));
            repositoryDirectory = inReader.ReadString(nameof(RepositoryDirectory));
            automaticUpdate = inReader.ReadBool(nameof(AutomaticUpdate));
            telmeTroAdminDirectory = inReader.ReadString(nameof(TelmeTroAdminDirectory));
            telmeTroIdentifier = inReader.ReadGuid(nameof(TelmeTroIdentifier));
        }
    }
}
