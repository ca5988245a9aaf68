/*
 * Holds the storage service's settings: a default local disk storage path and a list of storage
 * connector configurations. They appear in the options UI with a resource-based title, description
 * and image, and are edited through a generic editable view model. Both settings are set through
 * SetValue with delegates that store the value and raise a Data change. Loading handles older
 * data: binary files from before version 1.0.8 carry no default path and get the built-in one, and
 * DataContract deserialization refills an empty path the same way. Copying, equality and merging
 * cover both settings and then defer to the base options.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Options;
using GalriVo.Base.Parameters;
using GalriVo.Base.Properties;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UI.ViewModels;
using Resources = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Storages
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class StoragesServiceOptions : Options.Options, IEquatable<StoragesServiceOptions>
    {
        #region Private Members

        private string defaultLocalDiskStoragePath;

        /// <summary>
        /// The list of connector configurations that Equals and Equalise compare through
        /// ListEquals; the setter replaces the list as a whole.
        /// </summary>
        private List<IStorageConnectorConfiguration> connectorConfigurations;

        #endregion

        #region Public Properties

        [StringParameterType(Name = "StoragesServiceOptions_DefaultLocalDiskStoragePath", ResourceType = typeof(Resources), Prompt = "StoragesServiceOptions_DefaultLocalDiskStoragePath_Prompt")]
        [DataMember(EmitDefaultValue = false)]
        public string DefaultLocalDiskStoragePath
        {
            get { return defaultLocalDiskStoragePath; }
            set
            {
                this.SetValue(this.defaultLocalDiskStoragePath, value, delegate(string b)
                {
                    this.defaultLocalDiskStoragePath = b;
                    this.OnPropertyChanged("DefaultLocalDiskStoragePath", PropertyModifications.Data);
                    return;
                }, "DefaultLocalDiskStoragePath", true);
            }
        }

        [DataMember]
        public List<IStorageConnectorConfiguration> ConnectorConfigurations
        {
            get { return this.connectorConfigurations; }
            set
            {
                this.SetValue(this.connectorConfigurations, value, delegate(List<IStorageConnectorConfiguration> v)
                {
                    this.connectorConfigurations = v;
                    this.OnPropertyChanged("ConnectorConfigurations", PropertyModifications.Data);
                    return;
                }, "ConnectorConfigurations", true);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// New options start with the built-in default path and an empty connector list with room
        /// for 10 entries.
        /// </summary>
        public StoragesServiceOptions()
        {
            
            this.defaultLocalDiskStoragePath = Local3DObjectsPath;
            
            this.connectorConfigurations = new List<IStorageConnectorConfiguration>(10);
        }

        #endregion
        #region IO Constructors

        private StoragesServiceOptions(IReader inReader)
            : base(inReader)
        {
            // Data written before version 1.0.8 has no DefaultLocalDiskStoragePath entry, so the
            // built-in path is used and the next read is the connector list; from 1.0.8 on, the
            // path is read before the list, matching WriteRaw.
            if (inReader.FileVersion.IsBefore(1,0,8))
            {
                this.defaultLocalDiskStoragePath = Local3DObjectsPath;
            }
            else
            {
                this.defaultLocalDiskStoragePath = inReader.ReadString("DefaultLocalDiskStoragePath");
            }
    
            this.connectorConfigurations = inReader.ReadReadableList<IStorageConnectorConfiguration>("ConnectorConfigurations");
        }

        #endregion
        #region Copy Constructors

        public StoragesServiceOptions(StoragesServiceOptions inStoragesServiceOptions)
            : this(inStoragesServiceOptions, null)
        {

        }
        public StoragesServiceOptions(StoragesServiceOptions inStoragesServiceOptions, CopyingInfos inInfos)
            : base(inStoragesServiceOptions, inInfos)
        {
            this.defaultLocalDiskStoragePath = inStoragesServiceOptions.defaultLocalDiskStoragePath;
            // new List copies the entries into a separate list, so adding or removing connectors
            // on the copy leaves the source list untouched, though both hold the same
            // configuration objects.
            this.connectorConfigurations = new List<IStorageConnectorConfiguration>(inStoragesServiceOptions.connectorConfigurations);
        }

        #endregion

        #region Implementation of IWorkspaceOption

        public override string Title
        {
            get { return Resources.StoragesServiceOptions_Title; }
        
        }

        public override string Descr
        {
            get { return Resources.StoragesServiceOptions_Descr; }
        }

        #endregion

        protected override string GetImageResourceName()
        {
            return "GalriVo.Base.Images.file.explorer.sourceserver";
        }
        #region Overrides of Object

        public override bool Equals(Object obj)
        {
            return Equals(obj as StoragesServiceOptions);
        }

        public override int GetHashCode()
        {
            // The hash is the object's identity hash, independent of the path and the list
            // contents.
            return RuntimeHelpers.GetHashCode(this);
        }

        #endregion
        #region Overrides of Editable

        protected override void OnDeserialized(StreamingContext inContext)
        {
            base.OnDeserialized(inContext);
            
            // DataContract data may lack the path, since it is emitted only when not default; a
            // null or empty path is replaced by the built-in default after deserialization.
            if (string.IsNullOrEmpty(this.defaultLocalDiskStoragePath))
                this.defaultLocalDiskStoragePath = Local3DObjectsPath;
        }

        #endregion
        #region Overrides of IViewModelProvider

        public override IViewModel CreateViewModel(Commands.ICommandContext inContext, ViewModelCreationOptions inOptions)
        {
            // Wraps this instance itself, not a copy, in a generic editable view model.
            return new EditableViewModel<StoragesServiceOptions>(this);
        }

        #endregion
        #region Implementation of IEquatable<StoragesServiceOptions>

        /// <summary>
        /// The path is compared ordinally, the connector lists through ListEquals, and only then
        /// the base options.
        /// </summary>
        public bool Equals(StoragesServiceOptions other)
        {
            if (other == null)
                return false;

            if (!string.Equals(this.defaultLocalDiskStoragePath, other.defaultLocalDiskStoragePath, StringComparison.Ordinal))
                return false;
            if(!ConnectorConfigurations.ListEquals(other.connectorConfigurations))
                return false;

            return base.Equals(other);
        }
        #endregion
        #region IEqualisable. Overrides of Editable

        /// <summary>
        /// Each differing setting is assigned through its public setter, so it raises a change
        /// notification; the whole list from inOther is handed to the ConnectorConfigurations
        /// setter rather than merged entry by entry. base.Equalise runs even when nothing here
        /// changed, and its result is or-ed in, so the return is true if any level changed.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            var other = inOther as StoragesServiceOptions;
            if (other == null)
                return false;

            var hasChanged = false;

            if (!string.Equals(this.defaultLocalDiskStoragePath, other.defaultLocalDiskStoragePath, StringComparison.Ordinal))
            {
                this.DefaultLocalDiskStoragePath = other.defaultLocalDiskStoragePath;
                hasChanged = true;
            }

            if (!ConnectorConfigurations.ListEquals(other.connectorConfigurations))
            {
                ConnectorConfigurations = other.connectorConfigurations;
                hasChanged = true;
            }

            hasChanged |= base.Equalise(other);

            return hasChanged;
        }

        #endregion

        /// <summary>
        /// Default for the local disk storage path, kept in this class with its %USERPROFILE%
        /// placeholder unexpanded.
        /// </summary>
        public const string Local3DObjectsPath = @"%USERPROFILE%\3D Objects";

        #region Implementation of IKnownObject

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Gives the DataContract serializer every type registered in the application's
            // known-object factory.
            return Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #endregion
        #region Implementation of IKnownObject.

        private static readonly Guid TypeIdentifier = new Guid("8FDD7AA9-45A0-4F17-B4C4-ED75A99070D0");
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier; 
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () => new StoragesServiceOptions();
        }
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return reader => new StoragesServiceOptions(reader);
        }
        public override Type[] GetKnownTypes()
        {
            return new[] {typeof(StoragesServiceOptions), typeof(Data.Language)};
        }

        #endregion
        #region Implementation of ICopyable.

        public override object Clone()
        {
            return new StoragesServiceOptions(this);
        }
        public override object Copy(CopyingInfos inInfos)
        {
            return new StoragesServiceOptions(this, inInfos);
        }

        #endregion

        #region IO Methodes

        /// <summary>
        /// After the base fields, the path is written, then the connector list; both readers expect
        /// this order for data of version 1.0.8 or later.
        /// </summary>
        protected override Int64 WriteRaw(IWriter inWriter)
        {
            var bytesWritten = base.WriteRaw(inWriter);

            bytesWritten += inWriter.WriteString("DefaultLocalDiskStoragePath", ref this.defaultLocalDiskStoragePath);
            bytesWritten += inWriter.WriteWritables("ConnectorConfigurations", this.connectorConfigurations);
            
            return bytesWritten;
        }
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            // Mirrors the reader constructor: the same version test, the same default, then the
            // list.
            if (inReader.FileVersion.IsBefore(1,0,8))
            {
                this.defaultLocalDiskStoragePath = Local3DObjectsPath;
            }
            else
            {
                this.defaultLocalDiskStoragePath = inReader.ReadString("DefaultLocalDiskStoragePath");
            }
            
            this.connectorConfigurations = inReader.ReadReadableList<IStorageConnectorConfiguration>("ConnectorConfigurations");
        }
        #endregion

    }
}
