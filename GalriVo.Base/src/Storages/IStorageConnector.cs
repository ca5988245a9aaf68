/*
 * Declares a storage backend: a Guid Id and a URI Scheme, URI checks and URI-to-path mapping,
 * configuration exchange, a connect attempt, and factories for storages, files and folders. It
 * also counts and lists items, folders and files, checks existence and readability, opens streams
 * for reading and writing, and returns file properties and headers. Most operations pair a
 * blocking method with a Task-returning twin, and many twins add a CancellationToken that the
 * blocking form lacks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Editables;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;

namespace GalriVo.Base.Storages
{
    public interface IStorageConnector
    {
        Guid Id { get; }

        bool HasConfiguration { get; }
        string Scheme { get; }

        bool IsUriValid(Uri inUri);

        /// <summary>
        /// Follows the Try pattern: by convention outPath is meaningful only when the call returns
        /// true.
        /// </summary>
        bool TryGetPathFromUri(Uri inUri, out string outPath);

        /// <summary>
        /// Getting the default and setting a configuration use the same type, so a default can be
        /// fetched, edited through IEditable and handed back; SetConfiguration answers with a bool.
        /// </summary>
        IStorageConnectorConfiguration GetDefaultConfiguration();

        bool SetConfiguration(IStorageConnectorConfiguration inConfiguration);

        /// <summary>
        /// Returns a bool synchronously; the token lets a caller ask for an early stop.
        /// </summary>
        bool TryToConnect(CancellationToken inCancellationToken);

        IStorage GenerateStorage(IStorageConfiguration inConfiguration);

        IStorageFile GenerateStorageFile(string inPath);

        IStorageFile NewStorageFile(IStorageFolder inFolder, string inFileName, string inExt);

        IStorageFolder GetFolder(IStorageFile inFile);

        Uri GetUri(IStorageFile inStorageFile);

        string[] GetAvailableFileExts(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep);

        Task<string[]> GetAvailableFileExtsAsync(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep);
        int GetItemsNumber(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions);

        /// <summary>
        /// C# requires a params array to come last, so the async overloads put the
        /// CancellationToken before inExtensions.
        /// </summary>
        Task<int> GetItemsNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions);
        IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively);

        Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken);
        /// <summary>
        /// Paged overload with skip and take counts, an order method and key, then extension
        /// filters; the paged GetFolders below takes an order method but no key or extensions.
        /// </summary>
        IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions);
        Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions);
        IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively);

        Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken);

        int GetFoldersNumber(IStorageFolder inFolder, bool inRecursively);

        Task<int> GetFoldersNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken);
        IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod);

        Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod);
        IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively);

        Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken);

        IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions);

        Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions);

        bool Exists(IStorageFile inFile);

        Task<bool> ExistsAsync(IStorageFile inFile);

        /// <summary>
        /// Answers with a CanReadFileResult, not a bool, and takes a CanReadFileContext.
        /// </summary>
        CanReadFileResult CanReadFile(IStorageFile inFile, CanReadFileContext inContext);
        Task<CanReadFileResult> CanReadFileAsync(IStorageFile inFile, CanReadFileContext inContext, CancellationToken inCancellationToken);
        /// <summary>
        /// Both read forms take a token and an IProgress&lt;ProgressValue&gt;; the returned Stream
        /// is IDisposable and no member here takes it back, so it stays with the caller.
        /// </summary>
        System.IO.Stream ReadFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
        Task<System.IO.Stream> ReadFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <summary>
        /// The write forms report no progress, and only the async one takes a token.
        /// </summary>
        System.IO.Stream WriteFile(IStorageFile inFile);

        Task<System.IO.Stream> WriteFileAsync(IStorageFile inFile, CancellationToken inCancellationToken);

        GalriVo.Core.RW.IFile OpenFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
        Task<GalriVo.Core.RW.IFile> OpenFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
        FileProperties GetProperties(IStorageFile inFile);
        Task<FileProperties> GetPropertiesAsync(IStorageFile inFile, CancellationToken inCancellationToken);

        IFileHeader GetFileHeader(IStorageFile inFile);

        Task<IFileHeader> GetFileHeaderAsync(IStorageFile inFile, CancellationToken inCancellationToken);
    }
}
