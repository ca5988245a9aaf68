/*
 * Declares the storage service contract. It keeps a list of storages and a set of connectors, and
 * turns a connector id and a path into a storage file. Callers can browse folders with extension
 * filters, paging and sorting, then test, read, write, open and inspect files. Nearly every
 * operation has a blocking form and a Task-returning form with the same inputs. The service also
 * raises PropertyChanged and must be disposed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using GalriVo.Core.Services;
using GalriVo.Core.Types;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;

namespace GalriVo.Base.Storages
{
	public interface IStoragesService : IService, IDisposable, INotifyPropertyChanged
	{
		IList<IStorage> Storages { get; }

		void Add(IStorage inStorage);
		void Remove(IStorage inStorage);

		/// <summary>
		/// Connectors can enter in two ways: Add takes a configuration and returns a connector, and
		/// Registrer takes a ready connector and returns one. Remove by configuration reports
		/// through its bool whether it succeeded.
		/// </summary>
		IStorageConnector Add(IStorageConnectorConfiguration inConfiguration);
		bool Remove(IStorageConnectorConfiguration inConfiguration);
		IStorageConnector Registrer(IStorageConnector inConnector);
		IStorageConnector GetConnector(Guid inId);
		IStorageFile GenerateStorageFile(Guid inConnectorId, string inPath);

		IStorageFile NewStorageFile(IStorageFolder inFolder, string inFileName, string inExt);
		IStorageFolder GetFolder(IStorageFile inFile);
		Uri GetUri(IStorageFile inStorageFile);
		/// <summary>
		/// Both TryFindStorageFile overloads follow the Try pattern: read the out value only when
		/// the returned bool is true.
		/// </summary>
		bool TryFindStorageFile(Uri inUri, out IStorageFile outStorageFile);
		bool TryFindStorageFile(string inPath, out IStorageFile outStorageFile);

		string[] GetAvailableFileExts(IStorageConnectorIdProvider inConnectorIdProvider, FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep);
		Task<string[]> GetAvailableFileExtsAsync(IStorageConnectorIdProvider inConnectorIdProvider, FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep);

		/// <summary>
		/// C# requires a params array to be the last parameter. That is why each async overload
		/// places its CancellationToken before the paging, ordering and extension arguments.
		/// </summary>
		int GetItemsNumber(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions);
		Task<int> GetItemsNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions);
		IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively);
		Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken);
		/// <summary>
		/// Paging takes a skip count and a take count. For example, skipping 20 and taking 10 asks
		/// for the third page of ten items.
		/// </summary>
		IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions);
		Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions);

		IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively);
		Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken);
		int GetFoldersNumber(IStorageFolder inFolder, bool inRecursively);
		Task<int> GetFoldersNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken);
		/// <summary>
		/// The paged folder overloads take only a direction, with no StorageItemOrderBy and no
		/// extension filter.
		/// </summary>
		IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod);
		Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod);

		IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively);
		Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken);
		IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions);
		Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions);
		/// <summary>
		/// ExistsAsync, unlike most async calls here, takes no CancellationToken.
		/// </summary>
		bool Exists(IStorageFile inFile);
		Task<bool> ExistsAsync(IStorageFile inFile);
		CanReadFileResult CanReadFile(IStorageFile inFile, CanReadFileContext inContext);
		Task<CanReadFileResult> CanReadFileAsync(IStorageFile inFile, CanReadFileContext inContext, CancellationToken inCancellationToken);
		Stream ReadFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		Task<Stream> ReadFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		Stream WriteFile(IStorageFile inFile);
		Task<Stream> WriteFileAsync(IStorageFile inFile, CancellationToken inCancellationToken);
		IFile OpenFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		Task<IFile> OpenFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
		FileProperties GetProperties(IStorageFile inFile);
		Task<FileProperties> GetPropertiesAsync(IStorageFile inFile, CancellationToken inCancellationToken);
		IFileHeader GetFileHeader(IStorageFile inFile);
		Task<IFileHeader> GetFileHeaderAsync(IStorageFile inFile, CancellationToken inCancellationToken);
		/// <summary>
		/// Takes no arguments and returns nothing, so callers see its effect only through service
		/// state such as Storages.
		/// </summary>
		void UpdateStoragesFromDrives();
	}
}
