/*
 * Exposes an FTP server as a storage backend: it turns server listings into folder and file
 * objects, pages and sorts them, and hands out read and write streams for single files. The host,
 * login and stored password are set by SetConfiguration or the internal constructor, and every
 * network call reads them. Each listing, existence or property call opens its own FtpClient,
 * connects, runs one request and disposes the client, so no connection outlives a call. Listings
 * are mapped by CreateFolders and CreateFiles, or by their sortable variants when paging by a key
 * other than name. In those methods each non-PNG file is paired with a sidecar "<name>.png"
 * thumbnail when one exists.
 */
using FluentFTP;
using GalriVo.Base.Comparers;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.Storages;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Network.Ftp
{
    /// <summary>
    /// Represents a connector for FTP protocol
    /// </summary>
   public sealed class FtpStorageConnector : IStorageConnector
    {
        /// <summary>
        /// Specifies the ftp scheme
        /// </summary>
        private const string                FtpScheme = "ftp";

        /// <summary>
        /// Stores the identifier
        /// </summary>
        private Guid                        identifier;

        /// <summary>
        /// Stores the host
        /// </summary>
        private string                      host;

        /// <summary>
        /// Stores the login
        /// </summary>
        private string                      login;

        /// <summary>
        /// Stores the password hash
        /// </summary>
        private string                      encryptedPwd;
        
        /// <inheritdoc/>
        public Guid Id
        {
            // Returns the identifier given at construction or by the last successful
            // SetConfiguration; the folder and file objects built here carry the same value.
            get { return identifier; }
        }

        /// <inheritdoc/>
        public bool HasConfiguration
        {
            // Reports that this connector takes a configuration, which GetDefaultConfiguration
            // supplies and SetConfiguration applies.
            get { return true; }
        }

        /// <inheritdoc/>
        public string Scheme
        {
            // The constant "ftp", compared case-insensitively in IsUriValid and used as the scheme
            // of URIs built by GetUri.
            get { return FtpScheme; }
        }

        /// <inheritdoc/>
        public bool IsUriValid(Uri inUri)
        {
            // The scheme match ignores case, so "FTP" is accepted as well as "ftp".
            if (!string.Equals(inUri.Scheme, Scheme, StringComparison.OrdinalIgnoreCase))
                return false;

            // The URI host must equal the configured host, ignoring case; while host is still null
            // (public constructor, no configuration applied) no URI passes this test.
            if (!string.Equals(inUri.Host, host, StringComparison.OrdinalIgnoreCase))
                return false;

            // Port, user info and path are not checked: any URI with a matching scheme and host is
            // accepted.
            return true;
        }

        /// <inheritdoc/>
        public bool TryGetPathFromUri(Uri inUri, out string outPath)
        {
            // The path is taken from the URI by GetFilePath without further checks, and the method
            // reports success in every case.
            outPath = inUri.GetFilePath();
            return true;
        }

        /// <inheritdoc/>
        public IStorageConnectorConfiguration GetDefaultConfiguration()
        {
            // Returns a new configuration object; none of this connector's current field values
            // are passed to it.
            return new FtpStorageConnectorConfiguration();
        }

        /// <inheritdoc/>
        public bool SetConfiguration(IStorageConnectorConfiguration inConfiguration)
        {
            // Any other configuration type is rejected with false and leaves all four fields
            // unchanged.
            if (inConfiguration is FtpStorageConnectorConfiguration ftpConfiguration == false)
                return false;

            // The identifier is replaced as well, so objects built after this call carry the
            // configured id rather than the one chosen by the constructor.
            identifier      = ftpConfiguration.ConnectorIdentifier;
            host            = ftpConfiguration.Host;
            login           = ftpConfiguration.Login;
            // The password is kept in its stored form and passed through Decrypt each time a
            // client or stream is created.
            encryptedPwd    = ftpConfiguration.EncryptedPwd;
            return true;
        }

        /// <inheritdoc/>
        public bool TryToConnect(CancellationToken inCancellationToken)
        {
            // A connection counts as usable only if the server both connects and accepts the
            // login: Connect throws FtpAuthenticationException when the login is refused. The
            // client is disposed in either case.
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                return ftp.IsConnected;
            }
        }

        /// <inheritdoc/>
        public IStorage GenerateStorage(IStorageConfiguration inConfiguration)
        {
            // The storage receives this connector's Id, the configuration's path and the whole
            // configuration object.
            return new FtpStorage(Id, inConfiguration.Path, inConfiguration);
        }

        /// <summary>
        /// Creates a new instance of <see cref="FtpStorageConnector"/>
        /// </summary>
        public FtpStorageConnector() : this(Guid.NewGuid(), null, null, null)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="FtpStorageConnector"/>
        /// </summary>
        internal FtpStorageConnector(Guid inIdentifier, string inHost, string inLogin, string inEncryptedPwd)
        {
            // The public constructor passes null for host, login and password, so they stay null
            // until SetConfiguration succeeds.
            identifier      = inIdentifier;
            host            = inHost;
            login           = inLogin;
            encryptedPwd    = inEncryptedPwd;
        }

        /// <inheritdoc/>
        public string[] GetAvailableFileExts(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            // Extension lists come from the application-wide context, not from the server; no FTP
            // connection is made.
            return ApplicationContext.Current.GetAvailableFileExts(inFileExtTypesToSkip, inFileExtTypesToKeep);
        }

        /// <inheritdoc/>
        public Task<string[]> GetAvailableFileExtsAsync(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            // Wraps the synchronous result in a completed task; no I/O happens.
            return Task.FromResult(GetAvailableFileExts(inFileExtTypesToSkip, inFileExtTypesToKeep));
        }

        /// <inheritdoc/>
        public IStorageFile GenerateStorageFile(string inPath)
        {
            // Builds the file object from the path alone; the server is not contacted and the file
            // need not exist.
            return new FtpStorageFile(Id, inPath);
        }

        /// <inheritdoc/>
        public IStorageFile NewStorageFile(IStorageFolder inFolder, string inFileName, string inExt)
        {
            // Accepts the extension with or without its leading dot: ("photo", "jpg") and
            // ("photo", ".jpg") both give "photo.jpg" under the folder path. Path.Combine inserts
            // the local platform's separator.
            string path = inExt.StartsWith(".")
                ? Path.Combine(inFolder.Path, inFileName + inExt)
                : Path.Combine(inFolder.Path, inFileName + "." + inExt);
            return new FtpStorageFile(Id, path);
        }

        /// <inheritdoc/>
        public IStorageFolder GetFolder(IStorageFile inFile)
        {
            // The folder is the parent part of the file path as Path.GetDirectoryName returns it
            // on the local platform; no server call is made.
            return new FtpStorageFolder(Id, Path.GetDirectoryName(inFile.Path));
        }

        /// <inheritdoc/>
        public Uri GetUri(IStorageFile inStorageFile)
        {
            // The URI carries only scheme, configured host and file path; login and password are
            // not placed in it and no explicit port is set.
            UriBuilder uriBuilder = new UriBuilder(Scheme, host);
            uriBuilder.Path = inStorageFile.Path;
            return uriBuilder.Uri;
        }

        /// <inheritdoc/>
         public int GetItemsNumber(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
         {
            // One listing of the folder, recursive when asked; FtpListOption.Auto is used for a
            // plain listing.
            FtpListItem[] values = null;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                values = ftp.GetListing(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto);
            }

            // A null listing counts as zero items.
            if (values == null)
                return 0;

            // Every directory is counted; the extension filter applies only to files.
            int res = 0;
            for (int i = 0; i < values.Length; i++)
            {
                FtpListItem item = values[i];
                if (item.Type == FtpFileSystemObjectType.Directory)
                    res++;
            }

            // Files are counted from CreateFiles, so the count matches GetFiles with the same
            // extensions: PNGs used as thumbnails are not counted alone. Example: "a.jpg",
            // "a.jpg.png", "b.png" and one folder with no filter give 1 folder + 2 files = 3.
            IStorageFile[] files = CreateFiles(values, inExtensions);
            if (files != null)
                res += files.Length;

            return res;
        }

        /// <inheritdoc/>
        public async Task<int> GetItemsNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            FtpListItem[] values = null;
            using (FtpClient client = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                // Same counting as GetItemsNumber; connect and listing here honour the
                // cancellation token.
                await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                values = await client.GetListingAsync(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto, inCancellationToken).ConfigureAwait(false);
            }

            if (values == null)
                return 0;

            int res = 0;
            for (int i = 0; i < values.Length; i++)
            {
                FtpListItem item = values[i];
                if (item.Type == FtpFileSystemObjectType.Directory)
                    res++;
            }

            IStorageFile[] files = CreateFiles(values, inExtensions);
            if (files != null)
                res += files.Length;

            return res;
        }

        /// <inheritdoc/>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively)
        {
            // The whole listing is mapped with no filter, sort or paging.
            FtpListItem[] values = null;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                values = ftp.GetListing(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto);
            }

            // A null listing gives null rather than an empty array.
            if (values == null)
                return null;

            // Folders come first, then files, each in listing order; 50 is only the initial
            // capacity.
            List<IStorageItem> items = new List<IStorageItem>(50);
            items.AddRange(CreateFolders(values));
            // No extensions are passed, so params yields an empty array and no filter applies;
            // standalone PNGs are included too.
            items.AddRange(CreateFiles(values));
            return items.ToArray();
        }

        /// <inheritdoc/>
        public async Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            FtpListItem[] values = null;
            using (FtpClient client = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                // Same mapping as the synchronous GetItems, with a cancellable connect and
                // listing.
                await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                values = await client.GetListingAsync(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto, inCancellationToken).ConfigureAwait(false);
            }

            if (values == null)
                return null;

            List<IStorageItem> items = new List<IStorageItem>(50);
            items.AddRange(CreateFolders(values));
            items.AddRange(CreateFiles(values));
            return items.ToArray();
        }

        /// <inheritdoc/>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            FtpListItem[] values = null;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                values = ftp.GetListing(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto);
            }

            // A null listing gives null.
            if (values == null)
                return null;
            
            // Sorting by name works on the items themselves; any other key needs size and
            // modification time, which only the sortable wrappers carry.
            if (inOrderBy == StorageItemOrderBy.Name)
            {
                List<IStorageItem> items = new List<IStorageItem>(50);
                items.AddRange(CreateFolders(values));
                items.AddRange(CreateFiles(values, inExtensions));

                // Items to return are those left after skipping, capped at inTakeRecords. Example:
                // 10 items, skip 4, take 3 gives min(6, 3) = 3, so sorted positions 4, 5 and 6;
                // skip 12 gives -2 and null is returned.
                int counter = items.Count - inSkipRecords;
                if (counter > inTakeRecords)
                    counter = inTakeRecords;

                // Null, not an empty array, when nothing remains or inTakeRecords is zero or less.
                if (counter <= 0)
                    return null;

                // The full list is sorted before the window is copied, so skip and take refer to
                // positions in sorted order; the last comparer argument is true only for
                // Increasing.
                items.Sort(new StorageItemComparer(StorageItemComparer.OrderBy.Name, true, inOrderMethod == StorageItemOrderMethod.Increasing));

                IStorageItem[] result = new IStorageItem[counter];
                // Copies consecutive sorted items starting at index inSkipRecords.
                int index = inSkipRecords;
                for (int i = 0; i < counter; i++)
                {
                    result[i] = items[index];
                    index++;
                }

                return result;
            }
            else
            {
                // Each wrapper holds the size and modification time taken from the listing entry,
                // so the comparer can order by them without extra server calls.
                List<SortableStorageItem> items = new List<SortableStorageItem>(50);
                items.AddRange(CreateSortableFolders(values));
                items.AddRange(CreateSortableFiles(values, inExtensions));

                int counter = items.Count - inSkipRecords;
                if (counter > inTakeRecords)
                    counter = inTakeRecords;

                if (counter <= 0)
                    return null;

                // inOrderBy is handed to the comparer unchanged.
                items.Sort(new SortableStorageItemComparer(inOrderBy, true, inOrderMethod == StorageItemOrderMethod.Increasing));

                IStorageItem[] result = new IStorageItem[counter];
                int index = inSkipRecords;
                for (int i = 0; i < counter; i++)
                {
                    // Only the wrapped item is returned; the size and time carried for sorting are
                    // dropped.
                    result[i] = items[index].Item;
                    index++;
                }

                return result;
            }
        }

        /// <inheritdoc/>
        public async Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken , int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            FtpListItem[] values = null;
            using (FtpClient client = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                // Same paging and sorting as the synchronous overload; connect and listing honour
                // the cancellation token.
                await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                values = await client.GetListingAsync(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto, inCancellationToken).ConfigureAwait(false);
            }

            if (values == null)
                return null;

            if (values == null)
                return null;

            if (inOrderBy == StorageItemOrderBy.Name)
            {
                List<IStorageItem> items = new List<IStorageItem>(50);
                items.AddRange(CreateFolders(values));
                items.AddRange(CreateFiles(values, inExtensions));

                // Same skip and take arithmetic as above: the remainder after skipping, capped at
                // inTakeRecords, with null when it is zero or less.
                int counter = items.Count - inSkipRecords;
                if (counter > inTakeRecords)
                    counter = inTakeRecords;

                if (counter <= 0)
                    return null;

                items.Sort(new StorageItemComparer(StorageItemComparer.OrderBy.Name, true, inOrderMethod == StorageItemOrderMethod.Increasing));

                IStorageItem[] result = new IStorageItem[counter];
                int index = inSkipRecords;
                for (int i = 0; i < counter; i++)
                {
                    result[i] = items[index];
                    index++;
                }

                return result;
            }
            else
            {
                List<SortableStorageItem> items = new List<SortableStorageItem>(50);
                items.AddRange(CreateSortableFolders(values));
                items.AddRange(CreateSortableFiles(values, inExtensions));

                int counter = items.Count - inSkipRecords;
                if (counter > inTakeRecords)
                    counter = inTakeRecords;

                if (counter <= 0)
                    return null;

                items.Sort(new SortableStorageItemComparer(inOrderBy, true, inOrderMethod == StorageItemOrderMethod.Increasing));

                IStorageItem[] result = new IStorageItem[counter];
                int index = inSkipRecords;
                for (int i = 0; i < counter; i++)
                {
                    result[i] = items[index].Item;
                    index++;
                }

                return result;
            }
        }

        /// <inheritdoc/>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively)
        {
            FtpListItem[] values = null;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                values = ftp.GetListing(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto);
            }
            // CreateFolders returns null for a null listing, otherwise an array of the directory
            // entries only.
            return CreateFolders(values);
        }

        /// <inheritdoc/>
        public async Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            FtpListItem[] values = null;
            using (FtpClient client = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                values = await client.GetListingAsync(inFolder.Path,  inRecursively ? FtpListOption.Recursive : FtpListOption.Auto, inCancellationToken).ConfigureAwait(false);
            }
            // Same as GetFolders with a cancellable connect and listing.
            return CreateFolders(values);
        }

        /// <inheritdoc/>
        public int GetFoldersNumber(IStorageFolder inFolder, bool inRecursively)
        {
            FtpListItem[] values = null;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                values = ftp.GetListing(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto);
            }
            // CountFolders returns 0 for a null listing.
            return CountFolders(values);
        }

        /// <inheritdoc/>
        public async Task<int> GetFoldersNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            FtpListItem[] values = null;
            using (FtpClient client = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                values = await client.GetListingAsync(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto, inCancellationToken).ConfigureAwait(false);
            }
            return CountFolders(values);
        }

        /// <inheritdoc/>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            FtpListItem[] values = null;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                values = ftp.GetListing(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto);
            }

            if (values == null)
                return null;

            List<IStorageFolder> folders = new List<IStorageFolder>(50);
            folders.AddRange(CreateFolders(values));

            // Same skip and take arithmetic as GetItems. Example: 5 folders with skip 5 give 0 and
            // null is returned.
            int counter = folders.Count - inSkipRecords;
            if (counter > inTakeRecords)
                counter = inTakeRecords;

            if (counter <= 0)
                return null;

            // Folders are ordered by name only; this overload has no order key parameter.
            folders.Sort(new StorageItemComparer(StorageItemComparer.OrderBy.Name, true, inOrderMethod == StorageItemOrderMethod.Increasing));

            IStorageFolder[] result = new IStorageFolder[counter];
            int index = inSkipRecords;
            for (int i = 0; i < counter; i++)
            {
                result[i] = folders[index];
                index++;
            }

            return result;
        }

        /// <inheritdoc/>
        public async Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            FtpListItem[] values = null;
            using (FtpClient client = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                // Same paging as the synchronous GetFolders, with a cancellable connect and
                // listing.
                await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                values = await client.GetListingAsync(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto, inCancellationToken).ConfigureAwait(false);
            }

            if (values == null)
                return null;

            if (values == null)
                return null;

            List<IStorageFolder> folders = new List<IStorageFolder>(50);
            folders.AddRange(CreateFolders(values));

            int counter = folders.Count - inSkipRecords;
            if (counter > inTakeRecords)
                counter = inTakeRecords;

            if (counter <= 0)
                return null;

            folders.Sort(new StorageItemComparer(StorageItemComparer.OrderBy.Name, true, inOrderMethod == StorageItemOrderMethod.Increasing));

            IStorageFolder[] result = new IStorageFolder[counter];
            int index = inSkipRecords;
            for (int i = 0; i < counter; i++)
            {
                result[i] = folders[index];
                index++;
            }

            return result;
        }

        /// <summary>
        /// Count the number of (drives/folders) from array 
        /// </summary>
        private int CountFolders(FtpListItem[] inPathes)
        {
            // A null listing counts as zero.
            if (inPathes == null)
                return 0;

            int counter = 0;
            for (int i = 0; i < inPathes.Length; i++)
            {
                // Only entries of type Directory count; files and links are skipped.
                if (inPathes[i].Type == FtpFileSystemObjectType.Directory)
                    counter++;
            }
            return counter;
        }

        /// <summary>
        /// Create a list of (drives/folders) from array 
        /// </summary>
        private IStorageFolder[] CreateFolders(FtpListItem[] inPathes)
        {
            // Null in gives null out, unlike CountFolders, which gives 0.
            if (inPathes == null)
                return null;

            // The first pass counts directories so the result array is allocated at its exact
            // size; the second pass fills it.
            int counter = 0;
            for (int i = 0; i < inPathes.Length; i++)
            {
                FtpListItem item = inPathes[i];
                if (item.Type == FtpFileSystemObjectType.Directory)
                {
                    counter++;
                }
            }

            IStorageFolder[] items = new FtpStorageFolder[counter];
            counter = 0;
            for (int i = 0; i < inPathes.Length; i++)
            {
                FtpListItem item = inPathes[i];
                if (item.Type == FtpFileSystemObjectType.Directory)
                {
                    // The folder path is the entry's full name from the listing.
                    items[counter++] = new FtpStorageFolder(identifier, inPathes[i].FullName);
                }
            }
            return items;
        }

        /// <summary>
        /// Create a list of (drives/folders) from array 
        /// </summary>
        private SortableStorageItem[] CreateSortableFolders(FtpListItem[] inPathes)
        {
            if (inPathes == null)
                return null;

            int counter = 0;
            for (int i = 0; i < inPathes.Length; i++)
            {
                FtpListItem item = inPathes[i];
                if (item.Type == FtpFileSystemObjectType.Directory)
                {
                    counter++;
                }
            }

            SortableStorageItem[] items = new SortableStorageItem[counter];
            counter = 0;
            for (int i = 0; i < inPathes.Length; i++)
            {
                FtpListItem item = inPathes[i];
                if (item.Type == FtpFileSystemObjectType.Directory)
                {
                    // Only the folder is passed to the wrapper; no size or time from the listing
                    // is given for folders.
                    items[counter++] = new SortableStorageItem(new FtpStorageFolder(identifier, inPathes[i].FullName));
                }
            }
            return items;
        }

        /// <inheritdoc/>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively)
        {
            FtpListItem[] values = null;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                values = ftp.GetListing(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto);
            }
            // No extension filter is passed, so every file and unpaired PNG is returned.
            return CreateFiles(values);
        }

        /// <inheritdoc/>
        public async Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            FtpListItem[] values = null;
            using (FtpClient client = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                values = await client.GetListingAsync(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto, inCancellationToken).ConfigureAwait(false); ;
            }
            return CreateFiles(values);
        }

        /// <inheritdoc/>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            FtpListItem[] values = null;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                values = ftp.GetListing(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto);
            }
            // Filter entries are compared with Path.GetExtension, which keeps the dot, so they
            // must look like ".jpg"; "jpg" matches nothing.
            return CreateFiles(values, inExtensions);
        }

        /// <inheritdoc/>
        public async Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            FtpListItem[] values = null;
            using (FtpClient client = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                values = await client.GetListingAsync(inFolder.Path, inRecursively ? FtpListOption.Recursive : FtpListOption.Auto, inCancellationToken).ConfigureAwait(false);
            }
            return CreateFiles(values, inExtensions);
        }
        
        /// <summary>
        /// Create a list of file from file array 
        /// </summary>
        private IStorageFile[] CreateFiles(FtpListItem[] inPathes, params string[] inExtensions)
        {
            // Null in gives null out.
            if (inPathes == null)
                return null;

            // The first pass collects every PNG file path as a candidate thumbnail.
            List<string> thumbnailPaths = new List<string>(inPathes.Length);
            for (int i = 0; i < inPathes.Length; i++)
            {
                FtpListItem path = inPathes[i];
                if (path.Type == FtpFileSystemObjectType.File)
                {
                    string realPath = path.FullName;
                    if (string.Equals(Path.GetExtension(realPath), ".png", StringComparison.OrdinalIgnoreCase))
                        thumbnailPaths.Add(realPath);
                }
            }

            List<FtpStorageFile> items = new List<FtpStorageFile>(inPathes.Length);
            List<int> usedThumbnailIndices = new List<int>(thumbnailPaths.Count);
            for (int i = 0; i < inPathes.Length; i++)
            {
                FtpListItem path = inPathes[i];
                if (path.Type == FtpFileSystemObjectType.File)
                {
                    string realPath = path.FullName;
                    string ext = Path.GetExtension(realPath);
                    // PNGs are skipped here; they reach the result only through the final loop,
                    // either as another file's thumbnail or as standalone entries.
                    if (!string.Equals(ext, ".png", StringComparison.OrdinalIgnoreCase))
                    {
                        // Null or empty means keep every file; otherwise the extension must equal
                        // one entry, ignoring case.
                        if (inExtensions != null && inExtensions.Length > 0)
                        {
                            bool match = false;
                            for (int j = 0; j < inExtensions.Length; j++)
                            {
                                if (string.Equals(ext, inExtensions[j], StringComparison.OrdinalIgnoreCase))
                                {
                                    match = true;
                                    break;
                                }
                            }
                            if (!match)
                                continue;
                        }

                        // A sidecar thumbnail is the full path with ".png" appended, e.g.
                        // "/pics/a.jpg" gives "/pics/a.jpg.png"; the search ignores case, so
                        // "/pics/A.JPG.png" also matches.
                        string thumbnail = (realPath + ".png").ToLowerInvariant();
                        int thumbnailIndex = thumbnailPaths.FindIndex(delegate (string s) { return string.Compare(s.ToLowerInvariant(), thumbnail, StringComparison.OrdinalIgnoreCase) == 0; });
                        if (thumbnailIndex != -1)
                        {
                            // The matched PNG becomes the thumbnail, and its index is recorded so
                            // the final loop does not add it again as a file.
                            items.Add(new FtpStorageFile(identifier, realPath, new FtpStorageFile(identifier, thumbnailPaths[thumbnailIndex])));
                            usedThumbnailIndices.Add(thumbnailIndex);
                        }
                        else if (ext.IsImageExt())
                        {
                            // With no sidecar but an image extension, the file serves as its own
                            // thumbnail.
                            items.Add(new FtpStorageFile(identifier, realPath, new FtpStorageFile(identifier, realPath)));
                        }
                        else
                            items.Add(new FtpStorageFile(identifier, realPath));
                    }
                }
            }

            // Leftover PNGs are added only when there is no filter or the filter includes ".png",
            // so a filtered listing holds no PNGs the caller did not ask for.
            bool checkPngExtension = true;
            if (inExtensions != null && inExtensions.Length > 0)
            {
                checkPngExtension = false;
                for (int i = 0; i < inExtensions.Length; i++)
                {
                    if (string.Equals(".png", inExtensions[i], StringComparison.OrdinalIgnoreCase))
                    {
                        checkPngExtension = true;
                        break;
                    }
                }
            }

            if (checkPngExtension)
            {
                for (int i = 0; i < thumbnailPaths.Count; i++)
                {
                    // PNGs not claimed as thumbnails appear as standalone files with themselves as
                    // thumbnail. Example: filter {".png"} with "a.jpg" and "a.jpg.png": a.jpg is
                    // filtered out, so a.jpg.png is never marked used and is returned on its own.
                    if (!usedThumbnailIndices.Contains(i))
                        items.Add(new FtpStorageFile(identifier, thumbnailPaths[i], new FtpStorageFile(identifier, thumbnailPaths[i])));
                }
            }

            // Order is non-PNG files in listing order, then leftover PNGs in listing order.
            return items.ToArray();
        }

        /// <summary>
        /// Create a list of file from file array 
        /// </summary>
        private SortableStorageItem[] CreateSortableFiles(FtpListItem[] inPathes, params string[] inExtensions)
        {
            if (inPathes == null)
                return null;

            // Whole listing entries are kept for PNGs, not only paths, so leftover PNGs can carry
            // their own size and time.
            List<FtpListItem> thumbnailPaths = new List<FtpListItem>(inPathes.Length);
            for (int i = 0; i < inPathes.Length; i++)
            {
                FtpListItem path = inPathes[i];
                if (path.Type == FtpFileSystemObjectType.File)
                {
                    string realPath = path.FullName;
                    if (string.Equals(Path.GetExtension(realPath), ".png", StringComparison.OrdinalIgnoreCase))
                        thumbnailPaths.Add(path);
                }
            }

            List<SortableStorageItem> items = new List<SortableStorageItem>(inPathes.Length);
            List<int> usedThumbnailIndices = new List<int>(thumbnailPaths.Count);
            for (int i = 0; i < inPathes.Length; i++)
            {
                FtpListItem path = inPathes[i];
                if (path.Type == FtpFileSystemObjectType.File)
                {
                    string realPath = path.FullName;
                    string ext = Path.GetExtension(realPath);
                    if (!string.Equals(ext, ".png", StringComparison.OrdinalIgnoreCase))
                    {
                        if (inExtensions != null && inExtensions.Length > 0)
                        {
                            bool match = false;
                            for (int j = 0; j < inExtensions.Length; j++)
                            {
                                if (string.Equals(ext, inExtensions[j], StringComparison.OrdinalIgnoreCase))
                                {
                                    match = true;
                                    break;
                                }
                            }
                            if (!match)
                                continue;
                        }

                        string thumbnail = (realPath + ".png").ToLowerInvariant();
                        int thumbnailIndex = thumbnailPaths.FindIndex(delegate (FtpListItem s) { return string.Compare(s.FullName.ToLowerInvariant(), thumbnail, StringComparison.OrdinalIgnoreCase) == 0; });
                        if (thumbnailIndex != -1)
                        {
                            // Size and time are those of the main file, not of its thumbnail.
                            items.Add(new SortableStorageItem(new FtpStorageFile(identifier, realPath, new FtpStorageFile(identifier, thumbnailPaths[thumbnailIndex].FullName)), path.Size, path.Modified));
                            usedThumbnailIndices.Add(thumbnailIndex);
                        }
                        else if (ext.IsImageExt())
                        {
                            items.Add(new SortableStorageItem(new FtpStorageFile(identifier, realPath, new FtpStorageFile(identifier, realPath)), path.Size, path.Modified));
                        }
                        else
                            items.Add(new SortableStorageItem(new FtpStorageFile(identifier, realPath), path.Size, path.Modified));
                    }
                }
            }

            bool checkPngExtension = true;
            if (inExtensions != null && inExtensions.Length > 0)
            {
                checkPngExtension = false;
                for (int i = 0; i < inExtensions.Length; i++)
                {
                    if (string.Equals(".png", inExtensions[i], StringComparison.OrdinalIgnoreCase))
                    {
                        checkPngExtension = true;
                        break;
                    }
                }
            }

            if (checkPngExtension)
            {
                for (int i = 0; i < thumbnailPaths.Count; i++)
                {
                    // Leftover PNG wrappers use the PNG's own size and modification time.
                    if (!usedThumbnailIndices.Contains(i))
                        items.Add(new SortableStorageItem(new FtpStorageFile(identifier, thumbnailPaths[i].FullName, new FtpStorageFile(identifier, thumbnailPaths[i].FullName)), thumbnailPaths[i].Size, thumbnailPaths[i].Modified));
                }
            }

            return items.ToArray();
        }

        /// <inheritdoc/>
        public bool Exists(IStorageFile inFile)
        {
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                // Answers for the path on the server, over a connection opened for this call only.
                return ftp.FileExists(inFile.Path);
            }
        }

        /// <inheritdoc/>
        public async Task<bool> ExistsAsync(IStorageFile inFile)
        {
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                // Takes no cancellation token, so connect and check run to completion.
                await ftp.ConnectAsync().ConfigureAwait(false);
                return await ftp.FileExistsAsync(inFile.Path).ConfigureAwait(false);
            }
        }
        
        /// <inheritdoc/>
        public CanReadFileResult CanReadFile(IStorageFile inFile, CanReadFileContext inContext)
        {
            // The stream is disposed as soon as the factory returns, so the check must finish with
            // the stream before returning.
            using (FluentFtpReadStream stream = new FluentFtpReadStream(host, login, encryptedPwd.Decrypt(), inFile.Path))
            {
                stream.ConnectAndOpen();
                return ApplicationContext.Current.FileReaderFactory.CanReadFile(stream, inFile.ReadFileExt, inContext);
            }
        }

        /// <inheritdoc/>
        public async Task<CanReadFileResult> CanReadFileAsync(IStorageFile inFile, CanReadFileContext inContext, CancellationToken inCancellationToken)
        {
            using (FluentFtpReadStream stream = new FluentFtpReadStream(host, login, encryptedPwd.Decrypt(), inFile.Path))
            {
                await stream.ConnectAndOpenAsync(inCancellationToken).ConfigureAwait(false);
                // The cancellation token is forwarded to the factory, with null as the last
                // argument.
                return ApplicationContext.Current.FileReaderFactory.CanReadFile(stream, inFile.ReadFileExt, inContext, inCancellationToken, null);
            }
        }
        
        /// <inheritdoc/>
        public Stream ReadFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // The stream is not disposed here; the caller owns it and must dispose it.
            FluentFtpReadStream stream = new FluentFtpReadStream(host, login, encryptedPwd.Decrypt(), inFile.Path);
            stream.ConnectAndOpen();
            return stream;
        }

        /// <inheritdoc/>
        public async Task<Stream> ReadFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Returned already connected and open; the caller owns and must dispose it.
            FluentFtpReadStream stream = new FluentFtpReadStream(host, login, encryptedPwd.Decrypt(), inFile.Path);
            await stream.ConnectAndOpenAsync(inCancellationToken).ConfigureAwait(false);
            return stream;
        }

        /// <inheritdoc/>
        public Stream WriteFile(IStorageFile inFile)
        {
            // Returned already connected and open for writing; the caller owns and must dispose
            // it.
            FluentFtpWriteStream stream = new FluentFtpWriteStream(host, login, encryptedPwd.Decrypt(), inFile.Path);
            stream.ConnectAndOpen();
            return stream;
        }

        /// <inheritdoc/>
        public async Task<Stream> WriteFileAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            // Same ownership as WriteFile: the caller disposes the returned stream.
            FluentFtpWriteStream stream = new FluentFtpWriteStream(host, login, encryptedPwd.Decrypt(), inFile.Path);
            await stream.ConnectAndOpenAsync(inCancellationToken).ConfigureAwait(false);
            return stream;
        }

        /// <inheritdoc/>
        public IFile OpenFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // The stream is disposed once the factory returns, so the returned file must be fully
            // built from it by then.
            using (FluentFtpReadStream stream = new FluentFtpReadStream(host, login, encryptedPwd.Decrypt(), inFile.Path))
            {
                stream.ConnectAndOpen();
                return ApplicationContext.Current.FileReaderFactory.ReadFile(stream, inFile.ReadFileExt, inCancellationToken, inProgress);
            }
        }

        /// <inheritdoc/>
        public async Task<IFile> OpenFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Same as OpenFile, with a cancellable connect and open.
            using (FluentFtpReadStream stream = new FluentFtpReadStream(host, login, encryptedPwd.Decrypt(), inFile.Path))
            {
                await stream.ConnectAndOpenAsync(inCancellationToken).ConfigureAwait(false);
                return ApplicationContext.Current.FileReaderFactory.ReadFile(stream, inFile.ReadFileExt, inCancellationToken, inProgress);
            }
        }

        /// <inheritdoc/>
        public FileProperties GetProperties(IStorageFile inFile)
        {
            // A size of -1 and DateTime.MinValue are the values returned when the server supplies
            // no size or modification time. -1 is also what FluentFTP returns when the size cannot
            // be read.
            long size = -1;
            DateTime lastModification = DateTime.MinValue;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                ftp.Connect();
                size = ftp.GetFileSize(inFile.Path);
                // The server's MDTM time is UTC (RFC 3659); FluentFTP leaves its kind unspecified.
                lastModification = DateTime.SpecifyKind(ftp.GetModifiedTime(inFile.Path), DateTimeKind.Utc);
            }
            return new FileProperties()
            {
                Size = size,
                LastModification = lastModification
            };
        }

        /// <inheritdoc/>
        public async Task<FileProperties> GetPropertiesAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            // Same defaults and steps as GetProperties, with every server call cancellable.
            long size = -1;
            DateTime lastModification = DateTime.MinValue;
            using (FtpClient ftp = new FtpClient(host, login, encryptedPwd.Decrypt()))
            {
                await ftp.ConnectAsync(inCancellationToken).ConfigureAwait(false);
                size = await ftp.GetFileSizeAsync(inFile.Path, inCancellationToken).ConfigureAwait(false);
                // The modification time gets the same UTC kind as in GetProperties.
                lastModification = DateTime.SpecifyKind(await ftp.GetModifiedTimeAsync(inFile.Path, inCancellationToken).ConfigureAwait(false), DateTimeKind.Utc);
            }
            return new FileProperties()
            {
                Size = size,
                LastModification = lastModification
            };
        }

        /// <inheritdoc/>
        public IFileHeader GetFileHeader(IStorageFile inFile)
        {
            // Only the header is read, and the stream is disposed as soon as the factory returns
            // it.
            using (FluentFtpReadStream stream = new FluentFtpReadStream(host, login, encryptedPwd.Decrypt(), inFile.Path))
            {
                stream.ConnectAndOpen();
                return ApplicationContext.Current.FileReaderFactory.ReadFileHeader(stream, inFile.ReadFileExt);
            }
        }

        /// <inheritdoc/>
        public async Task<IFileHeader> GetFileHeaderAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            using (FluentFtpReadStream stream = new FluentFtpReadStream(host, login, encryptedPwd.Decrypt(), inFile.Path))
            {
                await stream.ConnectAndOpenAsync(inCancellationToken).ConfigureAwait(false);
                // The cancellation token is forwarded to the factory, with null as the last
                // argument.
                return ApplicationContext.Current.FileReaderFactory.ReadFileHeader(stream, inFile.ReadFileExt, inCancellationToken, null);
            }
        }
    }
}
