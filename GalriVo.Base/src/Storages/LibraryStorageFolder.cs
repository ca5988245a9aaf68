/*
 * Wraps a folder asset from the asset library, together with its connector identifier, as a
 * storage folder. A folder can be marked as root when it is built, which hides any parent the
 * asset still has, so browsing upward stops there. Parent folders are built as new wrappers on
 * each access, and equality ignores the root mark.
 */
using GalriVo.Base.Assets;
using GalriVo.Base.Editables;
using System;
using System.Diagnostics;

namespace GalriVo.Base.Storages
{
    [DebuggerDisplay("{LocalizedPath}")]
    public sealed class LibraryStorageFolder : LibraryStorageItem<IFolderAsset>, IStorageFolder, IStorageItem,
        IStorageConnectorIdProvider, ITitleProvider, IDescriptionProvider, IEquatable<IStorageFolder>, IEquatable<LibraryStorageFolder>
    {
        /// <summary>
        /// Set only by the constructors, and not part of equality.
        /// </summary>
        private readonly bool isRoot;

        #region Properties

        public override StorageItemType ItemType
        {
            get
            {
                return StorageItemType.Folder;
            }
        }
        /// <summary>
        /// True when the folder was marked as root or its asset has no parent folder.
        /// </summary>
        public bool IsRoot
        {
            get
            {
                return isRoot || Asset.ParentFolder == null;
            }
        }
        /// <summary>
        /// A folder marked as root returns null even if its asset has a parent, and a parent
        /// wrapper is built without the root mark, so its own parent chain stays reachable.
        /// </summary>
        public IStorageFolder ParentFolder
        {
            get
            {
                if (isRoot)
                    return null;
                var parent = Asset.ParentFolder;
                if (parent == null)
                    return null;
                return new LibraryStorageFolder(ConnectorId, parent);
            }
        }
        #endregion

        #region Constructors

        public LibraryStorageFolder(Guid inConnectorId, IFolderAsset inAsset) :
            base(inConnectorId, inAsset)
        {
            isRoot = false;
        }
        public LibraryStorageFolder(Guid inConnectorId, IFolderAsset inAsset, bool inIsRoot) :
            base(inConnectorId, inAsset)
        {
            isRoot = inIsRoot;

        }
        #endregion
        #region Methods

        public override bool Equals(object obj)
        {
            return this.Equals(obj as LibraryStorageFolder);
        }
        public override int GetHashCode()
        {
            return ConnectorId.GetHashCode() ^
                Asset.AssetIdentifier.GetHashCode();
        }
        /// <summary>
        /// Any other kind of IStorageFolder compares unequal.
        /// </summary>
        public bool Equals(IStorageFolder other)
        {
            return this.Equals(other as LibraryStorageFolder);
        }
        /// <summary>
        /// Delegates to the base comparison of item type, connector and asset identifier text.
        /// </summary>
        public bool Equals(LibraryStorageFolder other)
        {
            if (other == null)
            {
                return false;
            }
            return base.Equals(other);
        }
        #endregion
    }
}
