/*
 * Represents one file on the FTP server by connector id and path, deriving its name and extension
 * from that path. It can also carry a separate preview file. Equality adds a case-insensitive
 * extension check to the base item comparison.
 */
using System;
using System.Diagnostics;
using GalriVo.Base.Macros;
using GalriVo.Base.Storages;

namespace GalriVo.Network.Ftp
{
    /// <summary>
    /// File on an FTP server, with an optional preview file.
    /// </summary>
    [DebuggerDisplay("{LocalizedPath}")]
    public sealed class FtpStorageFile : FtpStorageItem, IStorageFile
    {
        #region Properties
        public override StorageItemType ItemType => StorageItemType.File;

        /// <summary>
        /// Overrides the base name to drop the extension. For example, "/models/car.obj" gives Name
        /// "car" and Ext ".obj", while the base would give "car.obj".
        /// </summary>
        public override string Name => System.IO.Path.GetFileNameWithoutExtension(Path);

        public string Ext { get; private set; }

        public string ReadFileExt => Ext;

        public IStorageFile Thumbnail { get; private set; }
        #endregion

        #region Constructors
        public FtpStorageFile(Guid inConnectorId, string inPath)
            : base(inConnectorId, inPath)
        {
            Ext = System.IO.Path.GetExtension(Path);
            Thumbnail = null;
        }

        /// <summary>
        /// The thumbnail is not compared in Equals or included in the hash, so files that differ
        /// only in their preview are equal.
        /// </summary>
        public FtpStorageFile(Guid inConnectorId, string inPath, IStorageFile inThumbnail)
            : base(inConnectorId, inPath)
        {
            Ext = System.IO.Path.GetExtension(Path);
            Thumbnail = inThumbnail;
        }
        #endregion

        #region Methods
        public override bool Equals(object obj)
        {
            return Equals(obj as FtpStorageFile);
        }

        public override int GetHashCode()
        {
            // Same formula as the base, with Ext and Thumbnail left out. Equal files share an
            // exact path, so they hash alike.
            int result = ConnectorId.GetHashCode();
            if (Path != null)
                result ^= Path.GetHashCode();
            return result;
        }

        public bool Equals(FtpStorageFile other)
        {
            if (other == null)
                return false;
            // Extensions are compared ignoring case. The base then also requires the same kind,
            // connector and exact path.
            if (!string.Equals(Ext, other.Ext, StringComparison.OrdinalIgnoreCase))
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// FTP files are not replayed by macros.
        /// </summary>
        public IMacroAction CreateMacroAction()
        {
            return null;
        }
        #endregion
    }
}
