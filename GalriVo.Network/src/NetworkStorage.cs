/*
 * Represents a writable network storage whose root is a NetworkStorageFolder built from the
 * connector id. File lookups are not resolved here but handed to the connector registered under
 * the same id in the application's storages service.
 */
using System;
using GalriVo.Base.Context;
using GalriVo.Base.Storages;
using GalriVo.Network.Ftp;

namespace GalriVo.Network
{
    public sealed class NetworkStorage : Storage
    {
        protected override string ImageResourceName => @"GalriVo.Base.Images.file.explorer.sourceserver2";

        #region Public Constructors

        public NetworkStorage(Guid inConnectorId)
            : base(inConnectorId, new NetworkStorageFolder(inConnectorId, null, true))
        {
            // Assigned after the base constructor has run, so this value replaces any the base
            // set.
            base.IsReadOnly = false;
        }

        public NetworkStorage(Guid inConnectorId, IStorageConfiguration inConfiguration)
            : base(inConnectorId, new NetworkStorageFolder(inConnectorId, null, true), inConfiguration)
        {
            base.IsReadOnly = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Any storage that is not a NetworkStorage reaches the base comparison as null.
        /// </summary>
        public override bool Equals(IStorage other)
        {
            return base.Equals(other as NetworkStorage);
        }

        public bool Equals(FtpStorage other)
        {
            if (other == null)
            {
                return false;
            }

            return base.Equals(other);
        }

        /// <summary>
        /// Returns false with a null file when there is no storages service, or when the connector
        /// for this id is missing or is not a NetworkStorageConnector; otherwise the connector's
        /// result is returned unchanged.
        /// </summary>
        public override bool TryFindStorageFile(string inPath, out IStorageFile outStorageFile)
        {
            outStorageFile = null;

            IStoragesService storagesService = ApplicationContext.Current.StoragesService;
            if (storagesService == null)
            {
                return false;
            }

            NetworkStorageConnector networkStorageConnector = storagesService.GetConnector(this.ConnectorId) as NetworkStorageConnector;
            if (networkStorageConnector == null)
            {
                return false;
            }

            return networkStorageConnector.TryFindStorageFile(inPath, out outStorageFile);
        }

        #endregion
    }
}
