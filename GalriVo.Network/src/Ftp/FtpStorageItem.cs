/*
 * Identifies an FTP server item by connector id and path and gives files and folders their shared
 * naming, description and equality. Identity and display text all come from the path. Subclasses
 * supply the kind and may refine the name.
 */
using System;
using GalriVo.Base.Storages;

namespace GalriVo.Network.Ftp
{
    /// <summary>
    /// Item of an FTP server, identified by connector id and server path; two items are equal when kind,
    /// connector id and path match.
    /// </summary>
    public abstract class FtpStorageItem : IStorageItem
    {
        #region Fields
        /// <summary>
        /// Public readonly fields, exposed to the interfaces through the explicit implementations
        /// below.
        /// </summary>
        public readonly Guid ConnectorId;
        public readonly string Path;
        #endregion

        #region Properties
        public abstract StorageItemType ItemType { get; }

        Guid IStorageConnectorIdProvider.ConnectorId => ConnectorId;

        string IStorageItem.Path => Path;

        public virtual string LocalizedPath => Path;

        public virtual string PathDescription => Path;

        /// <summary>
        /// Keeps the extension. FtpStorageFile overrides this to drop it.
        /// </summary>
        public virtual string Name => System.IO.Path.GetFileName(Path);

        public virtual string LocalizedName => Name;
        #endregion

        #region Constructor
        protected FtpStorageItem(Guid inConnectorId, string inPath)
        {
            ConnectorId = inConnectorId;
            Path = inPath;
        }
        #endregion

        #region Methods
        public override bool Equals(object obj)
        {
            return Equals(obj as FtpStorageItem);
        }

        public override int GetHashCode()
        {
            // The path hash is XORed into the connector hash. A null path leaves just the
            // connector hash.
            int result = ConnectorId.GetHashCode();
            if (Path != null)
                result ^= Path.GetHashCode();
            return result;
        }

        public bool Equals(FtpStorageItem other)
        {
            if (other == null)
                return false;
            // The kind is checked first, so a file and a folder at the same path are unequal.
            if (ItemType != other.ItemType)
                return false;
            if (ConnectorId != other.ConnectorId)
                return false;
            // Ordinal and case-sensitive, so "/A" and "/a" are different items.
            if (!string.Equals(Path, other.Path))
                return false;
            return true;
        }

        public virtual string GetTitle()
        {
            // Unlike Name, which subclasses may override, this always uses the file name with its
            // extension.
            return System.IO.Path.GetFileName(Path);
        }

        public virtual string GetDescription()
        {
            return LocalizedPath;
        }

        public virtual string GetTreeText()
        {
            // By default this resolves through GetDescription to LocalizedPath, which is Path.
            return GetDescription();
        }
        #endregion
    }
}
