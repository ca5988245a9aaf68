/*
 * Represents a folder on the FTP server and lets callers climb through ParentFolder until IsRoot
 * is true. The rootFolder field marks where that climb stops. It is set by the constructors, or
 * passed down from a child when a parent is built. Equality adds the root to the base item
 * comparison.
 */
using System;
using System.Diagnostics;
using GalriVo.Base.Storages;

namespace GalriVo.Network.Ftp
{
    /// <summary>
    /// Folder on an FTP server. A folder is root when it is the storage's root folder or has no parent path.
    /// </summary>
    [DebuggerDisplay("{LocalizedPath}")]
    public sealed class FtpStorageFolder : FtpStorageItem, IStorageFolder
    {
        #region Fields
        /// <summary>
        /// Null when no storage root is known. Then only a path with no directory part counts as
        /// root.
        /// </summary>
        private readonly string rootFolder;
        #endregion

        #region Properties
        public override StorageItemType ItemType => StorageItemType.Folder;

        public bool IsRoot
        {
            get
            {
                if (!string.IsNullOrEmpty(rootFolder) && string.Equals(rootFolder, Path))
                    return true;
                // A path with no directory part yields an empty or null result. For example,
                // "models" has directory name "", so it counts as root even when rootFolder is
                // set.
                return string.IsNullOrEmpty(System.IO.Path.GetDirectoryName(Path));
            }
        }

        public IStorageFolder ParentFolder
        {
            get
            {
                if (IsRoot)
                    return null;
                string path = System.IO.Path.GetDirectoryName(Path);
                if (string.IsNullOrEmpty(path))
                    return null;
                // The parent carries the same rootFolder, so IsRoot keeps testing against the
                // storage root on each step up.
                return new FtpStorageFolder(ConnectorId, path, rootFolder);
            }
        }
        #endregion

        #region Constructors
        public FtpStorageFolder(Guid inConnectorId, string inPath)
            : base(inConnectorId, inPath)
        {
            rootFolder = null;
        }

        public FtpStorageFolder(Guid inConnectorId, string inPath, bool inIsRoot)
            : base(inConnectorId, inPath)
        {
            // True records this folder's own path as the root. False leaves no root.
            rootFolder = inIsRoot ? inPath : null;
        }

        public FtpStorageFolder(Guid inConnectorId, string inPath, string inRootFolder)
            : base(inConnectorId, inPath)
        {
            rootFolder = inRootFolder;
        }
        #endregion

        #region Methods
        public bool Equals(IStorageFolder other)
        {
            return Equals(other as FtpStorageFolder);
        }

        public override int GetHashCode()
        {
            int result = ConnectorId.GetHashCode();
            if (Path != null)
                result ^= Path.GetHashCode();
            return result;
        }

        public bool Equals(FtpStorageFolder other)
        {
            if (other == null)
                return false;
            // Ordinal comparison, so the same path under different roots is unequal here. The hash
            // ignores rootFolder.
            if (!string.Equals(rootFolder, other.rootFolder))
                return false;
            return base.Equals(other);
        }
        #endregion
    }
}
