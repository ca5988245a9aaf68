/*
 * Base for local disk files and folders. It holds an immutable connector id and path, exposes them
 * through explicit interface members, and derives the name, localized path and display texts from
 * the path. Equality needs the same item type, connector and exact path, and the hash combines
 * connector and path to match.
 */
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.UI;
using System;
using System.IO;

namespace GalriVo.Base.Storages
{
    public abstract class LocalDiskStorageItem : IStorageItem
    {
        /// <summary>
        /// Public readonly fields; the explicit interface properties below return them.
        /// </summary>
        public readonly Guid ConnectorId;
        public readonly string Path;
        public abstract StorageItemType ItemType { get; }
        Guid IStorageConnectorIdProvider.ConnectorId
        {
            get { return ConnectorId; }
        }
        string IStorageItem.Path
        {
            get { return Path; }
        }
        public virtual string LocalizedPath
        {
            get
            {
                ILocalizedFolderHelper helper = ApplicationContext.Current.FindHelper<ILocalizedFolderHelper>();
                // Without a helper this falls back to the item's name, not its full path.
                if (helper == null)
                    return Name;
                return helper.GetLocalizedFolderPath(Path);
            }
        }
        public virtual string PathDescription
        {
            get { return Path; }
        }
        public virtual string Name
        {
            // Keeps the extension; for example "C:\a\b.txt" gives "b.txt".
            get { return System.IO.Path.GetFileName(Path); }
        }
        public virtual string LocalizedName
        {
            get { return Name; }
        }
        protected LocalDiskStorageItem(Guid inConnectorId, string inPath)
        {
            ConnectorId = inConnectorId;
            Path = inPath;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as LocalDiskStorageItem);
        }
        public override int GetHashCode()
        {
            // Based on connector id and Path
            int result = ConnectorId.GetHashCode();
            // XOR of both hashes; a null path leaves only the connector's hash.
            if (Path != null)
                result ^= Path.GetHashCode();
            return result;
        }
        public bool Equals(LocalDiskStorageItem other)
        {
            if (other == null)
                return false;
            // A file and a folder at the same path never compare equal.
            if (ItemType != other.ItemType)
                return false;
            if (ConnectorId != other.ConnectorId)
                return false;
            // Paths are compared ordinally, so a difference in case makes items unequal.
            if (!string.Equals(Path, other.Path))
                return false;
            return true;
        }
        public virtual string GetTitle()
        {
            return System.IO.Path.GetFileName(Path);
        }
        public virtual string GetDescription()
        {
            return LocalizedPath;
        }
        /// <summary>
        /// The tree text goes through GetDescription to LocalizedPath, so overriding either one
        /// changes what is shown here.
        /// </summary>
        public virtual string GetTreeText()
        {
            return GetDescription();
        }
    }
}
