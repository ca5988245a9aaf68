/*
 * Wraps a file asset from the asset library, together with the identifier of the connector it came
 * from, as a storage file. Name, extension and thumbnail are read from the asset on each access,
 * and equality comes from the base class, which compares item type, connector and asset identifier
 * text. A macro action can be made from a file and turned back into one, with the asset looked up
 * again through the application's asset service.
 */
using GalriVo.Base.Assets;
using GalriVo.Base.Context;
using GalriVo.Base.Macros;
using System;
using System.Diagnostics;

namespace GalriVo.Base.Storages
{
    [DebuggerDisplay("{LocalizedPath}")]
    public sealed class LibraryStorageFile : LibraryStorageItem<IFileAsset>, ILibraryStorageFile, ILibraryStorageItem, IStorageItem, IStorageConnectorIdProvider, GalriVo.Base.Editables.ITitleProvider, GalriVo.Base.Editables.IDescriptionProvider, IStorageFile, IEquatable<LibraryStorageFile>
    {
        #region Properties

        public override StorageItemType ItemType
        {
            get
            {
                return StorageItemType.File;
            }
        }
        public string Ext
        {
            get
            {
                return Asset.AssetExt;
            }
        }
        public string ReadFileExt
        {
            get
            {
                return this.Ext;
            }
        }
        /// <summary>
        /// Each read builds a new wrapper around the asset's thumbnail under the same connector, or
        /// returns null when the asset has none.
        /// </summary>
        public IStorageFile Thumbnail
        {
            get
            {
                var thumb = Asset.AssetThumbnail;
                if (thumb == null)
                    return null;
                return new LibraryStorageFile(ConnectorId, thumb);
            }
        }
        #endregion

        #region Constructors

        public LibraryStorageFile(Guid inConnectorId, IFileAsset inAsset) :
            base(inConnectorId, inAsset)
        { }

        /// <summary>
        /// Rebuilds a file from a recorded macro action by fetching the asset with the action's
        /// identifier from the current application context's asset service.
        /// </summary>
        public LibraryStorageFile(LibraryStorageFileMacroAction inLibraryStorageFileMacroAction) :
            base(inLibraryStorageFileMacroAction.ConnectorId, ApplicationContext.Current.FindService<IAssetsService>().GetAsset<IFileAsset>(inLibraryStorageFileMacroAction.AssetIdentifier))
        { }
        #endregion
        #region Methods

        /// <summary>
        /// Any object that is not a LibraryStorageFile, a folder included, compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as LibraryStorageFile);
        }
        public override int GetHashCode()
        {
            return ConnectorId.GetHashCode() ^
                Asset.AssetIdentifier.GetHashCode();
        }
        /// <summary>
        /// Calls the base overload that takes a LibraryStorageItem, so two files match when
        /// connector and asset identifier text are the same.
        /// </summary>
        public bool Equals(LibraryStorageFile other)
        {
            if (other == null)
                return false;
            return base.Equals(other);
        }

        /// <summary>
        /// The action is built from this file, and the constructor above turns such an action back
        /// into a file.
        /// </summary>
        public IMacroAction CreateMacroAction()
        {
            return new LibraryStorageFileMacroAction(this);
        }

        /// <summary>
        /// The extension is appended with no separator, so a name "photo" with extension ".jpg"
        /// gives "photo.jpg"; description and tree text reuse this title.
        /// </summary>
        public override string GetTitle()
        {
            return this.Name + this.Ext;
        }

        public override string GetDescription()
        {
            return this.GetTitle();
        }
        public override string GetTreeText()
        {
            return this.GetTitle();
        }
        #endregion
    }
}
