using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Assets;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Core;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

namespace GalriVo.Base.Storages
{
    /// <summary>
    /// Class LibraryStorageConnector. This class can not be inherited.
    /// Implements the <see cref="IStorageConnector" />
    /// </summary>
    /// <seealso cref="IStorageConnector" />
    public sealed class LibraryStorageConnector : IStorageConnector
    {
        #region Constants

        /// <summary>
        /// The file identifier
        /// </summary>
        public static readonly Guid Identifier = new Guid("558CBB3F-C3C6-4F21-B64A-1F89C34216E2");

        /// <summary>
        /// The library scheme
        /// </summary>
        private const string LibraryScheme = "lib";

        #endregion

        #region Implementation of IStorageConnector

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public Guid Id => LibraryStorageConnector.Identifier;

        /// <summary>
        /// Gets a value indicating whether this instance has configuration.
        /// </summary>
        /// <value><c>true</c> if this instance has configuration; otherwise, <c>false</c>.</value>
        public bool HasConfiguration => false;

        /// <summary>
        /// Gets the scheme.
        /// </summary>
        /// <value>The scheme.</value>
        public string Scheme => LibraryScheme;

        /// <summary>
        /// Determines whether the provided uri is valid for the current scheme.
        /// </summary>
        /// <param name="inUri">The in uri.</param>
        /// <returns><c>true</c> if [is uri valid] [the specified in URI]; otherwise, <c>false</c>.</returns>
        public bool IsUriValid(Uri inUri)
        {
            return string.Equals(inUri.Scheme, Scheme, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tries the get path from URI.
        /// </summary>
        /// <param name="inUri">The in URI.</param>
        /// <param name="outPath">The out path.</param>
        /// <returns><c>true</c> if succeeded, <c>false</c> otherwise.</returns>
        public bool TryGetPathFromUri(Uri inUri, out string outPath)
        {
            string uriStr = inUri.OriginalString.Replace(Scheme + "://", "");
            // Trailing slashes are trimmed so that the result can be parsed as a Guid by
            // GenerateStorageFile and Exists. This method always reports success, even when the
            // remaining text is not a Guid.
            outPath = uriStr.TrimEnd('/');

            return true;
        }

        /// <summary>
        /// Gets the default configuration.
        /// </summary>
        /// <returns>IStorageConnectorConfiguration.</returns>
        public IStorageConnectorConfiguration GetDefaultConfiguration()
        {
            // The connector has no configuration, so there is no default to return.
            return null;
        }

        /// <summary>
        /// Sets the configuration.
        /// </summary>
        /// <param name="inConfiguration">The in configuration.</param>
        /// <returns><c>true</c> if setting configuration succeeded , <c>false</c> otherwise.</returns>
        public bool SetConfiguration(IStorageConnectorConfiguration inConfiguration)
        {
            // Configuration is always rejected, consistent with HasConfiguration being false.
            return false;
        }

        /// <summary>
        /// Tries to connect to the storage.
        /// </summary>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns>Result.</returns>
        public bool TryToConnect(CancellationToken inCancellationToken)
        {
            // There is no remote endpoint, so connecting always succeeds.
            return true;
        }

        /// <summary>
        /// Generates the storage for the specified configuration.
        /// </summary>
        /// <param name="inConfiguration">The in configuration.</param>
        /// <returns>IStorage.</returns>
        public IStorage GenerateStorage(IStorageConfiguration inConfiguration)
        {
            // No storage instance is produced for any configuration.
            return null;
        }

        #endregion

        #region Implementation of IStorageConnectorFile

        /// <summary>
        /// Generates the storage file.
        /// </summary>
        /// <param name="inPath">The in path.</param>
        /// <returns>The storage file instance.</returns>
        public IStorageFile GenerateStorageFile(string inPath)
        {
            // Library paths are asset identifiers in Guid form. Any other text yields null instead
            // of throwing.
            if (!Guid.TryParse(inPath, out Guid assetId))
            {
                return null;
            }

            // The service is not checked for null here, unlike the other lookups. A missing
            // service throws a NullReferenceException.
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            IAsset asset = abs.GetAsset<IAsset>(assetId);

            if (asset == null)
            {
                return null;
            }

            // Only File and Material assets become storage files. Folders and other asset types
            // resolve to null.
            switch (asset.AssetType)
            {
                case AssetType.File:
                    return new LibraryStorageFile(Id, (IFileAsset) asset);
                case AssetType.Material:
                    return new LibraryMaterialStorageFile(Id, (IMaterialAsset) asset);
                default:
                    return null;
            }
        }

        /// <summary>
        /// New the storage file.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inFileName">The in file name.</param>
        /// <param name="inExt">The in ext.</param>
        /// <returns>IStorageFile.</returns>
        /// <exception cref="System.InvalidOperationException">Can not create file in library</exception>
        public IStorageFile NewStorageFile(IStorageFolder inFolder, string inFileName, string inExt)
        {
            // The library is read-only; creation always throws.
            throw new InvalidOperationException("Can not create file in library");
        }

        /// <summary>
        /// Gets the folder of file.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <returns>Folder.</returns>
        public IStorageFolder GetFolder(IStorageFile inFile)
        {
            // Library files do not expose their parent folder; null is returned for every file.
            return null;
        }

        /// <summary>
        /// Gets the URI for the specified file.
        /// </summary>
        /// <param name="inStorageFile">The in storage file.</param>
        /// <returns>File URI.</returns>
        public Uri GetUri(IStorageFile inStorageFile)
        {
            // The file path becomes the host part of the URI. Setting the port to -1 keeps any
            // port out of the produced URI.
            UriBuilder ub = new UriBuilder(inStorageFile.Path)
            {
                Scheme = Scheme,
                Port = -1
            };

            return ub.Uri;
        }

        /// <summary>
        /// Gets available file extensions.
        /// </summary>
        /// <param name="inFileExtTypesToSkip">The file ext types to skip.</param>
        /// <param name="inFileExtTypesToKeep">The file ext types to keep.</param>
        /// <returns>System.String[].</returns>
        public string[] GetAvailableFileExts(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            return ApplicationContext.Current.GetAvailableFileExts(inFileExtTypesToSkip, inFileExtTypesToKeep);
        }

        /// <summary>
        /// Gets available file extensions.
        /// </summary>
        /// <param name="inFileExtTypesToSkip">The file ext types to skip.</param>
        /// <param name="inFileExtTypesToKeep">The file ext types to keep.</param>
        /// <returns>System.String[].</returns>
        public Task<string[]> GetAvailableFileExtsAsync(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            // Extensions are computed synchronously; the task is already completed when returned.
            return Task.FromResult(GetAvailableFileExts(inFileExtTypesToSkip, inFileExtTypesToKeep));
        }

        #endregion

        #region Implementation of IStorageConnectorFolder

        /// <summary>
        /// Gets the items number.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inExtensions">The in extensions.</param>
        /// <returns>Items number.</returns>
        public int GetItemsNumber(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            // Without an assets service, counts are zero and listings are null.
            if (abs == null)
            {
                return 0;
            }
            // The folder has to be a LibraryStorageFolder; any other IStorageFolder throws an
            // InvalidCastException on this cast. The asset is fetched again by its identifier, so
            // the count reflects the service's current state, not the instance held by the folder.
            IFolderAsset asset = abs.GetAsset<IFolderAsset>(((LibraryStorageFolder) inFolder).Asset.AssetIdentifier);
            if (asset == null)
            {
                return 0;
            }
            // The count starts with every subfolder, and subfolders are never filtered by
            // extension. This matches the listing in the paged GetItems, so a page count computed
            // from this number lines up with that listing.
            int count = asset.SubFolders.Count;
            if (inExtensions == null || inExtensions.Length == 0)
            {
                // Without a filter, only File and Material assets are counted, matching the
                // unfiltered listing.
                count += asset.Assets.Count(childAsset => childAsset.AssetType == AssetType.File || childAsset.AssetType == AssetType.Material);
            }
            else
            {
                foreach (IAsset childAsset in asset.Assets)
                {
                    // Assets other than File and Material are skipped, and a Material counts as
                    // ".mat" here, the same rule the paged GetItems uses.
                    if (childAsset.AssetType != AssetType.File && childAsset.AssetType != AssetType.Material)
                    {
                        continue;
                    }
                    string childAssetExt = childAsset.AssetType == AssetType.File ? ((IFileAsset) childAsset).AssetExt : ".mat";
                    bool contained = false;
                    for (int i = 0; i < inExtensions.Length; ++i)
                    {
                        if (string.Equals(childAssetExt, inExtensions[i], StringComparison.OrdinalIgnoreCase))
                        {
                            contained = true;
                            break;
                        }
                    }
                    if (contained)
                    {
                        ++count;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Gets the items number.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inExtensions">The in extensions.</param>
        /// <returns>Items number.</returns>
        public Task<int> GetItemsNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            // The count is computed synchronously and the token is not observed.
            return Task.FromResult(GetItemsNumber(inFolder, inRecursively, inExtensions));
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <returns>Items.</returns>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return null;
            }
            IFolderAsset asset = abs.GetAsset<IFolderAsset>(((LibraryStorageFolder) inFolder).Asset.AssetIdentifier);
            if (asset == null)
            {
                return null;
            }
            // Folders come first, then File and Material assets in service order. This listing is
            // not sorted or filtered.
            List<IStorageItem> items = new List<IStorageItem>(asset.SubFolders.Count + asset.Assets.Count);
            foreach (IFolderAsset subFolder in asset.SubFolders)
            {
                items.Add(new LibraryStorageFolder(Id, subFolder));
            }
            foreach (IAsset childAsset in asset.Assets)
            {
                switch (childAsset.AssetType)
                {
                    // Asset types other than File and Material are skipped, so the array may be
                    // shorter than the reserved capacity.
                    case AssetType.File:
                        items.Add(new LibraryStorageFile(Id, (IFileAsset)childAsset));
                        break;
                    case AssetType.Material:
                        items.Add(new LibraryMaterialStorageFile(Id, (IMaterialAsset)childAsset));
                        break;
                }
            }

            return items.ToArray();
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns>Items.</returns>
        public Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            return Task.FromResult(GetItems(inFolder, inRecursively));
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inSkipRecords">The in skip records.</param>
        /// <param name="inTakeRecords">The in take records.</param>
        /// <param name="inOrderMethod">The in order method.</param>
        /// <param name="inOrderBy">The in order by.</param>
        /// <param name="inExtensions">The in extensions.</param>
        /// <returns>Items.</returns>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return null;
            }
            IFolderAsset asset = abs.GetAsset<IFolderAsset>(((LibraryStorageFolder) inFolder).Asset.AssetIdentifier);
            if (asset == null)
            {
                return null;
            }

            #region List building

            // Subfolders are always added, whatever extension filter is given, so folders count
            // toward paging even when only some file types are requested.
            List<IAsset> items = new List<IAsset>(asset.SubFolders.Count + asset.Assets.Count);

            items.AddRange(asset.SubFolders);
            // A null or empty extension list means no filtering: only File and Material assets are
            // kept, and other asset types are dropped.
            if (inExtensions == null || inExtensions.Length == 0)
            {
                foreach (IAsset childAsset in asset.Assets)
                {
                    if (childAsset.AssetType == AssetType.File || childAsset.AssetType == AssetType.Material)
                    {
                        items.Add(childAsset);
                    }
                }
            }
            else
            {
                foreach (IAsset childAsset in asset.Assets)
                {
                    // Assets other than File and Material are skipped, and a Material is compared
                    // under the extension ".mat". Only
                    // Files carry their own extension. This rule is repeated in GetItemsNumber and
                    // in the filtered GetFiles, and all three must stay in step so that counts
                    // match listings.
                    if (childAsset.AssetType != AssetType.File && childAsset.AssetType != AssetType.Material)
                    {
                        continue;
                    }
                    string childAssetExt = childAsset.AssetType == AssetType.File ? ((IFileAsset) childAsset).AssetExt : ".mat";
                    bool contained = false;
                    for (int i = 0; i < inExtensions.Length; ++i)
                    {
                        // Extensions are matched ordinally and ignoring case, so ".PNG" matches
                        // ".png". Each filter entry must include the leading dot to match.
                        if (string.Equals(childAssetExt, inExtensions[i], StringComparison.OrdinalIgnoreCase))
                        {
                            contained = true;
                            break;
                        }
                    }
                    if (contained)
                    {
                        items.Add(childAsset);
                    }
                }
            }

            #endregion

            #region Results windows

            // The slice size is the number of items left after the skip, capped at the take count.
            // For example, 10 items with skip 8 and take 5 give 10 - 8 = 2 items. With skip 12 the
            // size is -2, so null is returned.
            int numberOfItemsToTake = items.Count - inSkipRecords;
            if (numberOfItemsToTake > inTakeRecords)
            {
                numberOfItemsToTake = inTakeRecords;
            }

            // An empty or negative window returns null rather than an empty array. Callers have to
            // treat null as "no items on this page". A take count of zero or less also lands here.
            if (numberOfItemsToTake <= 0)
            {
                return null;
            }

            #endregion

            // Sorting happens only after the size check, so an out-of-range page never pays for
            // the sort. Subfolders and assets are sorted together, so folders are not kept ahead
            // of files. Only the Increasing order method sorts ascending; every other value sorts
            // descending.
            items.Sort(new AssetComparer(inOrderBy, true, inOrderMethod == StorageItemOrderMethod.Increasing));
            IStorageItem[] result = new IStorageItem[numberOfItemsToTake];
            // The window is applied to the sorted list, so the same skip and take always select
            // the same slice of the ordering. For example, 10 items with skip 4 and take 3 return
            // sorted positions 4, 5 and 6.
            for (int i = inSkipRecords, j = 0; j < numberOfItemsToTake; ++i, ++j)
            {
                IAsset item = items[i];

                switch (item.AssetType)
                {
                    case AssetType.File:
                        result[j] = new LibraryStorageFile(Id, (IFileAsset) item);
                        // continue and break both end this iteration here, so either one advances
                        // i and j together.
                        continue;
                    case AssetType.Folder:
                        result[j] = new LibraryStorageFolder(Id, (IFolderAsset) item);
                        continue;
                    case AssetType.Material:
                        result[j] = new LibraryMaterialStorageFile(Id, (IMaterialAsset) item);
                        continue;
                    // Only Folder, File and Material can reach this point with the current list
                    // building. Any other type leaves a null slot in the result array instead of
                    // shrinking it.
                    default:
                        result[j] = null;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inSkipRecords">The in skip records.</param>
        /// <param name="inTakeRecords">The in take records.</param>
        /// <param name="inOrderMethod">The in order method.</param>
        /// <param name="inOrderBy">The in order by.</param>
        /// <param name="inExtensions">The in extensions.</param>
        /// <returns>Items.</returns>
        public Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            return Task.FromResult(GetItems(inFolder, inRecursively, inSkipRecords, inTakeRecords, inOrderMethod, inOrderBy, inExtensions));
        }

        /// <summary>
        /// Gets the folders.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <returns>Folders.</returns>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return null;
            }
            IFolderAsset asset = abs.GetAsset<IFolderAsset>(((LibraryStorageFolder) inFolder).Asset.AssetIdentifier);
            if (asset == null)
            {
                return null;
            }
            // The subfolders are copied into an array, so later changes to the folder asset do not
            // alter the returned folders.
            IFolderAsset[] folders = asset.SubFolders.ToArray();
            if (folders == null)
            {
                return null;
            }
            LibraryStorageFolder[] l = new LibraryStorageFolder[folders.Length];
            for (int i = 0; i < l.Length; ++i)
            {
                l[i] = new LibraryStorageFolder(Id, folders[i]);
            }

            return l;
        }

        /// <summary>
        /// Gets the folders.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns>Folders.</returns>
        public Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            return Task.FromResult(GetFolders(inFolder, inRecursively));
        }

        /// <summary>
        /// Gets the number of folders.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <returns>Number of folders.</returns>
        public int GetFoldersNumber(IStorageFolder inFolder, bool inRecursively)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return 0;
            }
            IFolderAsset asset = abs.GetAsset<IFolderAsset>(((LibraryStorageFolder) inFolder).Asset.AssetIdentifier);
            if (asset == null)
            {
                return 0;
            }
            // A missing subfolder collection counts as zero folders.
            ICollection<IFolderAsset> folders = asset.SubFolders;
            if (folders == null)
            {
                return 0;
            }

            return folders.Count;
        }

        /// <summary>
        /// Gets the number of folders.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns>Number of folders.</returns>
        public Task<int> GetFoldersNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            return Task.FromResult(GetFoldersNumber(inFolder, inRecursively));
        }

        /// <summary>
        /// Gets the folders.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inSkipRecords">The in skip records.</param>
        /// <param name="inTakeRecords">The in take records.</param>
        /// <param name="inOrderMethod">The in order method.</param>
        /// <returns>Folders.</returns>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return null;
            }
            IFolderAsset asset = abs.GetAsset<IFolderAsset>(((LibraryStorageFolder) inFolder).Asset.AssetIdentifier);
            if (asset == null)
            {
                return null;
            }

            #region List building

            List<IFolderAsset> items = new List<IFolderAsset>(asset.SubFolders.Count);

            items.AddRange(asset.SubFolders);

            #endregion

            #region Results windows

            // The same windowing rule applies as for items. For example, 5 subfolders with skip 3
            // and take 10 give 2 folders, and skip 5 or more returns null.
            int numberOfItemsToTake = items.Count - inSkipRecords;
            if (numberOfItemsToTake > inTakeRecords)
            {
                numberOfItemsToTake = inTakeRecords;
            }

            if (numberOfItemsToTake <= 0)
            {
                return null;
            }

            #endregion

            // Folders are always ordered by name, whatever the item ordering used elsewhere. Only
            // the Increasing order method sorts ascending.
            items.Sort(new AssetComparer(StorageItemOrderBy.Name, true, inOrderMethod == StorageItemOrderMethod.Increasing));
            IStorageFolder[] result = new IStorageFolder[numberOfItemsToTake];
            // The index starts at the skip offset and moves in step with the output position.
            int index = inSkipRecords;
            for (int i = 0; i < numberOfItemsToTake; ++i)
            {
                IAsset item = items[index];

                switch (item.AssetType)
                {
                    case AssetType.Folder:
                        result[i] = new LibraryStorageFolder(Id, (IFolderAsset) item);
                        break;
                    default:
                        result[i] = null;
                        break;
                }

                ++index;
            }

            return result;
        }

        /// <summary>
        /// Gets the folders.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inSkipRecords">The in skip records.</param>
        /// <param name="inTakeRecords">The in take records.</param>
        /// <param name="inOrderMethod">The in order method.</param>
        /// <returns>Folders.</returns>
        public Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            return Task.FromResult(GetFolders(inFolder, inRecursively, inSkipRecords, inTakeRecords, inOrderMethod));
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <returns>Files.</returns>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return null;
            }
            IFolderAsset asset = abs.GetAsset<IFolderAsset>(((LibraryStorageFolder) inFolder).Asset.AssetIdentifier);
            if (asset == null)
            {
                return null;
            }
            // Only File and Material assets become files here; folders and other asset types are
            // left out.
            List<IAsset> files = new List<IAsset>(asset.Assets.Count);
            foreach (IAsset childAsset in asset.Assets)
            {
                if (childAsset.AssetType == AssetType.File || childAsset.AssetType == AssetType.Material)
                {
                    files.Add(childAsset);
                }
            }
            // A folder with no File or Material assets returns null, not an empty array.
            if (files.Count == 0)
            {
                return null;
            }
            IStorageFile[] result = new IStorageFile[files.Count];
            for (int i = 0; i < result.Length; ++i)
            {
                IAsset f = files[i];
                if (f.AssetType == AssetType.File)
                {
                    result[i] = new LibraryStorageFile(Id, (IFileAsset) f);
                }
                else if (f.AssetType == AssetType.Material)
                {
                    result[i] = new LibraryMaterialStorageFile(Id, (IMaterialAsset) f);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns>Files.</returns>
        public Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            return Task.FromResult(GetFiles(inFolder, inRecursively));
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inExtensions">The in extensions.</param>
        /// <returns>Files.</returns>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return null;
            }
            IFolderAsset asset = abs.GetAsset<IFolderAsset>(((LibraryStorageFolder) inFolder).Asset.AssetIdentifier);
            if (asset == null)
            {
                return null;
            }
            List<IAsset> files = new List<IAsset>(asset.Assets.Count);
            foreach (IAsset childAsset in asset.Assets)
            {
                if (childAsset.AssetType == AssetType.File || childAsset.AssetType == AssetType.Material)
                {
                    files.Add(childAsset);
                }
            }
            // The null return happens before extension filtering. When files exist but none match
            // the filter, the result is an empty array instead.
            if (files.Count == 0)
            {
                return null;
            }
            List<IStorageFile> result = new List<IStorageFile>(files.Count);
            for (int i = 0; i < files.Count; ++i)
            {
                IAsset f = files[i];

                // A null or empty extension list keeps every File and Material asset.
                if (inExtensions != null && inExtensions.Length != 0)
                {
                    // This uses the same ".mat" rule for non-File assets as the paged listing and
                    // the count.
                    string fExt = f.AssetType == AssetType.File ? ((IFileAsset) f).AssetExt : ".mat";
                    bool contained = false;
                    for (int j = 0; j < inExtensions.Length; ++j)
                    {
                        if (string.Equals(fExt, inExtensions[j], StringComparison.OrdinalIgnoreCase))
                        {
                            contained = true;
                            break;
                        }
                    }
                    if (!contained)
                    {
                        continue;
                    }
                }

                if (f.AssetType == AssetType.File)
                {
                    result.Add(new LibraryStorageFile(Id, (IFileAsset) f));
                }
                else if (f.AssetType == AssetType.Material)
                {
                    result.Add(new LibraryMaterialStorageFile(Id, (IMaterialAsset) f));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="inFolder">The in folder.</param>
        /// <param name="inRecursively">if set to <c>true</c> [in recursively].</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inExtensions">The in extensions.</param>
        /// <returns>Files.</returns>
        public Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            return Task.FromResult(GetFiles(inFolder, inRecursively, inExtensions));
        }

        /// <summary>
        /// Determines whether [is file exists] [the specified file path].
        /// </summary>
        /// <param name="inFile">The path.</param>
        /// <returns><c>true</c> if [is file exists] the specified file path; otherwise, <c>false</c>.</returns>
        public bool Exists(IStorageFile inFile)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return false;
            }
            // The path must parse as a Guid. Existence means only that the service returns an
            // asset for that identifier, whatever its type, so a folder identifier also counts as
            // existing.
            if (!Guid.TryParse(inFile.Path, out Guid assetId))
            {
                return false;
            }
            IAsset asset = abs.GetAsset<IAsset>(assetId);

            return asset != null;
        }

        /// <summary>
        /// Determines whether [is file exists] [the specified file path].
        /// </summary>
        /// <param name="inFile">The path.</param>
        /// <returns><c>true</c> if [is file exists] the specified file path; otherwise, <c>false</c>.</returns>
        public Task<bool> ExistsAsync(IStorageFile inFile)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return Task.FromResult(false);
            }
            // This follows the same rules as Exists. The lookup is synchronous and the result is
            // wrapped in a completed task.
            if (!Guid.TryParse(inFile.Path, out Guid assetId))
            {
                return Task.FromResult(false);
            }
            IAsset asset = abs.GetAsset<IAsset>(assetId);

            return Task.FromResult(asset != null);
        }

        /// <summary>
        /// Determines whether the specified file can be read.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inContext">The in context.</param>
        /// <returns><c>true</c> if file can be read, <c>false</c> otherwise.</returns>
        public CanReadFileResult CanReadFile(IStorageFile inFile, CanReadFileContext inContext)
        {
            // The stream is loaded in full just to probe readability, without cancellation or
            // progress. The stream may be null for non-file assets and is passed on unchanged to
            // the reader factory.
            Stream s = ReadFile(inFile, CancellationToken.None, null);
            return ApplicationContext.Current.FileReaderFactory.CanReadFile(s, inFile.ReadFileExt, inContext);
        }

        /// <summary>
        /// Determines whether the specified file can be read.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inContext">The in context.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns><c>true</c> if file can be read, <c>false</c> otherwise.</returns>
        public async Task<CanReadFileResult> CanReadFileAsync(IStorageFile inFile, CanReadFileContext inContext, CancellationToken inCancellationToken)
        {
            Stream s = await ReadFileAsync(inFile, inCancellationToken, null);
            return ApplicationContext.Current.FileReaderFactory.CanReadFile(s, inFile.ReadFileExt, inContext, inCancellationToken, null);
        }

        /// <summary>
        /// Reads the specified file.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>Stream.</returns>
        public Stream ReadFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return null;
            }

            // Only LibraryStorageFile instances can be read. A LibraryMaterialStorageFile, or any
            // other file type, gets null back, so callers must handle a null stream.
            if (!(inFile is LibraryStorageFile))
            {
                return null;
            }

            // This blocks on the asynchronous load. ConfigureAwait(false) lets the continuation
            // skip the captured context, which lowers the risk of deadlocking a UI thread that
            // calls this.
            return abs.LoadFileAsset(((LibraryStorageFile) inFile).Asset, inCancellationToken, inProgress).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Reads the file asynchronous.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>Task&lt;Stream&gt;.</returns>
        public Task<Stream> ReadFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            IAssetsService abs = ApplicationContext.Current.FindService<IAssetsService>();
            if (abs == null)
            {
                return Task.FromResult((Stream) null);
            }

            if (!(inFile is LibraryStorageFile))
            {
                return Task.FromResult((Stream) null);
            }

            // The service task is returned as is, so cancellation and faults from the load surface
            // to the awaiting caller.
            return abs.LoadFileAsset(((LibraryStorageFile) inFile).Asset, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Writes the specified file.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <returns>Stream.</returns>
        /// <exception cref="System.InvalidOperationException">Can not write file in library</exception>
        public Stream WriteFile(IStorageFile inFile)
        {
            // Writing is always refused for library files.
            throw new InvalidOperationException("Can not write file in library");
        }

        /// <summary>
        /// Writes the file asynchronous.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns>Task&lt;Stream&gt;.</returns>
        /// <exception cref="System.InvalidOperationException">Can not write file in library</exception>
        public Task<Stream> WriteFileAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            throw new InvalidOperationException("Can not write file in library");
        }

        /// <summary>
        /// Reads and open the file.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>File.</returns>
        public IFile OpenFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // The stream from ReadFile is handed to the reader factory, which receives a null
            // stream whenever ReadFile refused the file.
            Stream s = ReadFile(inFile, inCancellationToken, inProgress);
            return ApplicationContext.Current.FileReaderFactory.ReadFile(s, inFile.ReadFileExt, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Reads and open the file.
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <param name="inProgress">The in progress.</param>
        /// <returns>File.</returns>
        public async Task<IFile> OpenFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            Stream s = await ReadFileAsync(inFile, inCancellationToken, inProgress);
            return ApplicationContext.Current.FileReaderFactory.ReadFile(s, inFile.ReadFileExt, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Gets the file properties (like size, last modification...).
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <returns>File properties.</returns>
        public FileProperties GetProperties(IStorageFile inFile)
        {
            // Only LibraryStorageFile carries size and modification data. Materials, other file
            // types and files without an asset get FileProperties.Empty.
            if (!(inFile is LibraryStorageFile libraryFile) || libraryFile.Asset == null)
            {
                return FileProperties.Empty;
            }

            return new FileProperties
            {
                Size = libraryFile.Asset.AssetSize,
                LastModification = libraryFile.Asset.AssetLastModification,
            };
        }

        /// <summary>
        /// Gets the file properties (like size, last modification...).
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns>File properties.</returns>
        public Task<FileProperties> GetPropertiesAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            if (!(inFile is LibraryStorageFile libraryFile) || libraryFile.Asset == null)
            {
                return Task.FromResult(FileProperties.Empty);
            }

            return Task.FromResult(new FileProperties
            {
                Size = libraryFile.Asset.AssetSize,
                LastModification = libraryFile.Asset.AssetLastModification,
            });
        }

        /// <summary>
        /// Gets the file header (file general information).
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <returns>The file header containing file's general informations.</returns>
        public IFileHeader GetFileHeader(IStorageFile inFile)
        {
            // The header is read from a full load of the asset, without cancellation.
            Stream s = ReadFile(inFile, CancellationToken.None, null);
            return ApplicationContext.Current.FileReaderFactory.ReadFileHeader(s, inFile.ReadFileExt);
        }

        /// <summary>
        /// Gets the file header (file general information).
        /// </summary>
        /// <param name="inFile">The in file.</param>
        /// <param name="inCancellationToken">The in cancellation token.</param>
        /// <returns>The file header containing file's general informations.</returns>
        public async Task<IFileHeader> GetFileHeaderAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            Stream s = await ReadFileAsync(inFile, inCancellationToken, null);
            return ApplicationContext.Current.FileReaderFactory.ReadFileHeader(s, inFile.ReadFileExt, inCancellationToken, null);
        }

        #endregion
    }
}
