/*
 * Editable connector settings that name a connector by Guid and Type, carry a settable list of
 * IStorageConfiguration entries, build the connector itself, and build storages from a given
 * connector.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;

namespace GalriVo.Base.Storages
{
    public interface IStorageConnectorConfiguration : IEditable
    {
        string StorageConnectorConfigurationDescription { get; }
        #region Property ConnectorIdentifier

        Guid ConnectorIdentifier { get; }

        #endregion Property ConnectorIdentifier
        #region Property ConnectorType

        Type ConnectorType { get; }

        #endregion Property ConnectorType
        #region Property StorageConfigurations

        /// <summary>
        /// A List rather than a read-only view, and settable, so callers can both replace it and
        /// edit it in place.
        /// </summary>
        List<IStorageConfiguration> StorageConfigurations { get; set; }
        #endregion Property StorageConfigurations

        #region Method GenerateConnector(bool)

        IStorageConnector GenerateConnector(bool inTryToConnect);

        #endregion Method GenerateConnector(bool)

        #region Method GenerateStorages(IStorageConnector)

        IEnumerable<IStorage> GenerateStorages(IStorageConnector inConnector);

        #endregion Method GenerateStorages(IStorageConnector)
    }
}
