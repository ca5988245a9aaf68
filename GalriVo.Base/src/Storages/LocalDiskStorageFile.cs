/*
 * Represents a file on local disk, identified by connector id and path, with an optional
 * thumbnail. The extension is taken from the path once, at construction. Name drops that
 * extension. Equality adds a case-insensitive extension check to the base comparison of item type,
 * connector and exact path.
 */
using GalriVo.Base.Macros;
using System;
using System.Diagnostics;
using System.IO;

namespace GalriVo.Base.Storages
{
    [DebuggerDisplay("{LocalizedPath}")]
    public sealed class LocalDiskStorageFile : LocalDiskStorageItem, IStorageFile
    {
        public override StorageItemType ItemType
        {
            get { return StorageItemType.File; }
        }
        public override string Name
        {
            // For example, "C:\docs\report.pdf" gives "report".
            get { return System.IO.Path.GetFileNameWithoutExtension(Path); }
        }
        public string Ext { get; private set; }
        public string ReadFileExt
        {
            get { return Ext; }
        }
        public IStorageFile Thumbnail { get; private set; }
        public LocalDiskStorageFile(Guid inConnectorId, string inPath)
            : base(inConnectorId, inPath)
        {
            // The extension includes its leading dot, e.g. ".pdf", and is an empty string when the
            // path has none.
            Ext = System.IO.Path.GetExtension(Path);
            Thumbnail = null;
        }
        public LocalDiskStorageFile(Guid inConnectorId, string inPath, IStorageFile inThumbnail)
            : base(inConnectorId, inPath)
        {
            Ext = System.IO.Path.GetExtension(Path);
            Thumbnail = inThumbnail;
        }
        public override bool Equals(object obj)
        {
            return Equals(obj as LocalDiskStorageFile);
        }
        /// <summary>
        /// Same formula as the base, so equal files still hash alike because the extension check
        /// only narrows equality.
        /// </summary>
        public override int GetHashCode()
        {
            // Based on connector id and Path
            int result = ConnectorId.GetHashCode();
            if (Path != null)
                result ^= Path.GetHashCode();
            return result;
        }
        public bool Equals(LocalDiskStorageFile other)
        {
            if (other == null)
                return false;
            // ".PDF" and ".pdf" count as the same; since the extension comes from the path, which
            // the base compares exactly, this check rarely decides the result.
            if (!string.Equals(Ext, other.Ext, StringComparison.OrdinalIgnoreCase))
                return false;
            return base.Equals(other);
        }
        public IMacroAction CreateMacroAction()
        {
            return null;
        }
    }
}
