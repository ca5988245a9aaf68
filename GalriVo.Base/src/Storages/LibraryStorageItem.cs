/*
 * Base for the library-backed storage file and folder, pairing a library asset with the identifier
 * of the connector that exposes it. Every path, name and display string is derived from the asset:
 * the path is the asset identifier as text, and the localized and described forms repeat it unless
 * a subclass overrides them. Two items are equal when item type, connector identifier and path
 * text all match.
 */
using GalriVo.Base.Assets;
using GalriVo.Base.Editables;
using System;

namespace GalriVo.Base.Storages
{
    public abstract class LibraryStorageItem<TAsset> : ILibraryStorageItem, IStorageItem,
        IStorageConnectorIdProvider, ITitleProvider, IDescriptionProvider, IEquatable<LibraryStorageItem<TAsset>>
        where TAsset : class, IAsset
    {
        #region Fields

        /// <summary>
        /// Public read-only fields, also exposed through explicit interface properties.
        /// </summary>
        public readonly Guid ConnectorId;
        public readonly TAsset Asset;
        #endregion

        #region Properties

        public abstract StorageItemType ItemType
        {
            get;
        }

        Guid IStorageConnectorIdProvider.ConnectorId
        {
            get
            {
                return ConnectorId;
            }
        }
        IAsset ILibraryStorageItem.Asset
        {
            get
            {
                return this.Asset;
            }
        }
        /// <summary>
        /// The identifier's text is also what Equals compares, so overriding this changes equality.
        /// </summary>
        public virtual string Path
        {
            get
            {
                return this.Asset.AssetIdentifier.ToString();
            }
        }
        public virtual string LocalizedPath
        {
            get
            {
                return this.Path;
            }
        }
        public virtual string PathDescription
        {
            get
            {
                return this.Path;
            }
        }
        public virtual string Name
        {
            get
            {
                return this.Asset.AssetName;
            }
        }
        public virtual string LocalizedName
        {
            get
            {
                return this.Name;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Stores both values as given, with no null check; later property reads dereference the
        /// asset.
        /// </summary>
        protected LibraryStorageItem(Guid inConnectorId, TAsset inAsset)
        {
            this.ConnectorId = inConnectorId;
            this.Asset = inAsset;
        }
        #endregion
        #region Methods

        public override bool Equals(object obj)
        {
            return this.Equals(obj as LibraryStorageItem<TAsset>);
        }
        /// <summary>
        /// Mixes the connector identifier with the asset identifier, the same two values that
        /// Equals compares through the connector and the path text.
        /// </summary>
        public override int GetHashCode()
        {
            return ConnectorId.GetHashCode() ^
                Asset.AssetIdentifier.GetHashCode();
        }
        /// <summary>
        /// Checks run from the cheapest field to the path string; a file and a folder with the same
        /// connector and path still differ by item type.
        /// </summary>
        public bool Equals(LibraryStorageItem<TAsset> other)
        {
            if (other == null)
                return false;
            if (this.ItemType != other.ItemType)
                return false;
            if (this.ConnectorId != other.ConnectorId)
                return false;
            if (!string.Equals(this.Path, other.Path))
                return false;
            return true;
        }
        /// <summary>
        /// By default the title is the asset name, the description is the path, and the tree text
        /// follows the description; the file subclass replaces all three with name plus extension.
        /// </summary>
        public virtual string GetTitle()
        {
            return this.Name;
        }

        public virtual string GetDescription()
        {
            return this.Path;
        }
        public virtual string GetTreeText()
        {
            return this.GetDescription();
        }
        #endregion
    }
}
