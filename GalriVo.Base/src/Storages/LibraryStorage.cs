/*
 * Exposes one library asset as a storage. The base storage gets a root LibraryStorageFolder built
 * on the asset, and the name, title, description and tree text all come from the asset's name.
 * File lookup takes a path that must be the text of a Guid. It searches the asset's tree
 * depth-first for an asset with that identifier and wraps a match as a LibraryStorageFile or a
 * LibraryMaterialStorageFile, depending on the asset's type.
 */
using System;

using GalriVo.Base.Assets;
using Resources = GalriVo.Base.Properties.Resources;

namespace GalriVo.Base.Storages
{
    public sealed class LibraryStorage : Storage
    {
        #region Public members

        public readonly ILibraryAsset LibraryAsset;

        public override string Name
        {
            get { return LibraryAsset.AssetName; }
        }

        protected override string ImageResourceName
        {
            get { return "GalriVo.Base.Images.file.explorer.sourcelib"; }
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Uses the library connector's identifier and takes the system flag from the asset itself,
        /// so inLibraryAsset must not be null on this path.
        /// </summary>
        public LibraryStorage(ILibraryAsset inLibraryAsset)
            : this(LibraryStorageConnector.Identifier, inLibraryAsset, inLibraryAsset.IsSystem)
        {
        }

        public LibraryStorage(Guid inConnectorId, ILibraryAsset inLibraryAsset, bool inIsSystem)
            : base(inConnectorId, new LibraryStorageFolder(inConnectorId, inLibraryAsset, true), inIsSystem)
        {
            LibraryAsset = inLibraryAsset;
        }

        #endregion

        #region Implementation of Equatable<LibraryStorage>

        public override bool Equals(IStorage other)
        {
            return Equals(other as LibraryStorage);
        }
        public bool Equals(LibraryStorage other)
        {
            if (other == null)
                return false;
            // Both operands are interface-typed, so this compares references: two storages over
            // distinct asset objects are unequal before the base comparison is even reached.
            if (LibraryAsset != other.LibraryAsset)
                return false;
            return base.Equals(other);
        }

        #endregion

        public override bool IsLibrary(out LibraryContentType outContentType)
        {
            outContentType = LibraryAsset.ContentType;
            return true;
        }

        public override bool TryFindStorageFile(string inPath, out IStorageFile outStorageFile)
        {
            outStorageFile = null;

            if (LibraryAsset == null)
                return false;

            // The path is the asset identifier as text; for example "library/file.obj" fails to
            // parse, and the lookup returns false without searching.
            if (!Guid.TryParse(inPath, out var identifier))
                return false;

            if (!TryFind(identifier, LibraryAsset, out var fileAsset))
                return false;

            // Only File and Material assets become storage files; a found asset of any other type
            // still yields false with outStorageFile null.
            if (fileAsset.AssetType == AssetType.File)
            {
                outStorageFile = new LibraryStorageFile(ConnectorId, (IFileAsset)fileAsset);
                return true;
            }
            if (fileAsset.AssetType == AssetType.Material)
            {
                outStorageFile = new LibraryMaterialStorageFile(ConnectorId, (IMaterialAsset)fileAsset);
                return true;
            }

            return false;
        }

        #region Private Methodes

        /// <summary>
        /// Checks every asset directly in inFolder before descending, then recurses into subfolders
        /// in order, so the first match wins; an identifier held both by a top-level asset and a
        /// nested one resolves to the top-level one.
        /// </summary>
        private static bool TryFind(Guid inIdentitifer, IFolderAsset inFolder, out IAsset outFileAsset)
        {
            outFileAsset = null;
            foreach (var asset in inFolder.Assets)
            {
                if (asset.AssetIdentifier == inIdentitifer)
                {
                    outFileAsset = asset;
                    return true;
                }
            }

            foreach (var subFolder in inFolder.SubFolders)
            {
                if (TryFind(inIdentitifer, subFolder, out outFileAsset))
                    return true;
            }

            return false;
        }

        #endregion
        #region IStorageLabel

        public override String GetTitle()
        {
            return Name;
        }

        public override String GetDescription()
        {
            return Name;
        }

        public override String GetTreeText()
        {
            return Name;
        }

        #endregion



    }
}
