/*
 * Represents a folder on local disk that may carry a root folder path limiting how far upward
 * navigation goes. IsRoot is true when the path equals that root or has no parent directory, and
 * ParentFolder steps up one level while passing the same root along, so a chain of parents stops
 * there. The display name comes from an ILocalizedFolderHelper when one is registered. Equality
 * adds the root path to the base comparison.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.UI;
using System;
using System.Diagnostics;
using System.IO;

namespace GalriVo.Base.Storages
{
    [DebuggerDisplay("{LocalizedPath}")]
    public sealed class LocalDiskStorageFolder : LocalDiskStorageItem, IStorageFolder
    {
        /// <summary>
        /// Null means no configured root, so only a disk root ends upward navigation.
        /// </summary>
        private readonly string rootFolder;
        public override StorageItemType ItemType
        {
            get { return StorageItemType.Folder; }
        }
        public string RootFolder
        {
            get { return rootFolder; }
        }
        public bool IsRoot
        {
            get
            {
                // Check is root folder or not
                if (!string.IsNullOrEmpty(rootFolder) && string.Equals(rootFolder, Path))
                    return true;
                // Check disk root
                string parentPath = System.IO.Path.GetDirectoryName(Path);
                if (string.IsNullOrEmpty(parentPath))
                    return true;
                // It is no root
                return false;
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
                // Builds a new object on each call and passes on the same root, so walking upward
                // from "C:\data\a" with root "C:\data" stops at "C:\data".
                return new LocalDiskStorageFolder(ConnectorId, path, rootFolder);
            }
        }
        public override string LocalizedName
        {
            get
            {
                // Without a helper the plain directory name is shown.
                ILocalizedFolderHelper helper = ApplicationContext.Current.FindHelper<ILocalizedFolderHelper>();
                if (helper == null)
                    return Name;
                return helper.GetLocalizedFolderName(Path);
            }
        }
        public LocalDiskStorageFolder(Guid inConnectorId, string inPath)
            : base(inConnectorId, inPath)
        {
            rootFolder = null;
        }
        public LocalDiskStorageFolder(Guid inConnectorId, string inPath, bool inIsRoot)
            : base(inConnectorId, inPath)
        {
            // A folder flagged as root becomes its own root path.
            rootFolder = inIsRoot ? inPath : null;
        }
        public LocalDiskStorageFolder(Guid inConnectorId, string inPath, string inRootFolder)
            : base(inConnectorId, inPath)
        {
            rootFolder = inRootFolder;
        }
        /// <summary>
        /// Any IStorageFolder that is not a LocalDiskStorageFolder compares unequal.
        /// </summary>
        public bool Equals(IStorageFolder other)
        {
            return Equals(other as LocalDiskStorageFolder);
        }
        public override int GetHashCode()
        {
            // Based on connector id and Path
            int result = ConnectorId.GetHashCode();
            if (Path != null)
                result ^= Path.GetHashCode();
            return result;
        }
        public bool Equals(LocalDiskStorageFolder other)
        {
            if (other == null)
                return false;
            // Two folders at the same path but with different roots are unequal; the hash ignores
            // the root, which is still consistent because equal folders hash alike.
            if (!string.Equals(rootFolder, other.rootFolder))
                return false;
            return base.Equals(other);
        }
    }
}
