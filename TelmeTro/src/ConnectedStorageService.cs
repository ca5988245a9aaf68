/*
 * Serves a gRPC storage API. The storage and file calls first pass a license check, then delegate
 * to the application's storages service and turn its items, folders, files and properties into
 * reply messages through the ToReply overloads. ReadFile streams a header message followed by
 * fixed-size chunks, and picks one of three paths: optimized files pass straight through, a cached
 * conversion is replayed, or the source is imported, measured, rendered, serialized, cached and
 * streamed with progress messages. WriteFile and UploadFile take the reverse protocol: a header
 * opens the destination, data messages append bytes and an end message compares the written length
 * with the count the client sent. The options and license calls read and update shared settings,
 * and the two Fill overloads convert storage connector configurations in each direction, while
 * GrpcProgressProvider and SerializedStreamWriter share ReadFile's response stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Grpc.Core;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using GalriVo.Base;
using GalriVo.Base.Context;
using GalriVo.Base.Data;
using GalriVo.Base.Documents;
using GalriVo.Base.Editables;
using GalriVo.Base.Licenses;
using GalriVo.Base.RW;
using GalriVo.Base.Types;
using GalriVo.Core.RW.Readers;
using GalriVo.Base.Options;
using GalriVo.Core.Types;
using GalriVo.Geometry.Shapes;
using GalriVo.Base.Storages;
using GalriVo.Base.Extensions;
using GalriVo.Core.RW;
using GalriVo.Core.Helpers;
using Microsoft.Extensions.Logging;
using TelmeTroKernel;
using TelmeTroKernel.Options;
using GalriVo.Network.Ftp;
using GalriVo.Base.Services;
using GalriVo.Network;
using GalriVo.Security.Licenses;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Handles;
using GalriVo.Geometry.Meshes.Makers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Meshes.Writers;

namespace TelmeTro
{
  #region ConnectedStorageService

  /// --------------------------------------------------------------------------------
  /// <summary>
  /// Service that execute GalriVo standards services (like storage service etc).
  /// </summary>
  /// --------------------------------------------------------------------------------
  internal partial class ConnectedStorageService : ConnectedStorage.ConnectedStorageBase
  {
    #region Constants

    /// <summary>
    /// Number of bytes read from a source stream for each data message in ReadFile and
    /// DownloadFile, 1,048,576. A file of 2,597,152 bytes therefore goes out after its header as
    /// three messages of 1,048,576, 1,048,576 and 500,000 bytes.
    /// </summary>
    private const int ChunkSize = 1048576;

    #endregion

    #region Fields

    /// <summary>
    /// Read once when the instance is built, so later edits to the options do not reach this
    /// instance.
    /// </summary>
    private readonly string cacheDirectory;
    /// <summary>
    /// Root that DownloadFile and UploadFile join client paths to. It is read once at construction,
    /// and both methods check each joined path against it with IsInsideDirectory before touching
    /// the file system.
    /// </summary>
    private readonly string repositoryDirectory;
    /// <summary>
    /// Null when no cache file service is registered. ReadFile then skips both the cache lookup
    /// before conversion and the cache save after it, and still streams the converted result.
    /// </summary>
    private readonly ICacheFileService cacheFileService;
    private readonly ILogger<ConnectedStorageService> logger;
    /// <summary>
    /// Fallback modification time that GetProperties sends when it cannot ask the storages service.
    /// It is converted to UTC because Timestamp.FromDateTime accepts only DateTime values whose
    /// Kind is Utc.
    /// </summary>
    private static readonly Timestamp defaultLastModification = Timestamp.FromDateTime(DateTime.MinValue.ToUniversalTime());

    #endregion

    #region Constructors

    /// --------------------------------------------------------------------------------
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectedStorageService"/> class.
    /// </summary>
    /// --------------------------------------------------------------------------------
    public ConnectedStorageService(ILogger<ConnectedStorageService> inLogger)
    {
      // All four fields are resolved here from the options and the application context, so that
      // context must already hold its services when the first instance is created.
      cacheDirectory = OptionsUtilities.GetCacheDirectory();
      repositoryDirectory = OptionsUtilities.GetRepositoryDirectory();
      cacheFileService = ApplicationContext.Current.FindService<ICacheFileService>();
      logger = inLogger;
    }

    #endregion

    #region Base methods

    /// <summary>
    /// Answers without any license check. It gathers version strings and identifiers from the
    /// assembly, the device helper and the options, and replaces each value that may be missing
    /// with an empty string or Guid.Empty, because protobuf string fields reject null.
    /// </summary>
    public override Task<GetVersionsReply> GetVersions(GetVersionsRequest request, ServerCallContext context)
    {
      // GalriVo versions
      Version assemblyVersion = typeof(Program).Assembly.GetName().Version;

      // Device identifier      
      IDeviceClientInfosHelper helper = ApplicationContext.Current.DeviceClientInfosHelper;
      // With no device helper the reply carries an empty device id instead of failing the call.
      string deviceIdentifier = helper?.Id ?? string.Empty;

      // TelmeTro identifier      
      TelmeTroOptions telmeTroOptions = ApplicationContext.Current.OptionsManager.Get<TelmeTroOptions>();
      // Missing options fall back to Guid.Empty rather than throwing, and the two directory fields
      // below fall back to empty strings for the same reason.
      Guid telmeTroIdentifier = telmeTroOptions?.TelmeTroIdentifier ?? Guid.Empty;

      // Nothing here awaits, so the reply is built synchronously and wrapped in a completed task.
      return Task.FromResult(
                new GetVersionsReply
                {
                  ApplicationVersion = ApplicationContext.Current.ApplicationVersion,
                  AssemblyVersion = assemblyVersion != null ? assemblyVersion.ToString() : string.Empty,
                  FileVersion = CurrentVersions.FileVersion.ToString(),
                  DeviceId = deviceIdentifier,
                  Language = ApplicationContext.Current.OptionsManager.Get<ApplicationGeneralOptions>().CurrentLanguageDescr,
                  TelmeTroId = telmeTroIdentifier.ToString(),
                  TelmeTroSettingsDirectory = ApplicationContext.Current.SettingsDirectory,
                  TelmeTroCacheDirectory = telmeTroOptions?.CacheDirectory ?? string.Empty,
                  TelmeTroRepositoryDirectory = telmeTroOptions?.RepositoryDirectory ?? string.Empty
                });
    }

    /// <summary>
    /// Lists the configured storages with their root folders. Like the other storage and file
    /// calls, it runs only after the license check passes.
    /// </summary>
    public override Task<GetStoragesReply> GetStorages(GetStoragesRequest request, ServerCallContext context)
    {
      // This guard opens every storage and file call. When the license check fails, the pending
      // license notifications are logged and the call fails with StatusCode.Unknown and the detail
      // "License", so the detail text is what separates it from other Unknown failures.
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Storages
      IStoragesService service = ApplicationContext.Current.StoragesService;
      GetStoragesReply ret = new GetStoragesReply();
      // Each storage becomes a GrpcStorage whose root folder has no parent. A null or empty list
      // leaves the repeated field empty.
      ToReply(service.Storages, ret.Storages);

      return Task.FromResult(ret);
    }

    /// <summary>
    /// Returns the file extensions the application can handle, filtered by the type lists that the
    /// client sends as plain integers.
    /// </summary>
    public override Task<GetAvailableFileExtsReply> GetAvailableFileExts(GetAvailableFileExtsRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Both lists are arrays, possibly empty and never null, by the time they reach
      // GetAvailableFileExts.
      FileExtType[] fileExtTypesToSkip = ToFileExtTypeArray(request.FileExtTypesToSkip);
      FileExtType[] fileExtTypesToKeep = ToFileExtTypeArray(request.FileExtTypesToKeep);
      // The skip and keep lists are handed over unchanged; this method adds no filtering of its
      // own.
      IList<string> exts = ApplicationContext.Current.GetAvailableFileExts(fileExtTypesToSkip, fileExtTypesToKeep);
      GetAvailableFileExtsReply ret = new GetAvailableFileExtsReply();
      ToReply(exts, ret.Extensions);

      return Task.FromResult(ret);
    }

    /// <summary>
    /// Looks a file up by its absolute URI and returns it, or an unset File field when it is not
    /// found.
    /// </summary>
    public override Task<TryFindStorageFileReply> TryFindStorageFile(TryFindStorageFileRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Search file
      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      // A relative or malformed path is not an error: the URI is cleared, the lookup below is
      // skipped and the reply carries no file.
      if (!Uri.TryCreate(request.Path, UriKind.Absolute, out Uri uri))
        uri = null;
      IStorageFile file = null;
      GrpcStorageFile returnedFile = null;
      // The lookup runs only for an absolute URI. A miss leaves returnedFile null, which the
      // client sees as an unset File field rather than as a failure.
      if (uri != null && storagesService.TryFindStorageFile(uri, out file))
        returnedFile = ToReply(file);

      TryFindStorageFileReply ret = new TryFindStorageFileReply { File = returnedFile };
      return Task.FromResult(ret);
    }

    /// <summary>
    /// Counts the items under a folder, optionally recursively and filtered by extension, without
    /// returning them.
    /// </summary>
    public async override Task<GetItemsNumberReply> GetItemsNumber(GetItemsNumberRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Search items
      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      // An empty extension list is passed on as null instead of as an empty array. GetItemsCustom
      // and GetFiles follow the same convention.
      string[] extensions = request.Extensions.Count > 0 ? request.Extensions.ToArray() : null;
      // The call's cancellation token is forwarded, so the count can observe a client that
      // cancels.
      int nitems = await storagesService.GetItemsNumberAsync(request.Folder,
                                                              request.Recursively,
                                                              context.CancellationToken,
                                                              extensions).ConfigureAwait(false);

      // Create response
      return new GetItemsNumberReply { Number = nitems };
    }

    /// <summary>
    /// Returns the files and folders under request.Folder, unpaged and unordered by this method.
    /// </summary>
    public async override Task<GetItemsReply> GetItems(GetItemsRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Search items
      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      IStorageItem[] items = await storagesService.GetItemsAsync(request.Folder,
                                                                  request.Recursively,
                                                                  context.CancellationToken).ConfigureAwait(false);

      // Create response
      GetItemsReply ret = new GetItemsReply();
      // request.Folder becomes the parent of every folder in the reply, and files carry no parent.
      ToReply(request.Folder, items, ret.Items);

      return ret;
    }

    /// <summary>
    /// Paged and ordered variant of GetItems, with an optional extension filter.
    /// </summary>
    public override async Task<GetItemsCustomReply> GetItemsCustom(GetItemsCustomRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Search items
      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      string[] extensions = request.Extensions.Count > 0 ? request.Extensions.ToArray() : null;
      // Skip, take and ordering come straight from the request. The order enums are converted
      // through byte, so the mapping relies on the protobuf and storage enums using the same
      // numbers, and each value has to fit in a byte.
      IStorageItem[] items = await storagesService.GetItemsAsync(request.Folder,
                                                                  request.Recursively,
                                                                  context.CancellationToken,
                                                                  request.SkipRecords,
                                                                  request.TakeRecords,
                                                                  (StorageItemOrderMethod)(byte)request.OrderMethod,
                                                                  (StorageItemOrderBy)(byte)request.OrderBy,
                                                                  extensions).ConfigureAwait(false);

      // Create response
      GetItemsCustomReply ret = new GetItemsCustomReply();
      // Uses the GetItemsCustomReply overload of ToReply, which matches the GetItemsReply one but
      // fills a different nested message type.
      ToReply(request.Folder, items, ret.Items);

      return ret;
    }

    /// <summary>
    /// Returns only the folders under request.Folder, each with that folder as its parent.
    /// </summary>
    public async override Task<GetFoldersReply> GetFolders(GetFoldersRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Search folders
      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      // Only folders come back, so no type switch is needed when the reply is built.
      IStorageFolder[] folders = await storagesService.GetFoldersAsync(request.Folder,
                                                                        request.Recursively,
                                                                        context.CancellationToken).ConfigureAwait(false);

      // Create response
      GetFoldersReply ret = new GetFoldersReply();
      ToReply(request.Folder, folders, ret.Folders);

      return ret;
    }

    /// <summary>
    /// Counts the folders under a folder, optionally recursively.
    /// </summary>
    public async override Task<GetFoldersNumberReply> GetFoldersNumber(GetFoldersNumberRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Search items
      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      int nfolders = await storagesService.GetFoldersNumberAsync(request.Folder,
                                                                  request.Recursively,
                                                                  context.CancellationToken).ConfigureAwait(false);

      // Create response
      return new GetFoldersNumberReply { Number = nfolders };
    }



    /// <summary>
    /// Paged variant of GetFolders. Only an order method is forwarded, because folders take no
    /// order-by key.
    /// </summary>
    public override async Task<GetFoldersCustomReply> GetFoldersCustom(GetFoldersCustomRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Search folders
      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      // Same byte conversion of the order method as in GetItemsCustom, with the same requirement
      // that the numbers match.
      IStorageFolder[] folders = await storagesService.GetFoldersAsync(request.Folder,
                                                                        request.Recursively,
                                                                        context.CancellationToken,
                                                                        request.SkipRecords,
                                                                        request.TakeRecords,
                                                                        (StorageItemOrderMethod)(byte)request.OrderMethod).ConfigureAwait(false);

      // Create response
      GetFoldersCustomReply ret = new GetFoldersCustomReply();
      ToReply(request.Folder, folders, ret.Folders);

      return ret;
    }

    /// <summary>
    /// Returns only the files under a folder, optionally filtered by extension.
    /// </summary>
    public async override Task<GetFilesReply> GetFiles(GetFilesRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Search files
      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      string[] extensions = request.Extensions.Count > 0 ? request.Extensions.ToArray() : null;
      IStorageFile[] files = await storagesService.GetFilesAsync(request.Folder,
                                                                  request.Recursively,
                                                                  context.CancellationToken,
                                                                  extensions).ConfigureAwait(false);

      // Create response
      GetFilesReply ret = new GetFilesReply();
      // Files are converted without any parent folder.
      ToReply(files, ret.Files);

      return ret;
    }

    /// <summary>
    /// Asks the storages service whether the file exists.
    /// </summary>
    public async override Task<ExistsReply> Exists(ExistsRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // The request's file is taken as an IStorageFile. A missing file or a missing storages
      // service gives false instead of an error.
      IStorageFile file = request.File;
      if (file == null)
        return new ExistsReply { Ret = false };

      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      if (storagesService == null)
        return new ExistsReply { Ret = false };

      bool ret = await storagesService.ExistsAsync(file).ConfigureAwait(false);
      return new ExistsReply { Ret = ret };
    }

    /// <summary>
    /// Tells the client whether it can read a file, and how this depends on the file's extension.
    /// </summary>
    public async override Task<CanReadFileReply> CanReadFile(CanReadFileRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      IStorageFile file = request.File;
      if (file == null)
        return new CanReadFileReply { CanReadFile = false };

      IStoragesService storagesService = ApplicationContext.Current.StoragesService;
      if (storagesService == null)
        return new CanReadFileReply { CanReadFile = false };

      // The context carries both the client's reader file version and this server's current file
      // version, so the storages service can compare them itself.
      CanReadFileContext canReadFileContext = new CanReadFileContext(request.ReaderFileVersion, CurrentVersions.FileVersion.ToString());

      // The optimized scene and assembly extensions are judged by the storages service alone.
      // Every other extension is judged first by whether a local reader exists. Both storages
      // service checks pass CancellationToken.None, so client cancellation does not reach them.
      if (string.Equals(file.Ext, ".RctScn", StringComparison.InvariantCultureIgnoreCase) ||
          string.Equals(file.Ext, ".RctAsm", StringComparison.InvariantCultureIgnoreCase))
      {
        //Can read from cache only !
        CanReadFileResult canReadFileResult = await storagesService.CanReadFileAsync(file, canReadFileContext, CancellationToken.None).ConfigureAwait(false);
        return new CanReadFileReply { CanReadFile = canReadFileResult.CanReadFile, Message = canReadFileResult.Message ?? string.Empty };
      }
      else
      {
        //Can read from readers only !
        IFileReader readerFile = ApplicationContext.Current.FileReaderFactory.SearchFileReaderByFileExtension(file.Ext);
        // When a reader handles the extension, only versions decide. The result is true when the
        // client's reader version is at least the server's file version, so client 2.1.0 against
        // server 2.0.0 gives true and 1.9.0 gives false, and the message is filled in either case.
        if (readerFile != null)
        {
          SemVersion readerFileSemVersion = SemVersion.Parse(request.ReaderFileVersion, false);
          SemVersion fileSemVersion = CurrentVersions.FileVersion;
          return new CanReadFileReply
          {
            CanReadFile = readerFileSemVersion >= fileSemVersion,
            Message = "GalriVo'Server version is upper that GalriVo'Touch version. Please update GalriVo'Touch"
          };
        }
        else
        {
          // With no local reader the storages service decides, using the same context as the
          // optimized branch.
          CanReadFileResult canReadFileResult = await storagesService.CanReadFileAsync(file, canReadFileContext, CancellationToken.None).ConfigureAwait(false);
          return new CanReadFileReply { CanReadFile = canReadFileResult.CanReadFile, Message = canReadFileResult.Message ?? string.Empty };
        }
      }
    }

    /// <summary>
    /// Streams a file to the client as one header message followed by data chunks, and for imported
    /// files sends progress titles and progress values first.
    /// </summary>
    public override async Task ReadFile(ReadFileRequest request, IServerStreamWriter<ReadFileReply> responseStream, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // A missing file or storages service ends the stream without any message, which the client
      // sees as an empty response stream.
      IStorageFile file = request.File;
      if (file == null)
        return;

      IStoragesService service = ApplicationContext.Current.StoragesService;
      if (service == null)
        return;

      // No cache for optimized files
      if (string.Equals(file.Ext, ".RctScn", StringComparison.InvariantCultureIgnoreCase) ||
          string.Equals(file.Ext, ".RctAsm", StringComparison.InvariantCultureIgnoreCase))
      {
        // Optimized files are streamed as stored, with their own extension in the header, and
        // never pass through the cache or the import pipeline.
        Stream stream = await service.ReadFileAsync(file, context.CancellationToken).ConfigureAwait(false);
        // Disposing the BinaryReader also disposes the source stream, so this path needs no
        // separate dispose.
        using (BinaryReader reader = new BinaryReader(stream))
        {
          // Send header 
          await responseStream.WriteAsync(new ReadFileReply
          {
            Header = new ReadFileHeader
            {
              StreamLength = stream.Length,
              ReadFileExt = file.Ext
            }
          }).ConfigureAwait(false);

          // Write operation : we use the same message object and iterate until the whole array has been transmitted.
          while (stream.CanRead && stream.Position < stream.Length && !context.CancellationToken.IsCancellationRequested)
          {
            // Convert the data to be sent to a ByteString
            byte[] chunk = reader.ReadBytes(ChunkSize);
            // Each chunk gets a fresh array from ReadBytes, and nothing writes to that array after
            // wrapping, which is what lets UnsafeWrap share it with the message instead of copying
            // it. The last chunk may be shorter than ChunkSize. A cancelled call leaves the loop
            // between chunks without an error, so the client then receives fewer bytes than the
            // header's StreamLength.
            ReadFileResult result = new ReadFileResult
            {
              Buffer = UnsafeByteOperations.UnsafeWrap(chunk)
            };

            // Send the chunk over to the client
            await responseStream.WriteAsync(new ReadFileReply
            {
              Result = result
            }).ConfigureAwait(false);
          }
        }
        // Returning here means optimized files never reach the cache service.
        return;
      }

      // The lookup passes the file and both tolerances, the same arguments that SaveCacheFileAsync
      // receives at the end of the import path.
      if (cacheFileService != null)
      {
        // stream stays null unless TryOpenCacheFile hands one out, and the finally block below
        // disposes it even if a write to the client throws.
        Stream stream = null;
        try
        {
          if (cacheFileService.TryOpenCacheFile(file,
                                                request.LinearTolerance,
                                                request.AngularTolerance,
                                                out stream))
          {
            // A cache hit is always announced as .RctAsm, whatever the source extension, because
            // the import path below saves its serialized result under that extension.
            using (BinaryReader reader = new BinaryReader(stream))
            {
              // Send header 
              await responseStream.WriteAsync(new ReadFileReply
              {
                Header = new ReadFileHeader
                {
                  StreamLength = stream.Length,
                  ReadFileExt = ".RctAsm"
                }
              }).ConfigureAwait(false);

              // Write operation : we use the same message object and iterate until the whole array has been transmitted.
              while (stream.CanRead && stream.Position < stream.Length && !context.CancellationToken.IsCancellationRequested)
              {
                // Convert the data to be sent to a ByteString
                byte[] chunk = reader.ReadBytes(ChunkSize);
                // Same chunking as the direct path: one fresh array per message, shared with the
                // message without a copy.
                ReadFileResult result = new ReadFileResult
                {
                  Buffer = UnsafeByteOperations.UnsafeWrap(chunk)
                };

                // Send the chunk over to the client
                await responseStream.WriteAsync(new ReadFileReply
                {
                  Result = result
                }).ConfigureAwait(false);
              }
            }
            return;
          }
        }
        finally
        {
          // This dispose runs on the miss path and after any exception while streaming.
          if (stream != null)
            stream.Dispose();
        }
      }

      // No cache file found
      GrpcProgressProvider progressProvider = null;

      // From here on, progress messages come from Parallel.ForEach workers and from the provider's
      // timer as well as from this method.
      try
      {
        // Wrapping the stream lets only one write be pending at a time, as a gRPC server stream
        // requires. Every later write, including the provider's, goes through this wrapper.
        responseStream = new SerializedStreamWriter(responseStream);
        // The provider writes through the same wrapped stream, so its progress messages queue with
        // the main messages instead of overlapping them.
        progressProvider = new GrpcProgressProvider(responseStream);

        // Each phase begins with a progress title: import, volume calculation, rendering, then
        // writing and caching.
        await responseStream.WriteAsync(new ReadFileReply
        {
          ProgressTitle = new ReadFileProgressTitle
          {
            Title = GalriVo.Geometry.Properties.Resources.Progress_ImportFromFile
          }
        }).ConfigureAwait(false);

        //Read file
        IFile fileRead = await service.OpenFileAsync(file, context.CancellationToken, progressProvider).ConfigureAwait(false);
        // A null result sends the stored bytes unchanged, with the original extension and without
        // caching, after the import title has already been written.
        if (fileRead == null)
        {
          //-------------------------------------
          //Cached file to GalriVo
          //-------------------------------------
          using (Stream stream = await service.ReadFileAsync(file, context.CancellationToken).ConfigureAwait(false))
          using (BinaryReader reader = new BinaryReader(stream))
          {
            // Send header 
            await responseStream.WriteAsync(new ReadFileReply
            {
              Header = new ReadFileHeader
              {
                StreamLength = stream.Length,
                ReadFileExt = file.Ext
              }
            }).ConfigureAwait(false);

            // Write operation : we use the same message object and iterate until the whole array has been transmitted.
            while (stream.CanRead && stream.Position < stream.Length && !context.CancellationToken.IsCancellationRequested)
            {
              // Convert the data to be sent to a ByteString
              byte[] chunk = reader.ReadBytes(ChunkSize);
              ReadFileResult result = new ReadFileResult
              {
                Buffer = UnsafeByteOperations.UnsafeWrap(chunk)
              };

              // Send the chunk over to the client
              await responseStream.WriteAsync(new ReadFileReply
              {
                Result = result
              }).ConfigureAwait(false);
            }
          }
          // The finally block still disposes the provider and forces a collection on this path.
          return;
        }

        //-------------------------------------
        //Import file to GalriVo
        //-------------------------------------
        await responseStream.WriteAsync(new ReadFileReply
        {
          ProgressTitle = new ReadFileProgressTitle
          {
            Title = GalriVo.Geometry.Properties.Resources.Progress_VolumesCalculation
          }
        }).ConfigureAwait(false);
        HashSet<IShape> items;
        // Every shape from the opened file gets GetRelativeBox called in parallel before import.
        // The return value is not used, so only the call's effect on the shape matters.
        fileRead.GetItems(out items);

        int progress = 0;
        int lastProgress = 0;
        // progressEnd is one percent of the item count, so progress / progressEnd is the
        // percentage done. With 250 items progressEnd is 2.5, and after 5 items cur is 2. With no
        // items the body never runs, so the division never meets a zero divisor.
        double progressEnd = items.Count / 100.0;
        Parallel.ForEach(items, (shape) =>
        {
          shape.GetRelativeBox();
          // Interlocked keeps the shared counter exact across workers. The increment's result is
          // not used, though, so the read of progress on the next line may already include other
          // workers' increments.
          Interlocked.Increment(ref progress);
          int cur = (int)(progress / progressEnd);
          // A report goes out only when the whole percentage rises, which limits each phase to
          // about a hundred progress messages. Cancellation is checked only at those points, and
          // throwing there ends Parallel.ForEach with an AggregateException.
          if (cur > lastProgress)
          {
            lastProgress = cur;
            progressProvider.Report(new ProgressValue(cur));
            context.CancellationToken.ThrowIfCancellationRequested();
          }
        });
        // The import gets a new document built with the requested tolerances and named after the
        // source file. The root scene and the document are linked to each other before import
        // starts.
        SceneDocument document = new SceneDocument(request.LinearTolerance, request.AngularTolerance);
        document.SetUserNameRaw(file.Name);
        Scene scene = new Scene();
        document.SetRootRaw(scene);
        scene.SetDocumentRaw(document);

        // The mesh parameters reuse the document's tolerances and are shared by the import's
        // handle context and the rendering pass below.
        MeshMakerParameter meshParameters = new MeshMakerParameter(document.LinearTolerance, document.AngularTolerance);

        HandleContext handleContext = new HandleContext { Parameters = meshParameters };
        bool isImported = await document.ImportFromFileAsync(fileRead, file.Name, false, handleContext).ConfigureAwait(false);
        // A failed import ends the call after the progress messages but before any header, so the
        // client receives no file data.
        if (!isImported)
          return;

        await responseStream.WriteAsync(new ReadFileReply
        {
          ProgressTitle = new ReadFileProgressTitle
          {
            Title = GalriVo.Geometry.Properties.Resources.Progress_RenderingCalculation
          }
        }).ConfigureAwait(false);

        // Only shapes that are not occurrences are rendered, and copying into a HashSet keeps each
        // shape once.
        HashSet<IShape> shapes = new HashSet<IShape>(document.Scene.ShapeList);
        shapes.RemoveWhere(s => s.IsOccurrence);

        // The counters are reset so the rendering phase reports its own 0 to 100 percent scale.
        progress = 0;
        lastProgress = 0;
        progressEnd = shapes.Count / 100.0;
        Parallel.ForEach(shapes, (shape) =>
        {
          // Each shape gets its own writer, so no writer instance is shared between worker
          // threads.
          RenderingMeshFWriter writer = new RenderingMeshFWriter();
          shape.GetOrCreateRendering(writer, meshParameters);
          Interlocked.Increment(ref progress);
          int cur = (int)(progress / progressEnd);
          if (cur > lastProgress)
          {
            lastProgress = cur;
            progressProvider.Report(new ProgressValue(cur));
            context.CancellationToken.ThrowIfCancellationRequested();
          }
        });

        await responseStream.WriteAsync(new ReadFileReply
        {
          ProgressTitle = new ReadFileProgressTitle
          {
            Title = GalriVo.Geometry.Properties.Resources.Progress_FileWritingAndCaching
          }
        }).ConfigureAwait(false);

        

        //-------------------------------------
        // Create TextBasedv2 from file
        //-------------------------------------
        using (MemoryStream memory = new MemoryStream())
        {
          // Serialize new file
          document.Save(memory, SerializerType.TextBased, context.CancellationToken, progressProvider);
          // The buffer is rewound after Save so the cache save reads the serialized document from
          // its first byte. The header then announces the buffer's full length with the .RctAsm
          // extension under which the cache stores it.
          memory.Seek(0, SeekOrigin.Begin);

          // Save serialized new file
          if (cacheFileService != null)
            await cacheFileService.SaveCacheFileAsync(file,
                                                    request.LinearTolerance,
                                                    request.AngularTolerance,
                                                    memory,
                                                    ".RctAsm",
                                                    context.CancellationToken).ConfigureAwait(false);

          // Send header
          using (BinaryReader reader = new BinaryReader(memory))
          {
            // Send header 
            await responseStream.WriteAsync(new ReadFileReply
            {
              Header = new ReadFileHeader
              {
                StreamLength = memory.Length,
                ReadFileExt = ".RctAsm"
              }
            }).ConfigureAwait(false);

            // Write operation : we use the same message object and iterate until the whole array has been transmitted.
            while (memory.CanRead && memory.Position < memory.Length && !context.CancellationToken.IsCancellationRequested)
            {
              // Convert the data to be sent to a ByteString
              byte[] chunk = reader.ReadBytes(ChunkSize);
              // The serialized buffer is streamed in the same fresh-array chunks as the other
              // paths.
              ReadFileResult result = new ReadFileResult
              {
                Buffer = UnsafeByteOperations.UnsafeWrap(chunk)
              };

              // Send the chunk over to the client
              await responseStream.WriteAsync(new ReadFileReply
              {
                Result = result
              }).ConfigureAwait(false);
            }
          }
        }
      }
      finally
      {
        // Free all handles
        if (progressProvider != null)
          progressProvider.Dispose();
        // A full collection is forced at the end of every ReadFile that reaches this block,
        // whether it succeeds, returns early or throws. The provider is disposed first so its
        // timer stops before the collection.
        GC.Collect();
      }
    }

    /// <summary>
    /// Receives a file to store through the storages service. The client sends a header naming the
    /// file, data chunks, and an end message holding the byte count.
    /// </summary>
    public override async Task<WriteFileReply> WriteFile(IAsyncStreamReader<WriteFileRequest> requestStream, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // The header message opens stream, so the protocol expects the header before any data. The
      // finally block closes whatever was opened.
      Stream stream = null;
      try
      {
        bool ret = false;
        // Messages are handled in arrival order until the client completes its stream. Cancelling
        // the call stops MoveNext.
        while (await requestStream.MoveNext(context.CancellationToken).ConfigureAwait(false))
        {
          WriteFileRequest message = requestStream.Current;
          if (message.RequestTypeCase == WriteFileRequest.RequestTypeOneofCase.Data)
          {
            // Each data chunk is appended at the current position of the destination stream.
            message.Data.Buffer.WriteTo(stream);
          }
          else if (message.RequestTypeCase == WriteFileRequest.RequestTypeOneofCase.Header)
          {
            IStorageFile file = message.Header.File;
            // A header without a file stops reading further messages, and the reply then reports
            // false.
            if (file == null)
              break;

            IStoragesService storagesService = ApplicationContext.Current.StoragesService;
            stream = await storagesService.WriteFileAsync(file, context.CancellationToken).ConfigureAwait(false);
          }
          else if (message.RequestTypeCase == WriteFileRequest.RequestTypeOneofCase.End)
          {
            // Success needs the final length to equal the client's count. Chunks of 1,048,576,
            // 1,048,576 and 500,000 bytes with BytesSended 2,597,152 give true, and any shortfall
            // gives false. A later end message would overwrite ret.
            ret = stream.Length == message.End.BytesSended;
          }
        }

        return new WriteFileReply { Ret = ret };
      }
      finally
      {
        // Close runs whether the loop ended normally, by break or by an exception.
        if (stream != null)
          stream.Close();
      }
    }

    /// <summary>
    /// Returns the file's size and last modification time, or neutral defaults.
    /// </summary>
    public async override Task<GetPropertiesReply> GetProperties(GetPropertiesRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // The reply starts with size 0 and the minimum timestamp, which is what the client receives
      // for a missing file or a missing storages service.
      GetPropertiesReply reply = new GetPropertiesReply
      {
        Properties = new GrpcStorageFileProperties
        {
          Size = 0,
          LastModification = defaultLastModification,
        }
      };

      IStorageFile file = request.File;
      if (file == null)
        return reply;

      IStoragesService service = ApplicationContext.Current.StoragesService;
      if (service == null)
        return reply;

      FileProperties properties = await service.GetPropertiesAsync(file, context.CancellationToken).ConfigureAwait(false);
      reply.Properties.Size = properties.Size;
      // Timestamp.FromDateTime accepts only UTC, so this relies on the storages service returning
      // LastModification with Kind Utc.
      reply.Properties.LastModification = Timestamp.FromDateTime(properties.LastModification);
      return reply;
    }

    /// <summary>
    /// Returns the file's header serialized to bytes, or an empty buffer.
    /// </summary>
    public async override Task<GetFileHeaderReply> GetFileHeader(GetFileHeaderRequest request, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      GetFileHeaderReply reply = new GetFileHeaderReply();

      IStorageFile file = request.File;
      if (file == null)
        return reply;

      IStoragesService service = ApplicationContext.Current.StoragesService;
      if (service == null)
        return reply;

      // Any failure while fetching or saving the header is swallowed and answered with an empty
      // buffer, exactly like a missing header, so the client cannot tell the two apart.
      try
      {
        IFileHeader fileHeader = await service.GetFileHeaderAsync(file, context.CancellationToken).ConfigureAwait(false);
        if (fileHeader == null)
          return reply;

        byte[] buffer = fileHeader.Save(context.CancellationToken);
        if (buffer == null)
          return reply;

        // UnsafeWrap shares the array instead of copying it, which relies on nothing writing to
        // buffer afterwards.
        reply.Buffer = UnsafeByteOperations.UnsafeWrap(buffer);

        return reply;
      }
      catch
      {
        return reply;
      }
    }

    /// <summary>
    /// Streams a file from the repository directory: a header with the length, then data chunks.
    /// </summary>
    public async override Task DownloadFile(DownloadFileRequest request, IServerStreamWriter<DownloadFileReply> responseStream, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      // Check path
      if (string.IsNullOrEmpty(request.Path))
        return;

      // Check file
      string filePath = Path.Combine(repositoryDirectory, request.Path);
      // Path.Combine returns request.Path unchanged when it is absolute, and segments such as ../
      // can climb upward. The combined path therefore has to resolve inside the repository;
      // otherwise the stream ends with no message.
      if (!IsInsideDirectory(repositoryDirectory, filePath))
        return;
      // A missing file also ends the stream with no message, so the client tells failure apart
      // only by the absence of a header.
      bool exists = await ApplicationContext.Current.FileHelper.FileExistsAsync(filePath).ConfigureAwait(false);
      if (!exists)
        return;

      // Create stream of file
      Stream stream = await ApplicationContext.Current.FileHelper.FileReadAsync(filePath).ConfigureAwait(false);

      // Create reader
      using (BinaryReader reader = new BinaryReader(stream))
      {
        // Send header 
        await responseStream.WriteAsync(new DownloadFileReply
        {
          Header = new DownloadFileHeader
          {
            StreamLength = stream.Length,
          }
        }).ConfigureAwait(false);

        // Write operation : we use the same message object and iterate until the whole array has been transmitted.
        while (stream.CanRead && stream.Position < stream.Length && !context.CancellationToken.IsCancellationRequested)
        {
          // Convert the data to be sent to a ByteString
          byte[] chunk = reader.ReadBytes(ChunkSize);
          // Chunks are built the same way as in ReadFile. Disposing the reader at the end disposes
          // the file stream too.
          DownloadFileResult result = new DownloadFileResult
          {
            Buffer = UnsafeByteOperations.UnsafeWrap(chunk)
          };

          // Send the chunk over to the client
          await responseStream.WriteAsync(new DownloadFileReply
          {
            Result = result
          }).ConfigureAwait(false);
        }
      }
    }

    /// <summary>
    /// Stores an uploaded file under the repository directory, using the same header, data and end
    /// protocol as WriteFile.
    /// </summary>
    public async override Task<UploadFileReply> UploadFile(IAsyncStreamReader<UploadFileRequest> requestStream, ServerCallContext context)
    {
      if (!ApplicationContext.Current.LicenseService.Check())
      {
        logger.LogError(GetErrorMessage());
        throw new RpcException(new Status(StatusCode.Unknown, "License"));
      }

      Stream stream = null;
      try
      {
        bool ret = false;
        while (await requestStream.MoveNext(context.CancellationToken).ConfigureAwait(false))
        {
          UploadFileRequest message = requestStream.Current;
          if (message.RequestTypeCase == UploadFileRequest.RequestTypeOneofCase.Data)
          {
            message.Data.Buffer.WriteTo(stream);
          }
          else if (message.RequestTypeCase == UploadFileRequest.RequestTypeOneofCase.Header)
          {
            // Check destination file path
            if (string.IsNullOrEmpty(message.Header.UploadFilePath))
              break;

            // Create destination stream
            string filePath = Path.Combine(repositoryDirectory, message.Header.UploadFilePath);
            // The same containment test as DownloadFile. A path outside the repository stops
            // reading before any stream is opened, so the reply is false.
            if (!IsInsideDirectory(repositoryDirectory, filePath))
              break;
            // Missing parent directories are created before the destination file is opened.
            string directory = Path.GetDirectoryName(filePath);
            bool exists = await ApplicationContext.Current.DirectoryHelper.DirectoryExistsAsync(directory).ConfigureAwait(false);
            if (!exists)
              await ApplicationContext.Current.DirectoryHelper.DirectoryCreateAsync(directory).ConfigureAwait(false);
            stream = await ApplicationContext.Current.FileHelper.FileWriteAsync(filePath, true).ConfigureAwait(false);
          }
          else if (message.RequestTypeCase == UploadFileRequest.RequestTypeOneofCase.End)
          {
            // As in WriteFile, the upload succeeds only when the written length equals the
            // client's count.
            ret = stream.Length == message.End.BytesSended;
          }
        }

        return new UploadFileReply { Ret = ret };
      }
      finally
      {
        if (stream != null)
          stream.Close();
      }
    }

    /// <summary>
    /// Reports the current server, language and storage settings without a license check.
    /// </summary>
    public override Task<GetOptionsReply> GetOptions(GetOptionsRequest request, ServerCallContext context)
    {
      // Starts empty, so a missing options manager or a missing option set leaves its fields at
      // protobuf defaults.
      GetOptionsReply reply = new GetOptionsReply();

      IOptionsManager manager = ApplicationContext.Current.OptionsManager;
      if (manager != null)
      {
        // TelmeTroOptions
        TelmeTroOptions telmeTroOptions = manager.Get<TelmeTroOptions>();
        if (telmeTroOptions != null)
        {
          reply.ServerPort = telmeTroOptions.ServerPort;
          reply.UseHttps = telmeTroOptions.UseHttps;
          // Null directories become empty strings because protobuf string setters reject null.
          reply.CacheDirectory = string.IsNullOrEmpty(telmeTroOptions.CacheDirectory) ? string.Empty : telmeTroOptions.CacheDirectory;
          reply.RepositoryDirectory = string.IsNullOrEmpty(telmeTroOptions.RepositoryDirectory) ? string.Empty : telmeTroOptions.RepositoryDirectory;
          reply.AutomaticUpdate = telmeTroOptions.AutomaticUpdate;
          reply.TelmeTroAdminDirectory = string.IsNullOrEmpty(telmeTroOptions.TelmeTroAdminDirectory) ? string.Empty : telmeTroOptions.TelmeTroAdminDirectory;
          reply.TelmeTroId = telmeTroOptions.TelmeTroIdentifier.ToString();
        }          

        // ApplicationGeneralOptions
        ApplicationGeneralOptions applicationGeneralOptions = ApplicationContext.Current.OptionsManager.Get<ApplicationGeneralOptions>();
        if(applicationGeneralOptions != null)
        {
          reply.Language = applicationGeneralOptions.CurrentLanguageDescr;
        }

        // Storage config
        StoragesServiceOptions storagesServiceOptions = ApplicationContext.Current.OptionsManager.Get<StoragesServiceOptions>();
        // Connector configurations are appended through the Fill overload that turns options into
        // messages.
        if (storagesServiceOptions != null)
          Fill(storagesServiceOptions.ConnectorConfigurations, reply.StorageConfigurations);
      }
      return Task.FromResult(reply);
    }

    /// <summary>
    /// Applies the client's settings to the live options and saves them once, only when something
    /// changed.
    /// </summary>
    public async override Task<SetOptionsReply> SetOptions(SetOptionsRequest request, ServerCallContext context)
    {
      bool ret = false;

      // Get option manager
      IOptionsManager manager = ApplicationContext.Current.OptionsManager;
      if (manager != null)
      {
        // modif gathers whether any section changed, so the options are saved once at the end
        // instead of once per section.
        bool modif = false;

        // TelmeTroOptions
        TelmeTroOptions telmeTroOptions = manager.Get<TelmeTroOptions>();
        // The request's values are copied into a new TelmeTroOptions that is only handed to
        // Equalise on the live options; Guid.Parse throws on a malformed TelmeTroId and fails the
        // call. modif takes Equalise's result, and this section must run first because the later
        // sections only ever set modif to true.
        if (telmeTroOptions != null)
        {
          // Fill safe options
          TelmeTroOptions safeOptions = new TelmeTroOptions
          {
            ServerPort = request.ServerPort,
            UseHttps = request.UseHttps,
            CacheDirectory = request.CacheDirectory,
            RepositoryDirectory = request.RepositoryDirectory,
            AutomaticUpdate = request.AutomaticUpdate,
            TelmeTroAdminDirectory = request.TelmeTroAdminDirectory,
            TelmeTroIdentifier = Guid.Parse(request.TelmeTroId)
          };

          // might have changes in options
          modif = telmeTroOptions.Equalise(safeOptions);
        }

        // ApplicationGeneralOptions
        ApplicationGeneralOptions applicationGeneralOptions = manager.Get<ApplicationGeneralOptions>();
        if (applicationGeneralOptions != null)
        {
          // A language description that is not recognised leaves the current language as it is and
          // does not count as a change.
          if (LanguageHelper.TryGetLanguageFromDescription(request.Language, out Language language))
          {
            if (applicationGeneralOptions.CurrentLanguage != language)
            {
              // Update options
              applicationGeneralOptions.CurrentLanguage = language;
              modif = true;
            }
          }
        }

        // Storage config
        StoragesServiceOptions storagesServiceOptions = manager.Get<StoragesServiceOptions>();
        if (storagesServiceOptions != null)
        {
          // Fill updates existing connectors in place and sets modif on any change. It returns a
          // new list only when connectors were added, and null means the current list stays in
          // place.
          List<IStorageConnectorConfiguration> list = Fill(request.StorageConfigurations, storagesServiceOptions.ConnectorConfigurations, ref modif);
          if (list != null)
            storagesServiceOptions.ConnectorConfigurations = list;
        }

        // Need save options
        if (modif)
          ret = await manager.SaveAsync().ConfigureAwait(false);
      }

      // ret stays false when nothing changed, so false does not by itself mean that saving failed.
      return new SetOptionsReply { Ret = ret };
    }

    /// <summary>
    /// Imports a license from the text the client sends and reports the outcome as an integer.
    /// </summary>
    public override async Task<ImportLicenseReply> ImportLicense(ImportLicenseRequest request, ServerCallContext context)
    {
      int importReturn;

      ILicenseService licenseService = ApplicationContext.Current.LicenseService;
      if (licenseService != null)
      {
        ImportReturn result = await licenseService.ImportFromStringAsync(request.License, context.CancellationToken).ConfigureAwait(false);
        // The enum outcome is sent as its integer, so clients map it back using the same
        // numbering.
        importReturn = (int)result;
      }
      else
      {
        // Without a license service the call still answers, with the error outcome rather than an
        // exception.
        importReturn = (int)ImportReturn.Error;
      }

      return new ImportLicenseReply { ImportReturn = importReturn };
    }

    /// <summary>
    /// Lists installed licenses, optionally only those with one identifier.
    /// </summary>
    public override Task<GetLicensesReply> GetLicenses(GetLicensesRequest request, ServerCallContext context)
    {
      GetLicensesReply reply = new GetLicensesReply();

      ILicenseService licenseService = ApplicationContext.Current.LicenseService;
      if (licenseService == null)
        return Task.FromResult(reply);

      // Optional filter on identifier
      if (string.IsNullOrEmpty(request.Identifier) || !Guid.TryParse(request.Identifier, out Guid identifier))
        identifier = Guid.Empty;

      // An empty or unparseable identifier becomes Guid.Empty, which turns the filter off so every
      // license is returned. Otherwise only licenses with that identifier are returned.
      foreach (ILicenseData license in licenseService.Licenses)
      {
        if (identifier != Guid.Empty && identifier != license.Identifier)
          continue;

        GrpcLicenseData grpcLicenseData = new GrpcLicenseData
        {
          GrpcIdentifier = license.Identifier.ToString(),
          GrpcProduct = license.Product,
          GrpcDeviceId = license.DeviceId,
          GrpcLicenseType = (int)license.LicenseType,
          GrpcQuantity = license.Quantity,
          GrpcExpiration = Timestamp.FromDateTimeOffset(license.Expiration)
        };

        // A license without features gets an empty feature list.
        if (license.Features != null)
        {
          foreach (KeyValuePair<string, string> feature in license.Features)
            grpcLicenseData.GrpcFeatures.Add(new GrpcFeature { Key = feature.Key, Value = feature.Value });
        }

        reply.Licences.Add(grpcLicenseData);
      }

      return Task.FromResult(reply);
    }

    /// <summary>
    /// Reports whether a valid license is present and, when it is not, lists the license error
    /// messages.
    /// </summary>
    public override Task<HaveValidLicenseReply> HaveValidLicense(HaveValidLicenseRequest request, ServerCallContext context)
    {
      HaveValidLicenseReply reply = new HaveValidLicenseReply { Ret = false };

      ILicenseService licenseService = ApplicationContext.Current.LicenseService;
      if (licenseService == null)
        return Task.FromResult(reply);

      reply.Ret = licenseService.Check();
      // The error text is split on the " ; " separator that GetErrorMessage joins with, one entry
      // per notification, so "A ; B" becomes "A" and "B". With no matching notification the split
      // yields a single empty string.
      if (!reply.Ret)
        reply.Errors.Add(GetErrorMessage().Split(" ; ", StringSplitOptions.None));

      return Task.FromResult(reply);
    }

    /// <summary>
    /// Copies each connector configuration into its message form, picking the derived part by
    /// runtime type. A configuration that is not local disk, network or FTP gets no derived part
    /// but keeps its identifier and sub-configurations. The FTP password is copied in its encrypted
    /// form.
    /// </summary>
    public static void Fill(IList<IStorageConnectorConfiguration> inSource, Google.Protobuf.Collections.RepeatedField<GrpcStorageConnectorConfiguration> inDestination)
    {
      // A null source or destination leaves the destination unchanged.
      if (inSource == null || inDestination == null)
        return;

      foreach (IStorageConnectorConfiguration storageConfiguration in inSource)
      {
        GrpcStorageConnectorConfiguration grpcStorageConnectorConfiguration = new GrpcStorageConnectorConfiguration
        {
          ConnectorIdentifier = storageConfiguration.ConnectorIdentifier.ToString(),
        };

        // Derived configuration
        if (storageConfiguration is LocalDiskStorageConnectorConfiguration)
        {
          // The local disk variant carries no settings of its own; its kind alone is what the
          // message records.
          grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration = new GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration
          {
            LocalDisk = new GrpcLocalDiskStorageConnectorConfiguration { }
          };
        }
        else if (storageConfiguration is NetworkStorageConnectorConfiguration networkStorageConnectorConfiguration)
        {
          grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration = new GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration
          {
            Network = new GrpcNetworkConnectorConfiguration
            {
              Host = networkStorageConnectorConfiguration.Host,
              Port = networkStorageConnectorConfiguration.Port,
              UseHttps = networkStorageConnectorConfiguration.UseHttps
            }
          };
        }
        else if (storageConfiguration is FtpStorageConnectorConfiguration ftpStorageConnectorConfiguration)
        {
          grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration = new GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration
          {
            Ftp = new GrpcFtpStorageConnectorConfiguration
            {
              Host = ftpStorageConnectorConfiguration.Host,
              Login = ftpStorageConnectorConfiguration.Login,
              EncryptedPwd = ftpStorageConnectorConfiguration.EncryptedPwd
            }
          };
        }

        // Add configurations
        if (storageConfiguration.StorageConfigurations != null)
        {
          // Each sub-configuration keeps its identifier, path and name, so the reverse Fill can
          // later match entries by identifier.
          foreach (IStorageConfiguration subStorageConfiguration in storageConfiguration.StorageConfigurations)
          {
            GrpcStorageConfiguration grpcStorageConfiguration = new GrpcStorageConfiguration
            {
              Identifier = subStorageConfiguration.Identifier.ToString(),
              Path = subStorageConfiguration.Path,
              Name = subStorageConfiguration.Name,
            };
            grpcStorageConnectorConfiguration.Configurations.Add(grpcStorageConfiguration);
          }
        }

        // Connectors are appended in the source list's order.
        inDestination.Add(grpcStorageConnectorConfiguration);
      }
    }

    /// <summary>
    /// Merges the client's connector list into the live one. Known connectors, matched by
    /// ConnectorIdentifier, are updated in place; unknown ones are built and added to a copy of the
    /// list, which is returned; connectors missing from the request stay as they are. It returns
    /// null when nothing was added, including when inSource is null.
    /// </summary>
    public static List<IStorageConnectorConfiguration> Fill(Google.Protobuf.Collections.RepeatedField<GrpcStorageConnectorConfiguration> inSource, List<IStorageConnectorConfiguration> inDestination, ref bool ioModif)
    {
      if (inSource == null)
        return null;

      // Created from inDestination only on the first addition, so the live list itself never gains
      // entries here, and a null return means there were no additions.
      List<IStorageConnectorConfiguration> storageAdded = null;

      foreach (GrpcStorageConnectorConfiguration grpcStorageConnectorConfiguration in inSource)
      {
        // Guid.Parse throws on a malformed identifier, which stops the merge part-way with the
        // earlier in-place updates already applied.
        Guid connectorIdentifier = Guid.Parse(grpcStorageConnectorConfiguration.ConnectorIdentifier);

        IStorageConnectorConfiguration storageConnectorConfiguration = inDestination.FirstOrDefault(c => c.ConnectorIdentifier == connectorIdentifier);
        if (storageConnectorConfiguration == null)
        {
          // Build sub items configuration
          IStorageConfiguration[] subStorageConfigurations = new IStorageConfiguration[grpcStorageConnectorConfiguration.Configurations.Count];
          // New sub-configurations keep the identifiers the client sent.
          for (int i = 0; i < grpcStorageConnectorConfiguration.Configurations.Count; i++)
          {
            GrpcStorageConfiguration subItem = grpcStorageConnectorConfiguration.Configurations[i];
            subStorageConfigurations[i] = new StorageConfiguration(Guid.Parse(subItem.Identifier),
                                                                    subItem.Path,
                                                                    subItem.Name);
          }

          // Build specific configuration
          IStorageConnectorConfiguration newItem = null;
          // An unset or unknown derived kind leaves newItem null, so that connector is skipped.
          switch (grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.ItemTypeCase)
          {
            //---------------------------------
            // Local disk
            //--------------------------------
            case GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration.ItemTypeOneofCase.LocalDisk:
              // The local disk constructor takes no connector identifier, unlike the network and
              // FTP constructors below.
              newItem = new LocalDiskStorageConnectorConfiguration(subStorageConfigurations);
              break;

            //---------------------------------
            // Network
            //--------------------------------
            case GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration.ItemTypeOneofCase.Network:
              string host = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.Host;
              int port = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.Port;
              bool useHttps = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.UseHttps;
              newItem = new NetworkStorageConnectorConfiguration(connectorIdentifier,
                                                                host,
                                                                port,
                                                                useHttps,
                                                                subStorageConfigurations);
              break;

            //---------------------------------
            // Ftp
            //--------------------------------
            case GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration.ItemTypeOneofCase.Ftp:
              string ftpHost = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.Host;
              string login = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.Login;
              string encryptedPwd = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.EncryptedPwd;
              // A new FTP connector gets the password through Decrypt, whereas updates to an
              // existing FTP connector below store the client's text directly in EncryptedPwd.
              newItem = new FtpStorageConnectorConfiguration(connectorIdentifier,
                                                            ftpHost,
                                                            login,
                                                            encryptedPwd.Decrypt(),
                                                            subStorageConfigurations);
              break;

            default:
              break;
          }

          // Adding
          if (newItem != null)
          {
            if (storageAdded == null)
              storageAdded = new List<IStorageConnectorConfiguration>(inDestination);
            storageAdded.Add(newItem);
          }
        }
        else
        {
          // Specific setting for each configuration
          switch (grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.ItemTypeCase)
          {
            //---------------------------------
            // Network
            //--------------------------------
            case GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration.ItemTypeOneofCase.Network:
              // A kind that does not match the stored connector, or a local disk connector, is
              // ignored here. Only network and FTP settings are compared, field by field.
              if (storageConnectorConfiguration is NetworkStorageConnectorConfiguration networkConnectorConfiguration)
              {
                string newHost = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.Host;
                int newPort = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.Port;
                bool newUseHttps = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Network.UseHttps;

                // Ordinal comparison, and each differing field sets ioModif on its own.
                if (!string.Equals(networkConnectorConfiguration.Host, newHost))
                {
                  networkConnectorConfiguration.Host = newHost;
                  ioModif = true;
                }
                if (networkConnectorConfiguration.Port != newPort)
                {
                  networkConnectorConfiguration.Port = newPort;
                  ioModif = true;
                }
                if (networkConnectorConfiguration.UseHttps != newUseHttps)
                {
                  networkConnectorConfiguration.UseHttps = newUseHttps;
                  ioModif = true;
                }
              }
              break;

            //---------------------------------
            // Ftp
            //--------------------------------
            case GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration.ItemTypeOneofCase.Ftp:
              if (storageConnectorConfiguration is FtpStorageConnectorConfiguration ftpStorageConnectorConfiguration)
              {
                string newHost = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.Host;
                string newLogin = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.Login;
                string newEncryptedPwd = grpcStorageConnectorConfiguration.DerivedStorageConnectorConfiguration.Ftp.EncryptedPwd;
                if (!string.Equals(ftpStorageConnectorConfiguration.Host, newHost))
                {
                  ftpStorageConnectorConfiguration.Host = newHost;
                  ioModif = true;
                }
                if (!string.Equals(ftpStorageConnectorConfiguration.Login, newLogin))
                {
                  ftpStorageConnectorConfiguration.Login = newLogin;
                  ioModif = true;
                }
                if (!string.Equals(ftpStorageConnectorConfiguration.EncryptedPwd, newEncryptedPwd))
                {
                  ftpStorageConnectorConfiguration.EncryptedPwd = newEncryptedPwd;
                  ioModif = true;
                }
              }
              break;

            default:
              break;
          }

          // Sub Storage configurations
          List<IStorageConfiguration> storageConfigurationsAdded = null;
          // Sub-configurations are merged by identifier. Known ones get path and name updated in
          // place, and unknown ones are added to a copy made on first need, through the
          // constructor that takes no identifier.
          foreach (GrpcStorageConfiguration storageConfiguration in grpcStorageConnectorConfiguration.Configurations)
          {
            Guid identifier = Guid.Parse(storageConfiguration.Identifier);

            // Guid.Parse on the line above throws for a malformed sub-configuration identifier,
            // just as for connector identifiers.
            IStorageConfiguration knownStorageConfiguration = storageConnectorConfiguration.StorageConfigurations.FirstOrDefault(c => c.Identifier == identifier);
            if (knownStorageConfiguration != null)
            {
              // Update existing path config
              if (!string.Equals(knownStorageConfiguration.Path, storageConfiguration.Path))
              {
                knownStorageConfiguration.Path = storageConfiguration.Path;
                ioModif = true;
              }
              if (!string.Equals(knownStorageConfiguration.Name, storageConfiguration.Name))
              {
                knownStorageConfiguration.Name = storageConfiguration.Name;
                ioModif = true;
              }
            }
            else
            {
              // Add new path configuration
              if (storageConfigurationsAdded == null)
                storageConfigurationsAdded = new List<IStorageConfiguration>(storageConnectorConfiguration.StorageConfigurations);
              storageConfigurationsAdded.Add(new StorageConfiguration(storageConfiguration.Path,
                                                                      storageConfiguration.Name));
            }
          }

          // Check removed sub configurations
          for (int i = 0; i < storageConnectorConfiguration.StorageConfigurations.Count; i++)
          {
            // This removal pass walks the original list and drops from the copy every stored entry
            // whose identifier the request lacks. With stored A, B and requested A, C, the copy
            // becomes A, B, C after the adds and A, C after this pass.
            IStorageConfiguration storageConfiguration = storageConnectorConfiguration.StorageConfigurations[i];

            if (!grpcStorageConnectorConfiguration.Configurations.Any(c => Guid.Parse(c.Identifier) == storageConfiguration.Identifier))
            {
              if (storageConfigurationsAdded == null)
                storageConfigurationsAdded = new List<IStorageConfiguration>(storageConnectorConfiguration.StorageConfigurations);
              storageConfigurationsAdded.Remove(storageConfiguration);
            }
          }

          // Set new list of sub configuration
          if (storageConfigurationsAdded != null)
          {
            // The copy replaces the list only when something was added or removed, and that always
            // counts as a change.
            storageConnectorConfiguration.StorageConfigurations = storageConfigurationsAdded;
            ioModif = true;
          }
        }
      }

      // Any added connector also marks the options as modified.
      if (storageAdded != null)
        ioModif = true;

      return storageAdded;
    }
    #endregion

    #region private methods
    /// <summary>
    /// Wraps a response stream so that concurrent WriteAsync callers queue on a one-slot semaphore,
    /// keeping at most one write pending on the inner stream. WriteOptions passes straight through
    /// to the inner stream.
    /// </summary>
    private sealed class SerializedStreamWriter : IServerStreamWriter<ReadFileReply>
    {
      private readonly IServerStreamWriter<ReadFileReply> inner;
      private readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);

      public SerializedStreamWriter(IServerStreamWriter<ReadFileReply> inInner)
      {
        inner = inInner;
      }

      public WriteOptions WriteOptions
      {
        get => inner.WriteOptions;
        set => inner.WriteOptions = value;
      }

      public async Task WriteAsync(ReadFileReply message)
      {
        // Waiting asynchronously frees worker and timer threads while an earlier message is still
        // being written.
        await gate.WaitAsync().ConfigureAwait(false);
        try
        {
          await inner.WriteAsync(message).ConfigureAwait(false);
        }
        finally
        {
          // Releasing in finally means a failed write does not block every later writer.
          gate.Release();
        }
      }
    }

    /// <summary>
    /// Makes both paths absolute with Path.GetFullPath, which resolves . and .. segments, and gives
    /// the base exactly one trailing separator before an ordinal prefix test. With base /repo,
    /// /repo/a/../b.txt becomes /repo/b.txt and passes, while /repo2/x and /repo/../x fail; the
    /// separator also keeps a sibling such as /repository out. An empty base means the current
    /// directory, and the base itself fails because it lacks the separator.
    /// </summary>
    private static bool IsInsideDirectory(string inBaseDirectory, string inPath)
    {
      string baseDirectory = Path.GetFullPath(string.IsNullOrEmpty(inBaseDirectory) ? "." : inBaseDirectory)
                                 .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
      string fullPath = Path.GetFullPath(inPath);
      // Ordinal comparison is case-sensitive, so a path that differs only in letter case from the
      // base is rejected.
      return fullPath.StartsWith(baseDirectory, StringComparison.Ordinal);
    }

    /// <summary>
    /// Runs inAction on contiguous index ranges in parallel, with Partitioner.Create choosing the
    /// boundaries between inFromInclusive and inToExclusive. Exceptions from each range are
    /// collected rather than stopping the loop, and after all ranges finish they are thrown
    /// together in one AggregateException, so one failing range does not cancel the others.
    /// </summary>
    private static void ForRange(int inFromInclusive, int inToExclusive, Action<int, int> inAction, ParallelOptions inParallelOptions)
    {
      var rangePartitioner = Partitioner.Create(inFromInclusive, inToExclusive);
      var exceptions = new ConcurrentQueue<Exception>();
      Parallel.ForEach(rangePartitioner, inParallelOptions, (range) =>
      {
        try
        {
          inAction(range.Item1, range.Item2);
        }
        catch (Exception ex)
        {
          exceptions.Enqueue(ex);
        }
      });
      if (exceptions.Count > 0)
        throw new AggregateException("ConnectedStorageService.ReadFile : Exception(s) in ForRange", exceptions);
    }

    /// <summary>
    /// Splits [inFromInclusive, inToExclusive) into consecutive ranges of inRangeSize, clipping the
    /// last one, so (0, 10, 4) gives (0,4), (4,8), (8,10). An empty span gives an empty list.
    /// inRangeSize must be positive for the loop to advance, and the capacity of 10 is only a
    /// starting size.
    /// </summary>
    private static IList<Tuple<int, int>> CreateRanges(int inFromInclusive, int inToExclusive, int inRangeSize)
    {
      List<Tuple<int, int>> ret = new List<Tuple<int, int>>(10);
      for (int i = inFromInclusive; i < inToExclusive; i += inRangeSize)
      {
        int start = i;
        int end = (i + inRangeSize);
        if (end > inToExclusive) end = inToExclusive;
        ret.Add(Tuple.Create(start, end));
      }
      return ret;
    }

    /// <summary>
    /// A null or empty storage list adds nothing, and otherwise each storage keeps its list order.
    /// </summary>
    private static void ToReply(IList<IStorage> inStorages, Google.Protobuf.Collections.RepeatedField<GrpcStorage> inRepeatedField)
    {
      if (inStorages == null)
        return;
      if (inStorages.Count == 0)
        return;

      for (int i = 0; i < inStorages.Count; i++)
        inRepeatedField.Add(ToReply(inStorages[i]));
    }

    /// <summary>
    /// A storage root is converted with a null parent, because it sits at the top of its storage.
    /// </summary>
    private static GrpcStorage ToReply(IStorage inStorage)
    {
      if (inStorage == null)
        return null;

      return new GrpcStorage
      {
        GrpcConnectorId = inStorage.ConnectorId.ToString(),
        GrpcRootFolder = ToReply(null, inStorage.RootFolder)
      };
    }

    /// <summary>
    /// File extension types as the client sends them (one int each, see NetworkStorageConnector.ToRequest).
    /// </summary>
    private static FileExtType[] ToFileExtTypeArray(Google.Protobuf.Collections.RepeatedField<int> inRepeatedField)
    {
      // Each integer is cast without a range check, so an unknown value becomes an undefined
      // FileExtType rather than an error. An empty field gives an empty array.
      FileExtType[] result = new FileExtType[inRepeatedField.Count];
      for (int i = 0; i < inRepeatedField.Count; i++)
        result[i] = (FileExtType)inRepeatedField[i];
      return result;
    }

    private static void ToReply(IList<string> inExtensions, Google.Protobuf.Collections.RepeatedField<string> inRepeatedField)
    {
      if (inExtensions == null)
        return;
      if (inExtensions.Count == 0)
        return;

      // AddRange appends to whatever the field already holds.
      inRepeatedField.AddRange(inExtensions);
    }

    /// <summary>
    /// The item type picks both the cast and the message case, so ItemType must match the item's
    /// runtime interface. Items that are neither files nor folders are dropped silently.
    /// </summary>
    private static void ToReply(GrpcStorageFolder inParentFolder, IStorageItem[] inItems, Google.Protobuf.Collections.RepeatedField<GetItemsReply.Types.GetItemReply> inRepeatedField)
    {
      if (inItems == null)
        return;
      if (inItems.Length == 0)
        return;

      for (int i = 0; i < inItems.Length; i++)
      {
        IStorageItem item = inItems[i];
        switch (item.ItemType)
        {
          case StorageItemType.File:
            inRepeatedField.Add(new GetItemsReply.Types.GetItemReply { File = ToReply((IStorageFile)item) });
            break;

          case StorageItemType.Folder:
            inRepeatedField.Add(new GetItemsReply.Types.GetItemReply { Folder = ToReply(inParentFolder, (IStorageFolder)item) });
            break;

          default:
            break;
        }
      }
    }

    /// <summary>
    /// Same conversion as the GetItemsReply overload, but for the paged reply's nested message
    /// type.
    /// </summary>
    private static void ToReply(GrpcStorageFolder inParentFolder, IStorageItem[] inItems, Google.Protobuf.Collections.RepeatedField<GetItemsCustomReply.Types.GetItemReply> inRepeatedField)
    {
      if (inItems == null)
        return;
      if (inItems.Length == 0)
        return;

      for (int i = 0; i < inItems.Length; i++)
      {
        IStorageItem item = inItems[i];
        switch (item.ItemType)
        {
          case StorageItemType.File:
            inRepeatedField.Add(new GetItemsCustomReply.Types.GetItemReply { File = ToReply((IStorageFile)item) });
            break;

          case StorageItemType.Folder:
            inRepeatedField.Add(new GetItemsCustomReply.Types.GetItemReply { Folder = ToReply(inParentFolder, (IStorageFolder)item) });
            break;

          default:
            break;
        }
      }
    }

    /// <summary>
    /// Each folder gets the same parent message, the folder the client asked about.
    /// </summary>
    private static void ToReply(GrpcStorageFolder inParentFolder, IStorageFolder[] inFolders, Google.Protobuf.Collections.RepeatedField<GrpcStorageFolder> inRepeatedField)
    {
      if (inFolders == null)
        return;
      if (inFolders.Length == 0)
        return;

      for (int i = 0; i < inFolders.Length; i++)
        inRepeatedField.Add(ToReply(inParentFolder, inFolders[i]));
    }

    /// <summary>
    /// The parent is attached as given and is not looked up. Storage roots pass null.
    /// </summary>
    private static GrpcStorageFolder ToReply(GrpcStorageFolder inParentFolder, IStorageFolder inFolder)
    {
      if (inFolder == null)
        return null;

      return new GrpcStorageFolder
      {
        GrpcConnectorId = inFolder.ConnectorId.ToString(),
        GrpcName = inFolder.Name,
        GrpcPath = inFolder.Path,
        GrpcParentFolder = inParentFolder,
        GrpcIsRoot = inFolder.IsRoot
      };
    }

    private static void ToReply(IStorageFile[] inFiles, Google.Protobuf.Collections.RepeatedField<GrpcStorageFile> inRepeatedField)
    {
      if (inFiles == null)
        return;
      if (inFiles.Length == 0)
        return;

      for (int i = 0; i < inFiles.Length; i++)
        inRepeatedField.Add(ToReply(inFiles[i]));
    }

    /// <summary>
    /// Only the file's location, name, extension and thumbnail are sent; a null file gives null.
    /// </summary>
    private static GrpcStorageFile ToReply(IStorageFile inFile)
    {
      if (inFile == null)
        return null;

      return new GrpcStorageFile
      {
        GrpcConnectorId = inFile.ConnectorId.ToString(),
        GrpcName = inFile.Name,
        GrpcPath = inFile.Path,
        GrpcExt = inFile.Ext,
        GrpcThumbnail = ToReply(inFile.Thumbnail)
      };
    }

    /// <summary>
    /// Builds the license error text from pending notifications whose identifier matches either the
    /// license validation error or the missing license notification, joined with " ; ". With none
    /// it returns an empty string, which is both what the license guard logs and what
    /// HaveValidLicense splits back apart.
    /// </summary>
    private static string GetErrorMessage()
    {
      StringBuilder builder = new StringBuilder();

      INotificationsService notificationsService = ApplicationContext.Current.NotificationsService;
      if (notificationsService != null)
      {
        foreach (NotificationData notification in notificationsService.PendingNotifications)
        {
          if (notification.Identifier == GalriVo.Security.Licenses.LicenseService.ValidationErrorNotificationId ||
              notification.Identifier == GalriVo.Security.Licenses.LicenseService.NoLicenseNotificationId)
          {
            if (builder.Length > 0)
              builder.Append(" ; ");
            builder.Append(notification.ToString());
          }
        }
      }

      return builder.ToString();
    }
    #endregion

    #region GrpcProgressProvider class
    /// --------------------------------------------------------------------------------
    /// <summary>
    /// Grpc progress provider.
    /// </summary>
    /// --------------------------------------------------------------------------------
    public class GrpcProgressProvider : IProgress<ProgressValue>, IDisposable
    {
      #region Fields
      /// <summary>
      /// Drives the periodic callback that repeats the last progress value.
      /// </summary>
      private readonly GalriVo.Base.Core.Timer timer;
      /// <summary>
      /// Owned by ReadFile; the provider only writes to it, and in ReadFile it is the serialized
      /// wrapper.
      /// </summary>
      private IServerStreamWriter<ReadFileReply> responseStream;
      /// <summary>
      /// lastUpdate, lastMain and lastSub are shared by Report and the timer callback, so the
      /// callback can repeat the most recent values.
      /// </summary>
      private DateTime lastUpdate;
      private int lastMain;
      private int lastSub;
      #endregion

      #region Constructors
      /// --------------------------------------------------------------------------------
      /// <summary>
      /// Initializes a new instance of the <see cref="GrpcProgressProvider"/> class.
      /// </summary>
      /// --------------------------------------------------------------------------------
      public GrpcProgressProvider(IServerStreamWriter<ReadFileReply> inResponseStream)
      {
        // The provider is passed as the timer's state, and the one-minute silence rule is checked
        // in CallBack itself, not by the timer's two 30000 arguments.
        timer = new GalriVo.Base.Core.Timer(new Action<object>(CallBack), this, 30000, 30000);
        responseStream = inResponseStream;
        timer.Start();
        // Set after Start, so a callback that arrives before this line compares against the
        // default DateTime and may send the initial zero progress.
        lastUpdate = DateTime.Now;
      }
      #endregion

      #region IProgress<ProgressValue> implementation
      /// --------------------------------------------------------------------------------
      /// <summary>
      /// Reports a progress update.
      /// </summary>
      /// 
      /// <param name="inValue">The ProgressValue to report.</param>
      /// --------------------------------------------------------------------------------
      public void Report(ProgressValue inValue)
      {
        // The values are recorded before writing, so the timer callback can resend them later.
        lastUpdate = DateTime.Now;
        lastMain = inValue.Main;
        lastSub = inValue.Sub;

        // The write task is not awaited, so Report returns at once. From ReadFile the write waits
        // its turn in the wrapper's semaphore queue.
        responseStream.WriteAsync(new ReadFileReply
        {
          Progress = new ReadFileProgress
          {
            Main = lastMain,
            Sub = lastSub
          }
        });
      }
      #endregion

      #region Private methods
      /// --------------------------------------------------------------------------------
      /// <summary>
      /// Timer call back.
      /// </summary>
      /// 
      /// <param name="inObject">The object.</param>
      /// --------------------------------------------------------------------------------
      private void CallBack(object inObject)
      {
        // Resends the last progress only after a full minute without a report. Long silent steps
        // still put traffic on the stream, while regular reports suppress the repeats.
        if ((DateTime.Now - lastUpdate) < TimeSpan.FromMinutes(1))
          return;

        responseStream.WriteAsync(new ReadFileReply
        {
          Progress = new ReadFileProgress
          {
            Main = lastMain,
            Sub = lastSub
          }
        });
      }
      #endregion


      #region IDisposable implementation
      /// <summary>
      /// Disposes the timer, the only resource the provider owns. The response stream belongs to
      /// ReadFile and is left alone.
      /// </summary>
      public void Dispose()
      {
        if (timer == null)
          return;

        timer.Dispose();
      }
      #endregion
    }
    #endregion
  }
  #endregion
}
