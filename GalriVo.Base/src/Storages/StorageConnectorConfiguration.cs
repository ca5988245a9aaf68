/*
 * Holds the settings for one kind of storage connector, given by the type parameter, and the list
 * of storage settings served through it. The type parameter is created to build a live connector,
 * which is handed this configuration and can then try to connect; the connector then turns each
 * storage setting into a storage. The settings are serialized both as a data contract and through
 * the reader and writer interfaces under the keys "ConnectorIdentifier" and
 * "StorageConfigurations". Equality depends on the connector identifier and the storage list, and
 * the hash on the identifier alone.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UI.Views;
using GalriVo.Base.Types;
using GalriVo.Base.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Base.UI.ViewModels;
using GalriVo.Base.UndoRedo;
using GalriVo.Base.Attributes;
using System.Threading;

namespace GalriVo.Base.Storages
{
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class StorageConnectorConfiguration<TStorageConnector> :
        Editable, IStorageConnectorConfiguration
        where TStorageConnector : class, IStorageConnector, new()
    {
        #region Fields

        private Guid connectorIdentifier;
        private List<IStorageConfiguration> storageConfigurations;
        #endregion

        #region Properties

        public virtual string StorageConnectorConfigurationDescription
        {
            get
            {
                return this.Title;
            }
        }
        /// <summary>
        /// The setter is protected; changes go through SetValue with the old and new values and a
        /// callback that stores the value and raises a data change.
        /// </summary>
        [DataMember]
        public Guid ConnectorIdentifier
        {
            get
            {
                return this.connectorIdentifier;
            }
            protected set
            {
                this.SetValue(this.connectorIdentifier, value, delegate(Guid v)
                {
                    this.connectorIdentifier = v;
                    this.OnPropertyChanged("ConnectorIdentifier", PropertyModifications.Data);
                }, "ConnectorIdentifier", true);
            }
        }
        [DataMember]
        public List<IStorageConfiguration> StorageConfigurations
        {
            get
            {
                return this.storageConfigurations;
            }
            set
            {
                this.SetValue(this.storageConfigurations, value, delegate(List<IStorageConfiguration> v)
                {
                    this.storageConfigurations = v;
                    this.OnPropertyChanged("StorageConfigurations", PropertyModifications.Data);
                }, "StorageConfigurations", true);
            }
        }

        public Type ConnectorType
        {
            get
            {
                return typeof(TStorageConnector);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns null when a connector that needs settings rejects this configuration or, if
        /// asked, fails to connect. The attempt runs with no cancellation token, so it cannot be
        /// cancelled from here.
        /// </summary>
        public IStorageConnector GenerateConnector(bool inTryToConnect)
        {
            TStorageConnector connector = new TStorageConnector();
            if (connector.HasConfiguration && !connector.SetConfiguration(this))
                return null;
            if (inTryToConnect && !connector.TryToConnect(CancellationToken.None))
                return null;
            return connector;
        }
        /// <summary>
        /// This is an iterator, so no storage is generated until the result is enumerated; settings
        /// for which the connector returns null are skipped without notice.
        /// </summary>
        public IEnumerable<IStorage> GenerateStorages(IStorageConnector inConnector)
        {
            for (int i = 0; i < this.storageConfigurations.Count; i++)
            {
                var storage = inConnector.GenerateStorage(this.storageConfigurations[i]);
                if (storage != null)
                    yield return storage;
            }
        }
        #endregion

      
        /// <summary>
        /// Each new configuration gets a fresh identifier; 10 is only the list's starting capacity,
        /// not a limit.
        /// </summary>
        protected StorageConnectorConfiguration()
        {
            this.connectorIdentifier = Guid.NewGuid();
            this.storageConfigurations = new List<IStorageConfiguration>(10);
        }
        protected StorageConnectorConfiguration(params IStorageConfiguration[] inStorageConfigurations)
        {
            this.connectorIdentifier = Guid.NewGuid();
            // An explicit null array gives an empty list rather than a failure.
            this.storageConfigurations = inStorageConfigurations != null ? new List<IStorageConfiguration>(inStorageConfigurations) : new List<IStorageConfiguration>(10);
        }
        /// <summary>
        /// The only constructor besides reading that keeps a given identifier, so a connector's
        /// identity can be restored.
        /// </summary>
        protected StorageConnectorConfiguration(Guid inConnectorIdentifier, params IStorageConfiguration[] inStorageConfigurations)
        {
            this.connectorIdentifier = inConnectorIdentifier;
            this.storageConfigurations = inStorageConfigurations != null ? new List<IStorageConfiguration>(inStorageConfigurations) : new List<IStorageConfiguration>(10);
        }
        /// <summary>
        /// Reads the same keys that WriteRaw writes; a renamed key must be changed in all three
        /// places.
        /// </summary>
        protected StorageConnectorConfiguration(IReader inReader) : base(inReader)
        {
            this.connectorIdentifier = inReader.ReadGuid("ConnectorIdentifier");
            this.storageConfigurations = inReader.ReadReadableList<IStorageConfiguration>("StorageConfigurations");
        }
        /// <summary>
        /// A copy gets a new identifier, so it never equals its source. Its list is new, but it
        /// holds the same configuration objects as the original's.
        /// </summary>
        protected StorageConnectorConfiguration(StorageConnectorConfiguration<TStorageConnector> inStorageConnectorConfiguration, CopyingInfos inInfos) : base(inStorageConnectorConfiguration, inInfos)
        {
            this.connectorIdentifier = Guid.NewGuid();
            this.storageConfigurations = new List<IStorageConfiguration>(inStorageConnectorConfiguration.storageConfigurations);
        }

        public override string ToString()
        {
            return "StorageConnectorConfiguration<TStorageConnector>";
        }
        public override bool Equals(object obj)
        {
            StorageConnectorConfiguration<TStorageConnector> conf = (obj as StorageConnectorConfiguration<TStorageConnector>);
            if (conf == null)
            {
                return false;
            }
            return this.Equals(conf);
        }
        public override int GetHashCode()
        {
            // The hash follows the connector identifier, which Equals always compares.
            return this.connectorIdentifier.GetHashCode();
        }
        /// <summary>
        /// The identifier is checked first, and the storage lists are compared only when the
        /// identifiers match.
        /// </summary>
        public bool Equals(StorageConnectorConfiguration<TStorageConnector> other)
        {
            if (other == null)
            {
                return false;
            }
            if (this.connectorIdentifier != other.connectorIdentifier)
            {
                return false;
            }
            if (!this.storageConfigurations.ListEquals(other.storageConfigurations))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The KnownType attribute names this method by its string, so renaming it would break data
        /// contract serialization. It returns every type the context's known-object factory can
        /// create.
        /// </summary>
        [GalriVo.Base.Attributes.Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        public override Type[] GetKnownTypes()
        {
            return new Type[]
			{
				typeof(StorageConnectorConfiguration<TStorageConnector>)
			};
        }
        /// <summary>
        /// The base data is written first, then the two keys; the return value adds up what each
        /// write reports.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long total = base.WriteRaw(inWriter);
            total += inWriter.WriteGuid("ConnectorIdentifier", ref this.connectorIdentifier);
            total += inWriter.WriteWritables<IStorageConfiguration>("StorageConfigurations", this.storageConfigurations);
            return total;
        }
        /// <summary>
        /// Reads in the same order and under the same keys that WriteRaw writes.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);
            this.connectorIdentifier = inReader.ReadGuid("ConnectorIdentifier");
            this.storageConfigurations = inReader.ReadReadableList<IStorageConfiguration>("StorageConfigurations");
        }
    }
}
