using System;
using GalriVo.Base.Context;
using GalriVo.Base.Storages;

namespace GalriVo.Network.Ftp
{
    /// <summary>
    /// Storage rooted at a folder of an FTP server; writable.
    /// </summary>
    public sealed class FtpStorage : Storage, IEquatable<FtpStorage>
    {
        protected override string ImageResourceName => "GalriVo.Base.Images.file.explorer.sourcenetwork";

        #region Constructors
        public FtpStorage(Guid inConnectorId, string inRootFolder, IStorageConfiguration inConfiguration)
            : base(inConnectorId, new FtpStorageFolder(inConnectorId, inRootFolder, true), inConfiguration)
        {
            IsReadOnly = false;
        }
        #endregion

        #region Methods
        public override bool Equals(IStorage other)
        {
            return Equals(other as FtpStorage);
        }

        public bool Equals(FtpStorage other)
        {
            if (other == null)
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// Finds a file under the root folder that exists on the server, through the registered connector; a
        /// file named with an extra ".png" beside it is its preview.
        /// </summary>
        public override bool TryFindStorageFile(string inPath, out IStorageFile outStorageFile)
        {
            outStorageFile = null;
            // A trailing separator keeps a sibling such as "/models2" from matching the root "/models".
            string root = string.IsNullOrEmpty(RootFolder.Path) || RootFolder.Path.EndsWith("/") ? RootFolder.Path : RootFolder.Path + "/";
            if (string.IsNullOrEmpty(inPath) || !inPath.StartsWith(root))
                return false;

            IStoragesService storagesService = ApplicationContext.Current.StoragesService;
            if (storagesService == null)
                return false;

            IStorageConnector connector = storagesService.GetConnector(ConnectorId);
            if (connector == null)
                return false;

            FtpStorageFile file = new FtpStorageFile(ConnectorId, inPath);
            if (!connector.Exists(file))
                return false;

            FtpStorageFile thumbnail = new FtpStorageFile(ConnectorId, inPath + ".png");
            outStorageFile = connector.Exists(thumbnail) ? new FtpStorageFile(ConnectorId, inPath, thumbnail) : file;
            return true;
        }
        #endregion
    }
}
