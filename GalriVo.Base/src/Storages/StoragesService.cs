/*
 * Keeps a registry of storage connectors keyed by Guid, plus a list of storages, and routes most
 * file and folder operations to the connector whose Id equals the item's ConnectorId. When no
 * connector matches, these methods return a neutral value such as null, 0, false, CanNotRead or
 * FileProperties.Empty instead of throwing. DoBeforeRun fills the storage list from
 * StoragesServiceOptions in three steps: the default local folder (created if missing), one
 * storage per usable drive, and the storages each connector configuration generates on a
 * background task. DoRun subscribes to management events so removable drives are added and removed
 * as they come and go. DoShutdown removes that handler and the options PropertyChanged handler
 * that DoBeforeRun attached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Core.Types;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Options;
using GalriVo.Base.Comparers;
using GalriVo.Base.Services;
using GalriVo.Base.Editables;
using System.IO;
using DriveType = GalriVo.Core.RW.DriveType;

namespace GalriVo.Base.Storages
{
    /// <summary>
    /// Service facade over all registered connectors and storages; it holds no file data itself,
    /// only the lookup tables used to route each call.
    /// </summary>
    public sealed class StoragesService : Service, IStoragesService
    {

        /// <summary>
        /// Connectors by their Id. Registrer and Add keep whichever connector was stored first for
        /// a given Id, so a later connector with the same Id is never stored. The startup
        /// continuations in DoBeforeRun add entries from thread-pool threads.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IStorageConnector> connectors;

        /// <summary>
        /// Null until DoRun finds the watcher service. The reference is kept so DoShutdown detaches
        /// its handler from that same instance.
        /// </summary>
        private IManagementEventWatcherService managementEventWatcherService;

        /// <summary>
        /// Static, so it is shared by every instance. In the shown code, only the connector
        /// continuations started in DoBeforeRun take it, which makes their registrations and
        /// storage additions run one after another.
        /// </summary>
        private static readonly object ThreadLock = new object();

        /// <summary>
        /// The setter is private, but the list itself can still be changed through the interface.
        /// Its order decides which storage wins in TryFindStorageFile.
        /// </summary>
        public IList<IStorage> Storages
        {
            get;
            private set;
        }

        /// <summary>
        /// Starts with no connectors and no watcher. The value 10 is only the list's initial
        /// capacity, not a limit.
        /// </summary>
        public StoragesService()
        {
            this.connectors = new ConcurrentDictionary<Guid, IStorageConnector>();
            this.managementEventWatcherService = null;
            this.Storages = new List<IStorage>(10);
        }

        /// <summary>
        /// Registers the given connectors by Id. If two share an Id, TryAdd keeps the first and
        /// ignores the rest, so passing connectors A(id1), B(id1) registers only A.
        /// </summary>
        public StoragesService(params IStorageConnector[] inConnectors)
        {
            this.connectors = new ConcurrentDictionary<Guid, IStorageConnector>();
            for (int i = 0; i < inConnectors.Length; i++)
            {
                this.connectors.TryAdd(inConnectors[i].Id, inConnectors[i]);
            }
            this.managementEventWatcherService = null;
            this.Storages = new List<IStorage>(10);
        }

        /// <summary>
        /// Copy without copying options; it delegates with null CopyingInfos.
        /// </summary>
        public StoragesService(StoragesService inStoragesService) : this(inStoragesService, null)
        {
            // DO NOTHING
        }

        /// <summary>
        /// Copies the connector entries into a new dictionary and the storages into a new list, so
        /// adding or removing on the copy does not affect the source. The connector and storage
        /// objects themselves are the same references. The watcher reference is shared as well.
        /// </summary>
        public StoragesService(StoragesService inStoragesService, CopyingInfos inInfos) : base(inStoragesService, inInfos)
        {
            this.connectors = new ConcurrentDictionary<Guid, IStorageConnector>(inStoragesService.connectors);
            this.managementEventWatcherService = inStoragesService.managementEventWatcherService;
            this.Storages = new List<IStorage>(inStoragesService.Storages);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The as cast turns any non-StoragesService argument into null, which the typed Equals
            // reports as not equal.
            return this.Equals(obj as StoragesService);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Uses the runtime identity hash, so the value does not change as connectors or
            // storages are added or removed.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc />
        protected override bool DoBeforeRun()
        {
            // With no options manager or no StoragesServiceOptions, no storages are built here and
            // only the base step runs.
            IOptionsManager optionsManager = ApplicationContext.Current.OptionsManager;
            if (optionsManager != null)
            {
                StoragesServiceOptions storagesServiceOptions = optionsManager.GetOptions<StoragesServiceOptions>();
                if (storagesServiceOptions != null)
                {
                    // This stays null when the option is empty or "*". In that case no drive root
                    // is excluded in the drive loop below.
                    string defaultLocalDiskStoragePath = null;
                    if (!string.IsNullOrEmpty(storagesServiceOptions.DefaultLocalDiskStoragePath) && !string.Equals(storagesServiceOptions.DefaultLocalDiskStoragePath, "*", StringComparison.InvariantCulture))
                    {
                        // Environment variables are expanded before any disk access. For example,
                        // "%TEMP%\\Gallery" becomes the TEMP folder followed by "\\Gallery".
                        defaultLocalDiskStoragePath = Environment.ExpandEnvironmentVariables(storagesServiceOptions.DefaultLocalDiskStoragePath);
                        bool directoryExists;
                        try
                        {
                            // An existing folder is used as is. Otherwise DirectoryCreate's result
                            // decides whether the default storage is added.
                            directoryExists = ApplicationContext.Current.DirectoryHelper.DirectoryExists(defaultLocalDiskStoragePath);
                            if (!directoryExists)
                            {
                                directoryExists = ApplicationContext.Current.DirectoryHelper.DirectoryCreate(defaultLocalDiskStoragePath);
                                if (directoryExists)
                                {
                                    try
                                    {
                                        string folder = defaultLocalDiskStoragePath;
                                        string desktopIni = Path.Combine(defaultLocalDiskStoragePath, "desktop.ini");
                                        // This compares the unexpanded option text with an exact
                                        // ordinal match, so only that literal value gets the
                                        // desktop.ini treatment. Any other path is just created.
                                        if (string.Equals(storagesServiceOptions.DefaultLocalDiskStoragePath, "%USERPROFILE%\\3D Objects"))
                                        {
                                            // desktop.ini is written only in a folder this call
                                            // has just created, never in one that already existed.
                                            using (Stream desktopStream = ApplicationContext.Current.FileHelper.FileWrite(desktopIni, true))
                                            {
                                                using (StreamWriter desktopWriter = new StreamWriter(desktopStream))
                                                {
                                                    desktopWriter.WriteLine();
                                                    desktopWriter.WriteLine("[.ShellClassInfo]");
                                                    desktopWriter.WriteLine("LocalizedResourceName=@%SystemRoot%\\system32\\windows.storage.dll,-21825");
                                                    desktopWriter.WriteLine("IconResource=%SystemRoot%\\system32\\imageres.dll,-198");
                                                    desktopWriter.WriteLine("[ViewState]");
                                                    desktopWriter.WriteLine("Mode=");
                                                    desktopWriter.WriteLine("Vid=");
                                                    desktopWriter.WriteLine("FolderType=Pictures");
                                                }
                                            }
                                            // The attributes are OR-ed onto the existing ones:
                                            // desktop.ini becomes hidden and system, and the
                                            // folder becomes read-only. Any exception in this
                                            // block is swallowed, so directoryExists stays true
                                            // and the storage is still added.
                                            File.SetAttributes(desktopIni, File.GetAttributes(desktopIni) | FileAttributes.Hidden | FileAttributes.System);
                                            File.SetAttributes(folder, File.GetAttributes(folder) | FileAttributes.ReadOnly);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // DO NOTHING
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Any failure while checking or creating the folder means no default
                            // storage is added. Drive discovery still runs.
                            directoryExists = false;
                        }
                        if (directoryExists)
                        {
                            // This stays true only if every ancestor of the folder exists. Its
                            // inverse is passed to LocalDiskStorage.
                            bool filterMine = true;
                            try
                            {
                                // Walks up the parents. For "C:\\Users\\me\\Pics" it checks
                                // "C:\\Users\\me", then "C:\\Users", then "C:\\".
                                // Path.GetDirectoryName returns null for the root, which ends the
                                // loop.
                                string path = Path.GetDirectoryName(defaultLocalDiskStoragePath);
                                while (!string.IsNullOrEmpty(path))
                                {
                                    if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(path))
                                    {
                                        filterMine = false;
                                        break;
                                    }
                                    path = Path.GetDirectoryName(path);
                                }
                            }
                            catch (Exception)
                            {
                                filterMine = false;
                            }
                            // The second argument is true when any ancestor is missing or the
                            // check threw.
                            this.Add(new LocalDiskStorage(storagesServiceOptions, !filterMine));
                        }
                    }
                    // One try covers the whole drive scan. An exception from FindHelper or
                    // GetDrives is logged and skips the remaining drives, but connector
                    // configurations below are still processed.
                    try
                    {
                        IDrivesHelper drivesHelper = ApplicationContext.Current.FindHelper<IDrivesHelper>();
                        if (drivesHelper != null)
                        {
                            string defaultLocalDiskStoragePathRoot = null;
                            // A rooted path gives its root, for example "D:\\Data\\Pics" gives
                            // "D:\\". A relative path leaves the root null, so no drive is skipped
                            // for it.
                            if (!string.IsNullOrEmpty(defaultLocalDiskStoragePath) && Path.IsPathRooted(defaultLocalDiskStoragePath))
                            {
                                defaultLocalDiskStoragePathRoot = Path.GetPathRoot(defaultLocalDiskStoragePath);
                            }
                            Drive[] drives = drivesHelper.GetDrives();
                            if (drives != null)
                            {
                                for (int i = 0; i < drives.Length; i++)
                                {
                                    Drive drive = drives[i];
                                    // Floppy drives are skipped, and so is the drive holding the
                                    // default folder, since that folder already covers it. This is
                                    // an exact ordinal comparison, so it only matches when
                                    // DriveName is spelled exactly as Path.GetPathRoot returned
                                    // it.
                                    if (!string.Equals(drive.DriveName, defaultLocalDiskStoragePathRoot) && drive.DriveType != DriveType.Floppy)
                                    {
                                        try
                                        {
                                            // Drives whose root is not reachable, and drives whose
                                            // check throws, are skipped one at a time. Only the
                                            // exception case is logged.
                                            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(drive.DriveName))
                                            {
                                                continue;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            LogHelper.Exception(nameof(StoragesService), ex);
                                            continue;
                                        }
                                        // A drive storage equal under StorageEqualityComparer to
                                        // one already present is not added twice.
                                        this.Add(new LocalDiskStorage(drive.DriveName));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Exception(nameof(StoragesService), ex);
                    }
                    // Each configuration builds its connector on the thread pool, and DoBeforeRun
                    // returns without waiting. Their storages therefore join the list later, in
                    // whatever order the tasks finish.
                    for (int storageId = 0; storageId < storagesServiceOptions.ConnectorConfigurations.Count; storageId++)
                    {
                        // A fresh local is made on each iteration, so each lambda captures its own
                        // configuration rather than a shared loop variable.
                        IStorageConnectorConfiguration connectorConfiguration = storagesServiceOptions.ConnectorConfigurations[storageId];
                        Task.Run(() =>
                        {
                            return connectorConfiguration.GenerateConnector(true);
                        }).ContinueWith((t) =>
                        {
                            // Continuations from different configurations can run at the same
                            // time. The lock makes each one's register-then-add sequence run
                            // without interleaving with another's.
                            lock (StoragesService.ThreadLock)
                            {
                                IStorageConnector connector = t.Result;
                                // A configuration that produces no connector contributes no
                                // storages.
                                if (connector == null)
                                {
                                    return;
                                }
                                // If a connector with this Id is already registered, that existing
                                // instance is returned. Storages are then generated against it,
                                // not against the newly built one.
                                connector = this.Registrer(connector);
                                IEnumerable<IStorage> configurationStorages = connectorConfiguration.GenerateStorages(connector);
                                foreach (IStorage configurationStorage in configurationStorages)
                                {
                                    this.Add(configurationStorage);
                                }
                            }
                        });
                    }
                    // Attached only after the initial population, so changes to connector
                    // configurations are followed from here on. DoShutdown detaches this handler.
                    storagesServiceOptions.PropertyChanged += this.OptionsPropertyChanged;
                }
            }
            return base.DoBeforeRun();
        }

        /// <inheritdoc />
        protected override bool DoRun()
        {
            // The watcher is looked up when the service runs. Without it, removable drives are
            // only updated when UpdateStoragesFromDrives is called.
            this.managementEventWatcherService = ApplicationContext.Current.FindService<IManagementEventWatcherService>();
            if (this.managementEventWatcherService != null)
            {
                this.managementEventWatcherService.EventArrived += this.ManagementEventWatcherServiceEventArrived;
            }
            return base.DoRun();
        }

        /// <inheritdoc />
        protected override bool DoShutdown()
        {
            // This mirrors DoRun and DoBeforeRun by detaching both handlers before the base
            // shutdown. The storages and connectors are left as they are.
            if (this.managementEventWatcherService != null)
            {
                this.managementEventWatcherService.EventArrived -= this.ManagementEventWatcherServiceEventArrived;
            }
            IOptionsManager optionsManager = ApplicationContext.Current.OptionsManager;
            if (optionsManager != null)
            {
                StoragesServiceOptions storagesServiceOptions = optionsManager.GetOptions<StoragesServiceOptions>();
                if (storagesServiceOptions != null)
                {
                    storagesServiceOptions.PropertyChanged -= this.OptionsPropertyChanged;
                }
            }
            return base.DoShutdown();
        }

        /// <summary>
        /// Deduplicates with StorageEqualityComparer using a linear scan. A storage equal to an
        /// existing one is silently ignored.
        /// </summary>
        public void Add(IStorage inStorage)
        {
            if (this.Storages.Contains(inStorage, StorageEqualityComparer.Instance))
            {
                return;
            }
            this.Storages.Add(inStorage);
        }

        /// <summary>
        /// List.Remove uses the storage's own equality, not StorageEqualityComparer. The storage's
        /// connector stays registered.
        /// </summary>
        public void Remove(IStorage inStorage)
        {
            this.Storages.Remove(inStorage);
        }

        /// <summary>
        /// Builds the connector synchronously, passing false where startup passes true. If a
        /// connector with the same Id is already registered, that one is returned and no storages
        /// are generated. Otherwise the new connector is registered and its storages are added.
        /// </summary>
        public IStorageConnector Add(IStorageConnectorConfiguration inConfiguration)
        {
            IStorageConnector connector = inConfiguration.GenerateConnector(false);
            if (connector == null)
            {
                return null;
            }
            IStorageConnector foundConnector;
            if (this.connectors.TryGetValue(connector.Id, out foundConnector))
            {
                return foundConnector;
            }
            if (this.connectors.TryAdd(connector.Id, connector))
            {
                IEnumerable<IStorage> configurationStorages = inConfiguration.GenerateStorages(connector);
                foreach (IStorage configurationStorage in configurationStorages)
                {
                    this.Add(configurationStorage);
                }
            }
            return connector;
        }

        /// <summary>
        /// Returns false only when no connector is registered under the configuration's identifier.
        /// Otherwise it unregisters the connector and drops every storage with that ConnectorId.
        /// </summary>
        public bool Remove(IStorageConnectorConfiguration inConfiguration)
        {
            if (!this.connectors.ContainsKey(inConfiguration.ConnectorIdentifier))
            {
                return false;
            }
            if (this.connectors.TryRemove(inConfiguration.ConnectorIdentifier, out IStorageConnector connector))
            {
                // Iterates backward so that RemoveAt does not shift the indices still to be
                // visited.
                for (int i = this.Storages.Count - 1; i >= 0; i--)
                {
                    if (this.Storages[i].ConnectorId == inConfiguration.ConnectorIdentifier)
                    {
                        this.Storages.RemoveAt(i);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Callers should use the returned connector: it is the already registered one when the Id
        /// exists, the argument when it was just added, or null if neither lookup nor insertion
        /// succeeded.
        /// </summary>
        public IStorageConnector Registrer(IStorageConnector inConnector)
        {
            if (this.connectors.TryGetValue(inConnector.Id, out IStorageConnector foundConnector))
            {
                return foundConnector;
            }
            if (this.connectors.TryAdd(inConnector.Id, inConnector))
            {
                return inConnector;
            }
            return null;
        }

        /// <summary>
        /// Returns null for an unknown Id instead of throwing.
        /// </summary>
        public IStorageConnector GetConnector(Guid inId)
        {
            if (this.connectors.TryGetValue(inId, out IStorageConnector connector))
            {
                return connector;
            }
            return null;
        }

        /// <summary>
        /// Like the routing methods below, this picks the connector from the given Id. A path is
        /// only meaningful to the connector it is given to.
        /// </summary>
        public IStorageFile GenerateStorageFile(Guid inConnectorId, string inPath)
        {
            if (!this.connectors.TryGetValue(inConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GenerateStorageFile(inPath);
        }

        /// <summary>
        /// The new file is created through the connector that owns the target folder.
        /// </summary>
        public IStorageFile NewStorageFile(IStorageFolder inFolder, string inFileName, string inExt)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.NewStorageFile(inFolder, inFileName, inExt);
        }

        /// <summary>
        /// The folder comes from the file's own connector, so it belongs to the same storage
        /// backend as the file.
        /// </summary>
        public IStorageFolder GetFolder(IStorageFile inFile)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetFolder(inFile);
        }

        /// <summary>
        /// Returns null when the file's connector is not registered, for example after
        /// Remove(IStorageConnectorConfiguration).
        /// </summary>
        public Uri GetUri(IStorageFile inStorageFile)
        {
            if (!this.connectors.TryGetValue(inStorageFile.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetUri(inStorageFile);
        }

        /// <summary>
        /// Asks each storage in list order and returns the first match. Because connector storages
        /// join the list as their tasks finish, a URI matched by two storages may resolve
        /// differently from run to run.
        /// </summary>
        public bool TryFindStorageFile(Uri inUri, out IStorageFile outStorageFile)
        {
            outStorageFile = null;
            for (int i = 0; i < this.Storages.Count; i++)
            {
                IStorage storage = this.Storages[i];
                if (storage.TryFindStorageFile(inUri, out IStorageFile foundStorageFile))
                {
                    outStorageFile = foundStorageFile;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same first-match search as the URI overload, but each storage interprets the path.
        /// </summary>
        public bool TryFindStorageFile(string inPath, out IStorageFile outStorageFile)
        {
            outStorageFile = null;
            for (int i = 0; i < this.Storages.Count; i++)
            {
                IStorage storage = this.Storages[i];
                if (storage.TryFindStorageFile(inPath, out IStorageFile foundStorageFile))
                {
                    outStorageFile = foundStorageFile;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The connector comes from whatever object provides a ConnectorId. The two type filters
        /// are passed through unchanged.
        /// </summary>
        public string[] GetAvailableFileExts(IStorageConnectorIdProvider inConnectorIdProvider, FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            if (!this.connectors.TryGetValue(inConnectorIdProvider.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetAvailableFileExts(inFileExtTypesToSkip, inFileExtTypesToKeep);
        }

        public Task<string[]> GetAvailableFileExtsAsync(IStorageConnectorIdProvider inConnectorIdProvider, FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep)
        {
            if (!this.connectors.TryGetValue(inConnectorIdProvider.ConnectorId, out IStorageConnector connector))
            {
                // Returns a completed task holding null rather than a null task, so callers can
                // always await the result.
                return Task.FromResult(default(string[]));
            }
            return connector.GetAvailableFileExtsAsync(inFileExtTypesToSkip, inFileExtTypesToKeep);
        }

        /// <summary>
        /// An unknown connector reports 0 items, the same as an empty folder.
        /// </summary>
        public int GetItemsNumber(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return 0;
            }
            return connector.GetItemsNumber(inFolder, inRecursively, inExtensions);
        }

        /// <summary>
        /// Returns an already completed 0 for an unknown connector, so the cancellation token is
        /// not consulted in that case.
        /// </summary>
        public Task<int> GetItemsNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(0);
            }
            return connector.GetItemsNumberAsync(inFolder, inRecursively, inCancellationToken, inExtensions);
        }

        /// <summary>
        /// Returns null for an unknown connector, which callers can tell apart from an empty array
        /// returned by a connector.
        /// </summary>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetItems(inFolder, inRecursively);
        }

        public Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(IStorageItem[]));
            }
            return connector.GetItemsAsync(inFolder, inRecursively, inCancellationToken);
        }

        /// <summary>
        /// A null folder returns null before the connector lookup. Paging, ordering and extension
        /// filters are all left to the connector.
        /// </summary>
        public IStorageItem[] GetItems(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            if (inFolder == null)
            {
                return null;
            }
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetItems(inFolder, inRecursively, inSkipRecords, inTakeRecords, inOrderMethod, inOrderBy, inExtensions);
        }

        /// <summary>
        /// Same null-folder and unknown-connector handling as the synchronous paged overload, but
        /// each result is wrapped in a completed task.
        /// </summary>
        public Task<IStorageItem[]> GetItemsAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod, StorageItemOrderBy inOrderBy, params string[] inExtensions)
        {
            if (inFolder == null)
            {
                return Task.FromResult(default(IStorageItem[]));
            }
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(IStorageItem[]));
            }
            return connector.GetItemsAsync(inFolder, inRecursively, inCancellationToken, inSkipRecords, inTakeRecords, inOrderMethod, inOrderBy, inExtensions);
        }

        /// <summary>
        /// Folder-only listing is routed the same way as GetItems.
        /// </summary>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetFolders(inFolder, inRecursively);
        }

        public Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(IStorageFolder[]));
            }
            return connector.GetFoldersAsync(inFolder, inRecursively, inCancellationToken);
        }

        /// <summary>
        /// An unknown connector reports 0 folders.
        /// </summary>
        public int GetFoldersNumber(IStorageFolder inFolder, bool inRecursively)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return 0;
            }
            return connector.GetFoldersNumber(inFolder, inRecursively);
        }

        public Task<int> GetFoldersNumberAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(0);
            }
            return connector.GetFoldersNumberAsync(inFolder, inRecursively, inCancellationToken);
        }

        /// <summary>
        /// Paging and ordering are applied by the connector. The values are passed through without
        /// checks.
        /// </summary>
        public IStorageFolder[] GetFolders(IStorageFolder inFolder, bool inRecursively, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetFolders(inFolder, inRecursively, inSkipRecords, inTakeRecords, inOrderMethod);
        }

        public Task<IStorageFolder[]> GetFoldersAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, int inSkipRecords, int inTakeRecords, StorageItemOrderMethod inOrderMethod)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(IStorageFolder[]));
            }
            return connector.GetFoldersAsync(inFolder, inRecursively, inCancellationToken, inSkipRecords, inTakeRecords, inOrderMethod);
        }

        /// <summary>
        /// File-only listing with no extension filter.
        /// </summary>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetFiles(inFolder, inRecursively);
        }

        public Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(IStorageFile[]));
            }
            return connector.GetFilesAsync(inFolder, inRecursively, inCancellationToken);
        }

        /// <summary>
        /// The extension filter is passed through to the connector as is.
        /// </summary>
        public IStorageFile[] GetFiles(IStorageFolder inFolder, bool inRecursively, params string[] inExtensions)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetFiles(inFolder, inRecursively, inExtensions);
        }

        public Task<IStorageFile[]> GetFilesAsync(IStorageFolder inFolder, bool inRecursively, CancellationToken inCancellationToken, params string[] inExtensions)
        {
            if (!this.connectors.TryGetValue(inFolder.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(IStorageFile[]));
            }
            return connector.GetFilesAsync(inFolder, inRecursively, inCancellationToken, inExtensions);
        }

        /// <summary>
        /// Returns false for an unknown connector, the same answer as for a missing file, so
        /// callers cannot tell the two apart.
        /// </summary>
        public bool Exists(IStorageFile inFile)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return false;
            }
            return connector.Exists(inFile);
        }

        public Task<bool> ExistsAsync(IStorageFile inFile)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(false);
            }
            return connector.ExistsAsync(inFile);
        }

        /// <summary>
        /// An unknown connector is reported as CanNotRead instead of null or an exception.
        /// </summary>
        public CanReadFileResult CanReadFile(IStorageFile inFile, CanReadFileContext inContext)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return CanReadFileResult.CanNotRead;
            }
            return connector.CanReadFile(inFile, inContext);
        }

        public Task<CanReadFileResult> CanReadFileAsync(IStorageFile inFile, CanReadFileContext inContext, CancellationToken inCancellationToken)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(CanReadFileResult.CanNotRead);
            }
            return connector.CanReadFileAsync(inFile, inContext, inCancellationToken);
        }

        /// <summary>
        /// Returns null for an unknown connector. Otherwise the connector's stream, progress
        /// reporting and cancellation are used directly.
        /// </summary>
        public Stream ReadFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.ReadFile(inFile, inCancellationToken, inProgress);
        }

        public Task<Stream> ReadFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(Stream));
            }
            return connector.ReadFileAsync(inFile, inCancellationToken, inProgress);
        }

        /// <summary>
        /// Returns null for an unknown connector, so callers must check the result before writing.
        /// </summary>
        public Stream WriteFile(IStorageFile inFile)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.WriteFile(inFile);
        }

        public Task<Stream> WriteFileAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(Stream));
            }
            return connector.WriteFileAsync(inFile, inCancellationToken);
        }

        /// <summary>
        /// Opens the file as an IFile through the owning connector, or returns null if that
        /// connector is not registered.
        /// </summary>
        public IFile OpenFile(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.OpenFile(inFile, inCancellationToken, inProgress);
        }

        public Task<IFile> OpenFileAsync(IStorageFile inFile, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(IFile));
            }
            return connector.OpenFileAsync(inFile, inCancellationToken, inProgress);
        }

        /// <summary>
        /// FileProperties.Empty stands in for both an unknown connector and a connector with
        /// nothing to report.
        /// </summary>
        public FileProperties GetProperties(IStorageFile inFile)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return FileProperties.Empty;
            }
            return connector.GetProperties(inFile);
        }

        public Task<FileProperties> GetPropertiesAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(FileProperties.Empty);
            }
            return connector.GetPropertiesAsync(inFile, inCancellationToken);
        }

        /// <summary>
        /// Returns null for an unknown connector.
        /// </summary>
        public IFileHeader GetFileHeader(IStorageFile inFile)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return null;
            }
            return connector.GetFileHeader(inFile);
        }

        public Task<IFileHeader> GetFileHeaderAsync(IStorageFile inFile, CancellationToken inCancellationToken)
        {
            if (!this.connectors.TryGetValue(inFile.ConnectorId, out IStorageConnector connector))
            {
                return Task.FromResult(default(IFileHeader));
            }
            return connector.GetFileHeaderAsync(inFile, inCancellationToken);
        }

        /// <summary>
        /// Resyncs removable drives in two passes. First it adds each reachable removable drive not
        /// yet present, then it drops each removable storage whose drive is gone. For example, with
        /// storage "E:\\" and only removable drive "F:\\", F is added and E is removed.
        /// </summary>
        public void UpdateStoragesFromDrives()
        {
            IDrivesHelper drivesHelper = ApplicationContext.Current.FindHelper<IDrivesHelper>();
            if (drivesHelper == null)
            {
                return;
            }
            Drive[] drives = drivesHelper.GetDrives();
            // The drive array is read once and used by both passes, so both passes see the same
            // snapshot.
            for (int i = 0; i < drives.Length; i++)
            {
                Drive drive = drives[i];
                if (drive.DriveType == DriveType.Removable)
                {
                    string driveName = drive.DriveName;
                    bool foundStorage = false;
                    for (int j = 0; j < this.Storages.Count; j++)
                    {
                        // Any LocalDiskStorage with an identical root path counts as present,
                        // whatever its type. The comparison is exact and ordinal.
                        if (this.Storages[j] is LocalDiskStorage localDiskStorage && string.Equals(driveName, localDiskStorage.RootFolder.Path))
                        {
                            foundStorage = true;
                            break;
                        }
                    }
                    if (!foundStorage)
                    {
                        try
                        {
                            // Unreachable drives are skipped without logging, unlike the startup
                            // scan.
                            if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(driveName))
                            {
                                continue;
                            }
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        this.Add(new LocalDiskStorage(driveName));
                    }
                }
            }
            // Iterates backward because RemoveAt happens inside the loop.
            for (int i = this.Storages.Count - 1; i >= 0; i--)
            {
                // Only storages typed Removable can be dropped here. Other LocalDiskStorage
                // instances and connector storages are never touched.
                if (this.Storages[i] is LocalDiskStorage localDiskStorage && localDiskStorage.LocalDiskStorageType == LocalDiskStorageType.Removable)
                {
                    string drivePath = localDiskStorage.RootFolder.Path;
                    bool foundStorage = false;
                    for (int j = 0; j < drives.Length; j++)
                    {
                        Drive drive = drives[j];
                        if (drive.DriveType == DriveType.Removable && string.Equals(drive.DriveName, drivePath))
                        {
                            foundStorage = true;
                            break;
                        }
                    }
                    if (!foundStorage)
                    {
                        // This removes the storage only. No connector is involved for local disk
                        // storages.
                        this.Storages.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Returns every type that the application's known-object factory reports.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Reacts only to changes of ConnectorConfigurations, matched by an ordinal name
        /// comparison. First it registers connectors for configurations whose identifier is not yet
        /// a key, then it drops storages whose connector no longer has a configuration.
        /// </summary>
        private void OptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, nameof(StoragesServiceOptions.ConnectorConfigurations), StringComparison.Ordinal))
            {
                IOptionsManager optionsManager = ApplicationContext.Current.OptionsManager;
                StoragesServiceOptions storagesServiceOptions = optionsManager.GetOptions<StoragesServiceOptions>();
                if (storagesServiceOptions != null)
                {
                    for (int storageId = 0; storageId < storagesServiceOptions.ConnectorConfigurations.Count; storageId++)
                    {
                        IStorageConnectorConfiguration configuration = storagesServiceOptions.ConnectorConfigurations[storageId];
                        // The dictionary is checked by the configuration's ConnectorIdentifier,
                        // but entries are stored by the generated connector's Id.
                        if (!this.connectors.ContainsKey(configuration.ConnectorIdentifier))
                        {
                            // Unlike startup, the connector is built synchronously on the thread
                            // that raised the event, with false as the argument.
                            IStorageConnector connector = configuration.GenerateConnector(false);
                            if (connector != null)
                            {
                                connector = this.Registrer(connector);
                                IEnumerable<IStorage> configurationStorages = configuration.GenerateStorages(connector);
                                foreach (IStorage configurationStorage in configurationStorages)
                                {
                                    this.Add(configurationStorage);
                                }
                            }
                        }
                    }
                    // Pass two looks at every registered connector, including ones passed to the
                    // constructor or added through Add, and checks whether any configuration still
                    // names it.
                    using (IEnumerator<KeyValuePair<Guid, IStorageConnector>> enumerator = this.connectors.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            KeyValuePair<Guid, IStorageConnector> keyValuePair = enumerator.Current;
                            // Each connector key is compared with every configuration identifier.
                            // A single match keeps all of that connector's storages.
                            bool foundConfiguration = storagesServiceOptions.ConnectorConfigurations.Any((c => c.ConnectorIdentifier == keyValuePair.Key));
                            if (!foundConfiguration)
                            {
                                for (int i = this.Storages.Count - 1; i >= 0; i--)
                                {
                                    IStorage storage = this.Storages[i];
                                    if (storage.ConnectorId == keyValuePair.Key)
                                    {
                                        // Only storages with a non-null Configuration are removed.
                                        // The connector entry itself stays registered in the
                                        // dictionary.
                                        if (storage.Configuration != null && storage.Configuration != null)
                                        {
                                            this.Storages.RemoveAt(i);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queries the drives again on every event. Inserted runs the add pass and Removed runs the
        /// remove pass of UpdateStoragesFromDrives; any other event type changes nothing.
        /// </summary>
        private void ManagementEventWatcherServiceEventArrived(object inSender, ManagementEventWatcherEventArgs inEventArgs)
        {
            IDrivesHelper drivesHelper = ApplicationContext.Current.FindHelper<IDrivesHelper>();
            if (drivesHelper == null)
            {
                return;
            }
            Drive[] drives = drivesHelper.GetDrives();
            switch (inEventArgs.EventType)
            {
                case ManagementEventWatcherEventType.Inserted:
                    {
                        for (int i = 0; i < drives.Length; i++)
                        {
                            Drive drive = drives[i];
                            // Only removable drives are considered on insertion. Fixed drives
                            // attached later are not picked up here.
                            if (drive.DriveType == DriveType.Removable)
                            {
                                string driveName = drive.DriveName;
                                bool foundStorage = false;
                                for (int j = 0; j < this.Storages.Count; j++)
                                {
                                    if (this.Storages[j] is LocalDiskStorage localDiskStorage && string.Equals(driveName, localDiskStorage.RootFolder.Path))
                                    {
                                        foundStorage = true;
                                        break;
                                    }
                                }
                                // A drive whose root is unreachable, or whose check throws, is
                                // skipped until a later event or a manual update.
                                if (!foundStorage)
                                {
                                    try
                                    {
                                        if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(driveName))
                                        {
                                            continue;
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        continue;
                                    }
                                    this.Add(new LocalDiskStorage(driveName));
                                }
                            }
                        }
                        break;
                    }
                case ManagementEventWatcherEventType.Removed:
                    {
                        // Backward iteration keeps the indices valid while removable storages are
                        // removed.
                        for (int i = this.Storages.Count - 1; i >= 0; i--)
                        {
                            if (this.Storages[i] is LocalDiskStorage localDiskStorage && localDiskStorage.LocalDiskStorageType == LocalDiskStorageType.Removable)
                            {
                                string drivePath = localDiskStorage.RootFolder.Path;
                                bool foundStorage = false;
                                for (int j = 0; j < drives.Length; j++)
                                {
                                    Drive drive = drives[j];
                                    if (drive.DriveType == DriveType.Removable && string.Equals(drive.DriveName, drivePath))
                                    {
                                        foundStorage = true;
                                        break;
                                    }
                                }
                                if (!foundStorage)
                                {
                                    this.Storages.RemoveAt(i);
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <inheritdoc />
        public bool Equals(StoragesService other)
        {
            // Null is never equal. Otherwise the result is whatever the base comparison gives;
            // connectors and storages are not compared here.
            if (other == null)
            {
                return false;
            }
            return base.Equals(other);
        }

        /// <inheritdoc />
        public override object Clone()
        {
            // Clones through the copy constructor with null CopyingInfos, so the clone gets its
            // own dictionary and list.
            return new StoragesService(this);
        }

        /// <inheritdoc />
        public override object Copy(CopyingInfos inInfos)
        {
            // The CopyingInfos are passed to the base copy constructor. Connectors and storages
            // are copied the same way as in Clone.
            return new StoragesService(this, inInfos);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Do nothing
        }

    }
}
