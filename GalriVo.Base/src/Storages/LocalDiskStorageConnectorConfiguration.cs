namespace GalriVo.Base.Storages {
    using GalriVo.Base.Commands;
    using GalriVo.Base.Editables;
    using GalriVo.Base.Properties;
    using GalriVo.Base.Types;
    using System;

    /// <summary>
    /// Data embedded in a storage connector for Local Disk
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    [global::System.Runtime.Serialization.KnownType("GetKnownType")]
    public sealed class LocalDiskStorageConnectorConfiguration : global::GalriVo.Base.Storages.StorageConnectorConfiguration<global::GalriVo.Base.Storages.LocalDiskStorageConnector> {
        /// <summary>
        /// Fixed identifier under which saved configurations are recognised; it must stay stable
        /// for existing data to load.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("8DDE76E0-D990-486C-BE28-57F492A39EC4");

        /// <summary>
        /// Instantiate a new LocalDiskStorageConnectorConfiguration object with an empty storage location name
        /// </summary>
        public LocalDiskStorageConnectorConfiguration()
            : base() {
            // Every constructor except the reader one sets the identifier to the local disk
            // connector's identifier, so copies and new instances always point at that connector.
            this.ConnectorIdentifier = global::GalriVo.Base.Storages.LocalDiskStorageConnector.Identifier;
        }

        /// <summary>
        /// Instantiate a new LocalDiskStorageConnectorConfiguration object with a storage configuration list
        /// </summary>
        public LocalDiskStorageConnectorConfiguration(params global::GalriVo.Base.Storages.IStorageConfiguration[] inStorageConfigurations)
            : base(inStorageConfigurations) {
            this.ConnectorIdentifier = global::GalriVo.Base.Storages.LocalDiskStorageConnector.Identifier;
        }

        /// <summary>
        /// LocalDiskStorageConnectorConfiguration constructor with an GalriVo.Base.RW.Serializers.IReader as parameter
        /// This is needed for known types.
        /// </summary>
        LocalDiskStorageConnectorConfiguration(GalriVo.Base.RW.Serializers.IReader inReader)
            : base(inReader) {
        }

        /// <summary>
        /// LocalDiskStorageConnectorConfiguration copy constructor.
        /// </summary>
        public LocalDiskStorageConnectorConfiguration(global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration inLocalDiskStorageConnectorConfiguration)
            : this(inLocalDiskStorageConnectorConfiguration, null) {
        }

        /// <summary>
        /// LocalDiskStorageConnectorConfiguration copy constructor with infos
        /// </summary>
        public LocalDiskStorageConnectorConfiguration(global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration inLocalDiskStorageConnectorConfiguration, CopyingInfos inInfos)
            : base(inLocalDiskStorageConnectorConfiguration, inInfos) {
            // Set again after the base copy so a copy always targets the local disk connector,
            // whatever the source held.
            this.ConnectorIdentifier = global::GalriVo.Base.Storages.LocalDiskStorageConnector.Identifier;
        }

        /// <filterpriority>1</filterpriority>
        public override string Title {
            get {
                return GalriVo.Base.Properties.Resources.LocalDiskStorageConnectorConfiguration_Title;
            }
        }

        /// <filterpriority>1</filterpriority>
        public override string Descr {
            get {
                return GalriVo.Base.Properties.Resources.LocalDiskStorageConnectorConfiguration_Descr;
            }
        }

        protected override string GetImageResourceName() {
            // Embedded resource name for the icon; renaming the resource without updating this
            // string breaks the lookup.
            return "GalriVo.Base.Images.file.explorer.sourcepc";
        }

        public override bool Equals(object obj) {
            global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration other = obj as global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration;
            if (other == null) {
                return false;
            }

            // Calls the typed overload below, which defers to the base comparison.
            return Equals(other);
        }

        public override int GetHashCode() {
            // Defers to the base hash, matching the base comparison used by Equals.
            return base.GetHashCode();
        }

        public override global::GalriVo.Base.UI.ViewModels.IViewModel CreateViewModel(global::GalriVo.Base.Commands.ICommandContext inContext, GalriVo.Base.UI.ViewModels.ViewModelCreationOptions inOptions) {
            return new global::GalriVo.Base.UI.ViewModels.EditableViewModel<global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration>(this);
        }

        public bool Equals(global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration other) {
            if (other == null) {
                return false;
            }

            return base.Equals(other);
        }

        /// <filterpriority>1</filterpriority>
        public override bool Equalise(object inOther) {
            // Returns false without changing anything when the other object is not a local disk
            // configuration.
            global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration inLocalDiskStorageConnectorConfiguration = inOther as global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration;
            if (inLocalDiskStorageConnectorConfiguration == null) {
                return false;
            }

            return base.Equalise(inLocalDiskStorageConnectorConfiguration);
        }

        /// <summary>
        /// Called by name from the KnownType attribute and must keep that exact name.
        /// </summary>
        [GalriVo.Base.Attributes.Preserve]
        static System.Collections.Generic.IEnumerable<Type> GetKnownType() {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Get LocalDiskStorageConnectorConfiguration's type identifier
        /// </summary>
        /// <returns>The type identifier</returns>
        public override Guid GetTypeIdentifier() {
            return TypeIdentifier;
        }

        /// <summary>
        /// Create an LocalDiskStorageConnectorConfiguration object from a known data.
        /// </summary>
        public override global::GalriVo.Base.Types.InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate() {
            return () => {
                return new global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration();
            };
        }

        /// <summary>
        /// Create an LocalDiskStorageConnectorConfiguration object from a known data using a GalriVo.Base.RW.Serializers.IReader.
        /// </summary>
        public override global::GalriVo.Base.Types.InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate() {
            return (GalriVo.Base.RW.Serializers.IReader reader) => {
                return new global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration(reader);
            };
        }

        /// <summary>
        /// List LocalDiskStorageConnectorConfiguration's known types
        /// </summary>
        /// <returns>This LocalDiskStorageConnectorConfiguration's known types</returns>
        public override Type[] GetKnownTypes() {
            return new Type[]
            {
                typeof(global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration),
            };
        }

        /// <summary>
        /// Copy this LocalDiskStorageConnectorConfiguration.
        /// </summary>
        /// <returns>The clone</returns>
        public override object Clone() {
            return new global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration(this);
        }

        /// <summary>
        /// Copy this LocalDiskStorageConnectorConfiguration.
        /// </summary>
        /// <param name="inInfos">Copying informations providing links to already copied objects</param>
        /// <returns>The clone</returns>
        public override object Copy(CopyingInfos inInfos) {
            return new global::GalriVo.Base.Storages.LocalDiskStorageConnectorConfiguration(this, inInfos);
        }
    }
}
