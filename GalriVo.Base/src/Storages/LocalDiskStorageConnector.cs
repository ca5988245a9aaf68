/*
 * Adapts the storage-connector contract to the local file system for URIs with the file scheme,
 * and hands every disk operation to the DirectoryHelper, FileHelper and FileReaderFactory held by
 * ApplicationContext.Current. Listing calls fetch raw path arrays and wrap them as
 * LocalDiskStorageFolder and LocalDiskStorageFile objects tagged with Identifier. Each file is
 * paired with a sidecar thumbnail whose name is the file path plus .png. Paged listings sort the
 * wrapped items, either directly by path or through SortableStorageItem when size or date is
 * needed, and then copy a skip/take window out of the sorted list. Asynchronous members follow the
 * same rules as their synchronous twins, and several only wrap a synchronous result in a completed
 * task.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

namespace GalriVo.Base.Storages
{
    /// <summary>
    /// Holds no instance state: every method reads the shared ApplicationContext.Current when it
    /// runs, so results follow whichever helpers that context holds at that moment.
    /// </summary>
    public sealed class LocalDiskStorageConnector : IStorageConnector
    {
        /// <summary>
        /// Compared case-insensitively in IsUriValid and written into every URI built by GetUri.
        /// </summary>
        private const string FileScheme = "file";

        /// <summary>
        /// Fixed identity of this connector; Id returns it, and every folder and file created here,
        /// including thumbnails, is constructed with it.
        /// </summary>
        public static readonly Guid Identifier = new Guid("5FAA12C5-BE35-4EE0-A120-BFAA7BAF74DC");

        public Guid Id => Identifier;

        /// <summary>
        /// Local disk takes no settings: SetConfiguration rejects any input, and
        /// GetDefaultConfiguration returns a new LocalDiskStorageConnectorConfiguration.
        /// </summary>
        public bool HasConfiguration => false;

        public string Scheme => FileScheme;

        public bool IsUriValid(Uri inUri)
        {
            if (!String.Equals(inUri.Scheme, Scheme, StringComparison.OrdinalIgnoreCase)) return false;

            return true;
        }

        /// <summary>
        /// Reports success for every URI, even one that IsUriValid would reject, so the scheme must
        /// be checked before calling; the path comes from the GetFilePath extension.
        /// </summary>
        public bool TryGetPathFromUri(Uri inUri, out string outPath)
        {
            outPath = inUri.GetFilePath();

            return true;
        }

        public IStorageConnectorConfiguration GetDefaultConfiguration()
        {
            return new LocalDiskStorageConnectorConfiguration();
        }

        public bool SetConfiguration(IStorageConnectorConfiguration inConfiguration)
        {
            return false;
        }

        /// <summary>
        /// There is nothing to open for the local disk, so this succeeds at once without looking at
        /// the token.
        /// </summary>
        public bool TryToConnect(CancellationToken inCancellationToken)
        {
            return true;
        }

        /// <summary>
        /// The storage root is taken from the configuration's Path, and the whole configuration is
        /// passed on as well.
        /// </summary>
        public IStorage GenerateStorage(IStorageConfiguration inConfiguration)
        {
            return new LocalDiskStorage(Id, inConfiguration.Path, inConfiguration);
        }

        public IStorageFile GenerateStorageFile(string inPath)
        {
            return new LocalDiskStorageFile(Id, inPath);
        }

        /// <summary>
        /// Accepts the extension with or without its leading dot: name photo with ext jpg or with
        /// ext .jpg both give the folder path joined with photo.jpg.
        /// </summary>
        public IStorageFile NewStorageFile(IStorageFolder inFolder, string inFileName, string inExt)
        {
            string path = (inExt.StartsWith(".") ? Path.Combine(inFolder.Path, inFileName + inExt) : Path.Combine(inFolder.Path, inFileName + "." + inExt));

            return new LocalDiskStorageFile(Id, path);
        }

        /// <summary>
        /// The folder is the parent directory of the file path and is built without the root-folder
        /// argument that the listing methods pass.
        /// </summary>
        public IStorageFolder GetFolder(IStorageFile inFile)
        {
            return new LocalDiskStorageFolder(Id, Path.GetDirectoryName(inFile.Path));
        }

        /// <summary>
        /// UriBuilder parses the path, the scheme is then forced to file, and a Port of -1 makes
        /// UriBuilder leave the port out of the resulting URI.
        /// </summary>
        public Uri GetUri(IStorageFile inStorageFile)
        {
            var uriBuilder = new UriBuilder(inStorageFile.Path)
            {
                Scheme = Scheme,
                Port = -1
            };

            return uriBuilder.Uri;
        }

        public string[] GetAvailableFileExts(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            return ApplicationContext.Current.GetAvailableFileExts(inFileExtTypesToSkip, inFileExtTypesToKeep);
        }

        /// <summary>
        /// Runs GetAvailableFileExts synchronously and returns its array in an already completed
        /// task.
        /// </summary>
        public Task<string[]> GetAvailableFileExtsAsync(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            return Task.FromResult(GetAvailableFileExts(inFileExtTypesToSkip, inFileExtTypesToKeep));
        }

        /// <summary>
        /// Counts directories plus the files that CreateFiles keeps. A .png sidecar claimed by
        /// another kept file is folded into that file and not counted, and with a non-empty filter
        /// unclaimed .png files count only when .png is in the filter. A null listing, or a null
        /// part of it, adds zero.
        /// </summary>
        public int GetItemsNumber(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            var items = ApplicationContext.Current.DirectoryHelper.GetItems(inFolder.Path, inRecursively);

            var directories = items?.Directories;

            var files = items?.Files;

            int count = 0;

            if (directories != null)
            {
                count += directories.Length;
            }

            if (files != null)
            {
                var storageFiles = CreateFiles(files, inExtensions);

                if (storageFiles != null)
                {
                    count += storageFiles.Length;
                }
            }

            return count;
        }

        /// <summary>
        /// Same counting rules as GetItemsNumber, applied to the asynchronous listing.
        /// </summary>
        public async Task<int> GetItemsNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            var items = await ApplicationContext.Current.DirectoryHelper.GetItemsAsync(inFolder.Path, inRecursively);

            var directories = items?.Directories;

            var files = items?.Files;

            int count = 0;

            if (directories != null)
            {
                count += directories.Length;
            }
   
            if (files != null)
            {
                var storageFiles = CreateFiles(files, inExtensions);

                if (storageFiles != null)
                {
                    count += storageFiles.Length;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns all directories followed by all files, with no extension filter, in the order
        /// the directory helper produced them. A null or empty listing yields an empty array rather
        /// than null.
        /// </summary>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively)
        {
            // Null when the folder is not a LocalDiskStorageFolder, in which case the child
            // folders are created with a null root folder.
            var localDiskStorageFolder = inFolder as LocalDiskStorageFolder;

            var items = ApplicationContext.Current.DirectoryHelper.GetItems(inFolder.Path, inRecursively);

            var directories = items?.Directories;

            var files = items?.Files;

            // Capacity hint only; a null listing gives zero and the list grows as needed.
            var storageItems = new List<IStorageItem>(items?.Count ?? 0);

            if (directories != null)
            {
                var folders = CreateFolders(localDiskStorageFolder?.RootFolder, directories);

                if (folders != null)
                {
                    storageItems.AddRange(folders);
                }
            }

            if (files != null)
            {
                // Called without extensions, so the params array is empty and no filter applies:
                // every file is kept and every unclaimed .png is also listed on its own.
                var storageFiles = CreateFiles(files);

                if (storageFiles != null)
                {
                    storageItems.AddRange(storageFiles);
                }
            }

            return storageItems.ToArray();
        }

        /// <summary>
        /// Asynchronous twin of GetItems with the same assembly of folders and files.
        /// </summary>
        public async Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            var localDiskStorageFolder = inFolder as LocalDiskStorageFolder;

            var items = await ApplicationContext.Current.DirectoryHelper.GetItemsAsync(inFolder.Path, inRecursively);

            var directories = items?.Directories;

            var files = items?.Files;

            var storageItems = new List<IStorageItem>(items?.Count ?? 0);

            if (directories != null)
            {
                var folders = CreateFolders(localDiskStorageFolder?.RootFolder, directories);

                if (folders != null)
                {
                    storageItems.AddRange(folders);
                }
            }

            if (files != null)
            {
                var storageFiles = CreateFiles(files);

                if (storageFiles != null)
                {
                    storageItems.AddRange(storageFiles);
                }
            }

            return storageItems.ToArray();
        }

        /// <summary>
        /// Builds the full filtered set, works out how many items the window holds, sorts, then
        /// copies the window. An empty window returns null rather than an empty array.
        /// </summary>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            var localDiskStorageFolder = inFolder as LocalDiskStorageFolder;

            var items = ApplicationContext.Current.DirectoryHelper.GetItems(inFolder.Path, inRecursively);

            var directories = items?.Directories;

            var files = items?.Files;

            IStorageItem[] storageItems;

            // Path ordering needs only the wrapped items; any other ordering goes through
            // SortableStorageItem, which for files also carries size and last-modification time
            // read from disk.
            if (inOrderBy == StorageItemOrderBy.Path)
            {
                var list = new List<IStorageItem>(items?.Count ?? 0);

                if (directories != null)
                {
                    var folders = CreateFolders(localDiskStorageFolder?.RootFolder, directories);

                    if (folders != null)
                    {
                        list.AddRange(folders);
                    }
                }

                if (files != null)
                {
                    var storageFiles = CreateFiles(files, inExtensions);

                    if (storageFiles != null)
                    {
                        list.AddRange(storageFiles);
                    }
                }

                // Window size is what remains after skipping, capped at the take count. Example:
                // 10 items, skip 8, take 5 gives 10-8=2, below 5, so sorted positions 8 and 9 are
                // returned; skip 12 gives -2 and take 0 gives 0, and both return null.
                var max = list.Count - inSkipRecords;

                if (max > inTakeRecords)
                {
                    max = inTakeRecords;
                }

                // Tested before sorting, so an empty window skips the sort entirely.
                if (max <= 0) return null;

                // Sorting comes before copying, so skip and take index into the sorted order, not
                // the order the disk returned; the last argument is true for increasing order.
                list.Sort(new StorageItemComparer(StorageItemComparer.OrderBy.Path, true, inOrderMethod == StorageItemOrderMethod.Increasing));

                storageItems = new IStorageItem[max];

                // j walks the sorted list from the first kept position while k fills the result
                // from zero; because max never exceeds Count - skip, j stays in range for a
                // non-negative skip.
                for (int j = inSkipRecords, k = 0; k < max; j++, k++)
                {
                    storageItems[k] = list[j];
                }
            }
            else
            {
                // Here CreateSortableFiles reads file properties for every kept file before any
                // paging, so the cost is one property read per file even when the window is small.
                var sortableStorageItems = new List<SortableStorageItem>(items?.Count ?? 0);

                if (directories != null)
                {
                    var sortableFolders = CreateSortableFolders(localDiskStorageFolder?.RootFolder, directories);

                    if (sortableFolders != null)
                    {
                        sortableStorageItems.AddRange(sortableFolders);
                    }
                }

                if (files != null)
                {
                    var sortableFiles = CreateSortableFiles(files, inExtensions);

                    if (sortableFiles != null)
                    {
                        sortableStorageItems.AddRange(sortableFiles);
                    }
                }

                var max = sortableStorageItems.Count - inSkipRecords;

                if (max > inTakeRecords)
                {
                    max = inTakeRecords;
                }

                if (max <= 0) return null;

                // inOrderBy is passed straight to the comparer, which decides how the chosen key
                // orders the wrapped items.
                sortableStorageItems.Sort(new SortableStorageItemComparer(inOrderBy, true, inOrderMethod == StorageItemOrderMethod.Increasing));

                storageItems = new IStorageItem[max];

                for (int j = inSkipRecords, k = 0; k < max; j++, k++)
                {
                    // Only the wrapped storage item is returned; the sort keys are dropped.
                    storageItems[k] = sortableStorageItems[j].Item;
                }
            }

            return storageItems;
        }

        /// <summary>
        /// Asynchronous twin of the paged GetItems with the same window rules, including null for
        /// an empty window.
        /// </summary>
        public async Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            var localDiskStorageFolder = inFolder as LocalDiskStorageFolder;

            var items = await ApplicationContext.Current.DirectoryHelper.GetItemsAsync(inFolder.Path, inRecursively);

            var directories = items?.Directories;

            var files = items?.Files;

            IStorageItem[] storageItems;

            if (inOrderBy == StorageItemOrderBy.Path)
            {
                var list = new List<IStorageItem>(items?.Count ?? 0);

                if (directories != null)
                {
                    var folders = CreateFolders(localDiskStorageFolder?.RootFolder, directories);

                    if (folders != null)
                    {
                        list.AddRange(folders);
                    }
                }

                if (files != null)
                {
                    var storageFiles = CreateFiles(files, inExtensions);

                    if (storageFiles != null)
                    {
                        list.AddRange(storageFiles);
                    }
                }

                var max = list.Count - inSkipRecords;

                if (max > inTakeRecords)
                {
                    max = inTakeRecords;
                }

                if (max <= 0) return null;

                list.Sort(new StorageItemComparer(StorageItemComparer.OrderBy.Path, true, inOrderMethod == StorageItemOrderMethod.Increasing));

                storageItems = new IStorageItem[max];

                for (int j = inSkipRecords, k = 0; k < max; j++, k++)
                {
                    storageItems[k] = list[j];
                }
            }
            else
            {
                var sortableStorageItems = new List<SortableStorageItem>(items?.Count ?? 0);

                if (directories != null)
                {
                    var sortableFolders = CreateSortableFolders(localDiskStorageFolder?.RootFolder, directories);

                    if (sortableFolders != null)
                    {
                        sortableStorageItems.AddRange(sortableFolders);
                    }
                }

                if (files != null)
                {
                    var sortableFiles = CreateSortableFiles(files, inExtensions);

                    if (sortableFiles != null)
                    {
                        sortableStorageItems.AddRange(sortableFiles);
                    }
                }

                var max = sortableStorageItems.Count - inSkipRecords;

                if (max > inTakeRecords)
                {
                    max = inTakeRecords;
                }

                if (max <= 0) return null;

                sortableStorageItems.Sort(new SortableStorageItemComparer(inOrderBy, true, inOrderMethod == StorageItemOrderMethod.Increasing));

                storageItems = new IStorageItem[max];

                for (int j = inSkipRecords, k = 0; k < max; j++, k++)
                {
                    storageItems[k] = sortableStorageItems[j].Item;
                }
            }

            return storageItems;
        }

        /// <summary>
        /// Wraps every directory path from the helper and carries over the parent's root folder
        /// when the parent is a LocalDiskStorageFolder.
        /// </summary>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively)
        {
            var localDiskStorageFolder = inFolder as LocalDiskStorageFolder;

            var folders = ApplicationContext.Current.DirectoryHelper.GetDirectories(inFolder.Path, inRecursively);

            return CreateFolders(localDiskStorageFolder?.RootFolder, folders);
        }

        public async Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            var localDiskStorageFolder = inFolder as LocalDiskStorageFolder;

            var folders = await ApplicationContext.Current.DirectoryHelper.GetDirectoriesAsync(inFolder.Path, inRecursively);

            return CreateFolders(localDiskStorageFolder?.RootFolder, folders);
        }

        /// <summary>
        /// Builds one folder per path, in input order, all sharing the same root folder; an empty
        /// input gives an empty array.
        /// </summary>
        private static IStorageFolder[] CreateFolders(string inRootFolder, string[] inPathes)
        {
            var storageFolders = new LocalDiskStorageFolder[inPathes.Length];

            for (int i = 0; i < inPathes.Length; i++)
            {
                storageFolders[i] = new LocalDiskStorageFolder(Identifier, inPathes[i], inRootFolder);
            }

            return storageFolders;
        }

        /// <summary>
        /// Folders are wrapped with no size or date, unlike the files built by CreateSortableFiles.
        /// </summary>
        private static SortableStorageItem[] CreateSortableFolders(string inRootFolder, string[] inPathes)
        {
            var sortableStorageItems = new SortableStorageItem[inPathes.Length];

            for (int i = 0; i < inPathes.Length; i++)
            {
                sortableStorageItems[i] = new SortableStorageItem(new LocalDiskStorageFolder(Identifier, inPathes[i], inRootFolder));
            }

            return sortableStorageItems;
        }

        /// <summary>
        /// Counts directories only, with a null listing counting as zero; no folder objects are
        /// created.
        /// </summary>
        public int GetFoldersNumber(IStorageFolder inFolder, bool inRecursively)
        {
            var folders = ApplicationContext.Current.DirectoryHelper.GetDirectories(inFolder.Path, inRecursively);

            return folders?.Length ?? 0;
        }

        public async Task<int> GetFoldersNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            var folders = await ApplicationContext.Current.DirectoryHelper.GetDirectoriesAsync(inFolder.Path, inRecursively);

            return folders?.Length ?? 0;
        }

        /// <summary>
        /// Paged folder listing that is always sorted by path, with only the direction taken from
        /// inOrderMethod; an empty window returns null.
        /// </summary>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            var localDiskStorageFolder = inFolder as LocalDiskStorageFolder;

            var directories = ApplicationContext.Current.DirectoryHelper.GetDirectories(inFolder.Path, inRecursively);

            // The capacity of 50 is only a starting size; the list grows for larger directories.
            var storageFolders = new List<IStorageFolder>(50);

            if (directories != null)
            {
                var folders = CreateFolders(localDiskStorageFolder?.RootFolder, directories);

                if (folders != null)
                {
                    storageFolders.AddRange(folders);
                }
            }

            // Same window arithmetic as the paged GetItems: with 3 folders, skip 1 and take 10,
            // max is 2 and sorted positions 1 and 2 are returned.
            var max = storageFolders.Count - inSkipRecords;

            if (max > inTakeRecords)
            {
                max = inTakeRecords;
            }

            if (max <= 0) return null;

            storageFolders.Sort(new StorageItemComparer(StorageItemComparer.OrderBy.Path, true, inOrderMethod == StorageItemOrderMethod.Increasing));

            var storageItems = new IStorageFolder[max];

            for (int j = inSkipRecords, k = 0; k < max; j++, k++)
            {
                storageItems[k] = storageFolders[j];
            }

            return storageItems;
        }

        /// <summary>
        /// Asynchronous twin of the paged GetFolders with identical sorting and window rules.
        /// </summary>
        public async Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            var localDiskStorageFolder = inFolder as LocalDiskStorageFolder;

            var directories = await ApplicationContext.Current.DirectoryHelper.GetDirectoriesAsync(inFolder.Path, inRecursively);

            var storageFolders = new List<IStorageFolder>(50);

            if (directories != null)
            {
                var folders = CreateFolders(localDiskStorageFolder?.RootFolder, directories);

                if (folders != null)
                {
                    storageFolders.AddRange(folders);
                }
            }

            var max = storageFolders.Count - inSkipRecords;

            if (max > inTakeRecords)
            {
                max = inTakeRecords;
            }

            if (max <= 0) return null;

            storageFolders.Sort(new StorageItemComparer(StorageItemComparer.OrderBy.Path, true, inOrderMethod == StorageItemOrderMethod.Increasing));

            var storageItems = new IStorageFolder[max];

            for (int j = inSkipRecords, k = 0; k < max; j++, k++)
            {
                storageItems[k] = storageFolders[j];
            }

            return storageItems;
        }

        /// <summary>
        /// Unlike GetItems, a null or empty file listing returns null instead of an empty array.
        /// The unfiltered CreateFiles call lists every unclaimed .png as its own item.
        /// </summary>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively)
        {
            var files = ApplicationContext.Current.DirectoryHelper.GetFiles(inFolder.Path, inRecursively);
            if (files == null || files.Length == 0) return null;

            return CreateFiles(files);
        }

        public async Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            var files = await ApplicationContext.Current.DirectoryHelper.GetFilesAsync(inFolder.Path, inRecursively);
            if (files == null || files.Length == 0) return null;

            return CreateFiles(files);
        }

        /// <summary>
        /// Filter entries are compared with Path.GetExtension output, which includes the leading
        /// dot, so they must be written as .jpg rather than jpg; case is ignored, and an empty
        /// filter keeps everything.
        /// </summary>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            var files = ApplicationContext.Current.DirectoryHelper.GetFiles(inFolder.Path, inRecursively);
            if (files == null || files.Length == 0) return null;

            return CreateFiles(files, inExtensions);
        }

        public async Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            var files = await ApplicationContext.Current.DirectoryHelper.GetFilesAsync(inFolder.Path, inRecursively);
            if (files == null || files.Length == 0) return null;

            return CreateFiles(files, inExtensions);
        }

        /// <summary>
        /// Groups files with sidecar thumbnails in three passes: collect every .png, wrap each kept
        /// non-.png file with its matching sidecar, then add the unclaimed .png files. Example:
        /// a.jpg, a.jpg.png and c.png give a.jpg with thumbnail a.jpg.png, plus c.png as its own
        /// item and its own thumbnail; a.jpg.png is not listed separately.
        /// </summary>
        private static IStorageFile[] CreateFiles(string[] inPathes, params string[] inExtensions)
        {
            var thumbnails = new List<string>(inPathes.Length);

            for (int i = 0; i < inPathes.Length; i++)
            {
                var path = inPathes[i];

                // Every .png, whatever its name, is treated as a possible thumbnail and kept out
                // of the main pass.
                if (String.Equals(Path.GetExtension(path), ".png", StringComparison.OrdinalIgnoreCase))
                {
                    thumbnails.Add(path);
                }
            }

            var storageItems = new List<LocalDiskStorageFile>(inPathes.Length);

            // Positions in thumbnails that some file has claimed, so that the final pass does not
            // list them a second time.
            var indAdded = new List<int>(thumbnails.Count);

            for (int i = 0; i < inPathes.Length; i++)
            {
                var path = inPathes[i];

                var ext = Path.GetExtension(path);

                // .png files never become primary items in this pass, even when the filter asks
                // for .png; they can only come back in the final pass.
                if (String.Equals(ext, ".png", StringComparison.OrdinalIgnoreCase)) continue;

                if (inExtensions != null && inExtensions.Length > 0)
                {
                    bool keep = false;

                    for (int j = 0; j < inExtensions.Length; j++)
                    {
                        if (!String.Equals(ext, inExtensions[j], StringComparison.OrdinalIgnoreCase)) continue;

                        keep = true;

                        break;
                    }

                    if (!keep) continue;
                }

                // The sidecar name is the full file name plus .png, so photo.jpg pairs with
                // photo.jpg.png, not photo.png. Because both sides are lowercased and then
                // compared ignoring case, the match is case-insensitive, and FindIndex takes the
                // first match.
                var thumbnail = (path + ".png").ToLowerInvariant();

                var ind = thumbnails.FindIndex(
                    s => String.Equals(s.ToLowerInvariant(), thumbnail, StringComparison.OrdinalIgnoreCase));

                if (ind != -1)
                {
                    var thumbStorageFile = new LocalDiskStorageFile(Identifier, thumbnails[ind]);

                    var file = new LocalDiskStorageFile(Identifier, path, thumbStorageFile);

                    storageItems.Add(file);

                    indAdded.Add(ind);
                }
                else
                {
                    // With no sidecar, a file whose extension IsImageExt accepts serves as its own
                    // thumbnail; any other file gets none.
                    if (ext.IsImageExt())
                    {
                        var thumbStorageFile = new LocalDiskStorageFile(Identifier, path);

                        var file = new LocalDiskStorageFile(Identifier, path, thumbStorageFile);

                        storageItems.Add(file);
                    }
                    else
                    {
                        var file = new LocalDiskStorageFile(Identifier, path);

                        storageItems.Add(file);
                    }
                }
            }

            // Unclaimed .png files are added only when there is no filter or the filter contains
            // .png. Example: with .png as the only filter entry no other file is kept, so no
            // sidecar is claimed and every .png, a.jpg.png included, is returned on its own.
            bool includeThumbnails = true;

            if (inExtensions != null && inExtensions.Length > 0)
            {
                includeThumbnails = false;

                for (int j = 0; j < inExtensions.Length; j++)
                {
                    if (!String.Equals(".png", inExtensions[j], StringComparison.OrdinalIgnoreCase)) continue;

                    includeThumbnails = true;

                    break;
                }
            }

            if (includeThumbnails)
            {
                for (int i = 0; i < thumbnails.Count; i++)
                {
                    // Claimed sidecars are skipped; each remaining .png becomes an item that is
                    // its own thumbnail.
                    if (indAdded.Contains(i)) continue;

                    var path = thumbnails[i];

                    var thumbStorageFile = new LocalDiskStorageFile(Identifier, path);

                    var file = new LocalDiskStorageFile(Identifier, path, thumbStorageFile);

                    storageItems.Add(file);
                }
            }

            return storageItems.ToArray();
        }

        /// <summary>
        /// Applies the same pairing and filtering rules as CreateFiles, but each result also
        /// carries the size and last-modification time from FileHelper.GetProperties for sorting.
        /// </summary>
        private static SortableStorageItem[] CreateSortableFiles(string[] inPathes, params string[] inExtensions)
        {
            var thumbnails = new List<string>(inPathes.Length);

            for (int i = 0; i < inPathes.Length; i++)
            {
                var path = inPathes[i];

                if (String.Equals(Path.GetExtension(path), ".png", StringComparison.OrdinalIgnoreCase))
                {
                    thumbnails.Add(path);
                }
            }

            var sortableStorageItems = new List<SortableStorageItem>(inPathes.Length);

            var indAdded = new List<int>(thumbnails.Count);

            for (int i = 0; i < inPathes.Length; i++)
            {
                var path = inPathes[i];
                var ext = Path.GetExtension(path);

                if (String.Equals(ext, ".png", StringComparison.OrdinalIgnoreCase)) continue;

                if (inExtensions != null && inExtensions.Length > 0)
                {
                    bool keep = false;

                    for (int j = 0; j < inExtensions.Length; j++)
                    {
                        if (!String.Equals(ext, inExtensions[j], StringComparison.OrdinalIgnoreCase)) continue;

                        keep = true;

                        break;
                    }

                    if (!keep) continue;
                }

              
                var thumbnail = (path + ".png").ToLowerInvariant();

                var ind = thumbnails.FindIndex(
                    s => String.Equals(s.ToLowerInvariant(), thumbnail, StringComparison.OrdinalIgnoreCase));

                // Properties are read for the primary file, not its sidecar, so the sort keys
                // describe the file itself.
                var fileProperties = ApplicationContext.Current.FileHelper.GetProperties(path);

                if (ind != -1)
                {
                    var thumbStorageFile = new LocalDiskStorageFile(Identifier, thumbnails[ind]);

                    var file = new LocalDiskStorageFile(Identifier, path, thumbStorageFile);

                    sortableStorageItems.Add(new SortableStorageItem(file, fileProperties.Size, fileProperties.LastModification));

                    indAdded.Add(ind);
                }
                else
                {
                    if (ext.IsImageExt())
                    {
                        var thumbStorageFile = new LocalDiskStorageFile(Identifier, path);

                        var file = new LocalDiskStorageFile(Identifier, path, thumbStorageFile);

                        sortableStorageItems.Add(new SortableStorageItem(file, fileProperties.Size, fileProperties.LastModification));
                    }
                    else
                    {
                        var file = new LocalDiskStorageFile(Identifier, path);

                        sortableStorageItems.Add(new SortableStorageItem(file, fileProperties.Size, fileProperties.LastModification));
                    }
                }
            }

            bool includeThumbnails = true;

            if (inExtensions != null && inExtensions.Length > 0)
            {
                includeThumbnails = false;

                for (int j = 0; j < inExtensions.Length; j++)
                {
                    if (!String.Equals(".png", inExtensions[j], StringComparison.OrdinalIgnoreCase)) continue;

                    includeThumbnails = true;

                    break;
                }
            }

            if (includeThumbnails)
            {
                for (int i = 0; i < thumbnails.Count; i++)
                {
                    if (indAdded.Contains(i)) continue;

                    var path = thumbnails[i];

                    // Each standalone thumbnail gets its own property read here, one query per
                    // file.
                    var fileProperties = ApplicationContext.Current.FileHelper.GetProperties(path);

                    var thumbStorageFile = new LocalDiskStorageFile(Identifier, path);

                    var file = new LocalDiskStorageFile(Identifier, path, thumbStorageFile);

                    sortableStorageItems.Add(new SortableStorageItem(file, fileProperties.Size, fileProperties.LastModification));
                }
            }

            return sortableStorageItems.ToArray();
        }

        /// <summary>
        /// The existence, read, write and property calls below all pass the storage file's Path to
        /// the shared FileHelper.
        /// </summary>
        public bool Exists(IStorageFile inFile)
        {
            return ApplicationContext.Current.FileHelper.FileExists(inFile.Path);
        }

        public Task<bool> ExistsAsync(IStorageFile inFile)
        {
           return ApplicationContext.Current.FileHelper.FileExistsAsync(inFile.Path);
        }

        public CanReadFileResult CanReadFile(IStorageFile inFile, CanReadFileContext inContext)
        {
            return ApplicationContext.Current.FileReaderFactory.CanReadFile(inFile.Path, inContext);
        }

        /// <summary>
        /// The check runs synchronously and its result is wrapped in an already completed task.
        /// </summary>
        public Task<CanReadFileResult> CanReadFileAsync(IStorageFile inFile, CanReadFileContext inContext, CancellationToken inCancellationToken)
        {
            return Task.FromResult(ApplicationContext.Current.FileReaderFactory.CanReadFile(inFile.Path, inContext));
        }

        public Stream ReadFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return ApplicationContext.Current.FileHelper.FileRead(inFile.Path);
        }

        public Task<Stream> ReadFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return ApplicationContext.Current.FileHelper.FileReadAsync(inFile.Path);
        }

        /// <summary>
        /// The true argument is handed to FileHelper.FileWrite unchanged, and the asynchronous form
        /// passes the same value.
        /// </summary>
        public Stream WriteFile(IStorageFile inFile)
        {
            return ApplicationContext.Current.FileHelper.FileWrite(inFile.Path, true);
        }

        public Task<Stream> WriteFileAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            return ApplicationContext.Current.FileHelper.FileWriteAsync(inFile.Path, true);
        }

        /// <summary>
        /// Parsing is left to the reader factory, which receives the token and the progress
        /// reporter; the asynchronous form makes the same call synchronously and wraps the result.
        /// </summary>
        public IFile OpenFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return ApplicationContext.Current.FileReaderFactory.ReadFile(inFile.Path, inCancellationToken, inProgress);
        }

        public Task<IFile> OpenFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            return Task.FromResult(ApplicationContext.Current.FileReaderFactory.ReadFile(inFile.Path, inCancellationToken, inProgress));
        }

        public FileProperties GetProperties(IStorageFile inFile)
        {
            return ApplicationContext.Current.FileHelper.GetProperties(inFile.Path);
        }

        public Task<FileProperties> GetPropertiesAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            return ApplicationContext.Current.FileHelper.GetPropertiesAsync(inFile.Path);
        }

        /// <summary>
        /// This overload passes only the path, while the asynchronous form also passes the token
        /// and a null progress reporter and runs synchronously.
        /// </summary>
        public IFileHeader GetFileHeader(IStorageFile inFile)
        {
            return ApplicationContext.Current.FileReaderFactory.ReadFileHeader(inFile.Path);
        }

        public Task<IFileHeader> GetFileHeaderAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            return Task.FromResult(ApplicationContext.Current.FileReaderFactory.ReadFileHeader(inFile.Path, inCancellationToken, null));
        }
    }
}
