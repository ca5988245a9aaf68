using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using GalriVo.Base.Context;
using GalriVo.Base.Extensions;
using GalriVo.Base.RW;
using GalriVo.Base.Storages;
using GalriVo.Core.RW;
using GalriVo.Core.RW.Readers;
using GalriVo.Geometry.Documents;
using GalriVo.Geometry.Shapes;
using GalriVo.RW.Geometry.Stl;
using GalriVo.RW.Geometry.WavefrontObj;
using GalriVo.RW.Stl;
using GalriVo.RW.WavefrontObj;
using GalriVo.Network;
using GalriVo.Network.Ftp;
using GalriVo.Network.Repositories;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// What the licensed ConnectedStorage RPCs run once the licence check has passed: the context's storages
    /// service, called with the storage folders and files as the client sends them (the gRPC messages).
    /// </summary>
    public class StorageJobsTests
    {
        /// <summary>
        /// A temporary folder: a.obj (with its a.obj.png preview), b.stl, notes.txt, parts/c.stl, parts/deep/d.stl.
        /// </summary>
        private sealed class StorageFolder : IDisposable
        {
            public readonly string Root = Path.Combine(Path.GetTempPath(), "galrivo-storage-" + Guid.NewGuid().ToString("N"));
            public readonly LocalDiskStorage Storage;

            public StorageFolder()
            {
                Directory.CreateDirectory(Path.Combine(Root, "parts", "deep"));
                File.WriteAllText(Path.Combine(Root, "a.obj"), "o a");
                File.WriteAllBytes(Path.Combine(Root, "a.obj.png"), new byte[] { 0x89, 0x50 });
                File.WriteAllText(Path.Combine(Root, "b.stl"), "solid b endsolid b");
                File.WriteAllText(Path.Combine(Root, "notes.txt"), "notes of the models folder");
                File.WriteAllText(Path.Combine(Root, "parts", "c.stl"), "solid c");
                File.WriteAllText(Path.Combine(Root, "parts", "deep", "d.stl"), "solid d");
                Storage = new LocalDiskStorage(Root);
                ApplicationContext.Current.StoragesService.Add(Storage);
            }

            /// <summary>
            /// A folder of the storage as the client sends it back (GrpcStorageFolder, through the wire).
            /// </summary>
            public GrpcStorageFolder Folder(string inRelative)
            {
                var folder = new GrpcStorageFolder
                {
                    GrpcConnectorId = Storage.ConnectorId.ToString(),
                    GrpcName = inRelative,
                    GrpcPath = inRelative.Length == 0 ? Root : Path.Combine(Root, inRelative),
                    GrpcIsRoot = inRelative.Length == 0
                };
                return GrpcStorageFolder.Parser.ParseFrom(folder.ToByteArray());
            }

            public GrpcStorageFile FileOf(IStorageFile inFile)
            {
                var file = new GrpcStorageFile { GrpcConnectorId = inFile.ConnectorId.ToString(), GrpcName = inFile.Name, GrpcPath = inFile.Path, GrpcExt = inFile.Ext };
                return GrpcStorageFile.Parser.ParseFrom(file.ToByteArray());
            }

            public void Dispose()
            {
                ApplicationContext.Current.StoragesService.Remove(Storage);
                Directory.Delete(Root, true);
            }
        }

        private static string[] Paths(System.Collections.Generic.IEnumerable<IStorageItem> inItems, string inRoot)
        {
            return inItems.Select(i => Path.GetRelativePath(inRoot, i.Path)).ToArray();
        }

        [Fact]
        public async Task StoragesRpcsListTheFolderTheClientNames()
        {
            using var folder = new StorageFolder();
            IStoragesService service = ApplicationContext.Current.StoragesService;
            CancellationToken none = CancellationToken.None;

            // GetStorages: the folder's storage is served with its root.
            IStorage storage = Assert.Single(service.Storages, s => s.RootFolder.Path == folder.Root);
            Assert.Equal(LocalDiskStorageConnector.Identifier, storage.ConnectorId);
            Assert.True(storage.RootFolder.IsRoot);

            // TryFindStorageFile: a file URI inside the storage is found (with its preview); a path outside is not.
            Assert.True(service.TryFindStorageFile(new Uri(Path.Combine(folder.Root, "a.obj")), out IStorageFile found));
            Assert.Equal(".obj", found.Ext);
            Assert.Equal(Path.Combine(folder.Root, "a.obj.png"), found.Thumbnail.Path);
            Assert.False(service.TryFindStorageFile(new Uri(Path.Combine(Path.GetTempPath(), "elsewhere.stl")), out _));

            GrpcStorageFolder root = folder.Folder("");

            // GetItemsNumber / GetItems: the sub-folder and the files; the preview goes with its file and is not
            // counted on its own. The RPC passes null when the client sends no extension.
            Assert.Equal(4, await service.GetItemsNumberAsync(root, false, none, null));
            Assert.Equal(2, await service.GetItemsNumberAsync(root, false, none, ".stl"));
            Assert.Equal(7, await service.GetItemsNumberAsync(root, true, none, null));
            IStorageItem[] items = await service.GetItemsAsync(root, false, none);
            Assert.Equal(new[] { "parts", "a.obj", "b.stl", "notes.txt" }, Paths(items, folder.Root).OrderBy(p => p.Contains('.')).ThenBy(p => p, StringComparer.Ordinal));

            // GetItemsCustom: filtered by extension, ordered, then paged.
            IStorageItem[] stl = await service.GetItemsAsync(root, true, none, 0, 10, StorageItemOrderMethod.Increasing, StorageItemOrderBy.Path, ".stl");
            Assert.Equal(new[] { "parts", "parts/deep", "b.stl", "parts/c.stl", "parts/deep/d.stl" }.Select(p => p.Replace('/', Path.DirectorySeparatorChar)).OrderBy(p => p, StringComparer.Ordinal).ToArray(),
                         Paths(stl, folder.Root).OrderBy(p => p, StringComparer.Ordinal).ToArray());
            IStorageItem[] page = await service.GetItemsAsync(root, false, none, 1, 2, StorageItemOrderMethod.Increasing, StorageItemOrderBy.Path, null);
            IStorageItem[] all = await service.GetItemsAsync(root, false, none, 0, 10, StorageItemOrderMethod.Increasing, StorageItemOrderBy.Path, null);
            Assert.Equal(4, all.Length);
            Assert.Equal(all.Skip(1).Take(2).Select(i => i.Path), page.Select(i => i.Path));
            IStorageItem[] decreasing = await service.GetItemsAsync(root, false, none, 0, 10, StorageItemOrderMethod.Decreasing, StorageItemOrderBy.Path, null);
            Assert.Equal(all.Select(i => i.Path).Reverse(), decreasing.Select(i => i.Path));
            IStorageItem[] bySize = await service.GetItemsAsync(root, false, none, 0, 10, StorageItemOrderMethod.Increasing, StorageItemOrderBy.Size, ".obj", ".stl", ".txt");
            Assert.Equal(new[] { "a.obj", "b.stl", "notes.txt" }, Paths(bySize.Where(i => i.ItemType == StorageItemType.File), folder.Root));
            Assert.Null(await service.GetItemsAsync(root, false, none, 4, 10, StorageItemOrderMethod.Increasing, StorageItemOrderBy.Path, null));

            // GetFolders / GetFoldersNumber / GetFoldersCustom.
            Assert.Equal(new[] { "parts" }, Paths(await service.GetFoldersAsync(root, false, none), folder.Root));
            Assert.Equal(2, await service.GetFoldersNumberAsync(root, true, none));
            IStorageFolder[] folders = await service.GetFoldersAsync(root, true, none, 0, 10, StorageItemOrderMethod.Decreasing);
            Assert.Equal(new[] { Path.Combine("parts", "deep"), "parts" }, Paths(folders, folder.Root));
            Assert.Equal(new[] { Path.Combine("parts", "deep") }, Paths(await service.GetFoldersAsync(folder.Folder("parts"), false, none), folder.Root));

            // GetFiles: with the client's extensions, recursively; a filter matching nothing gives an empty list.
            IStorageFile[] files = await service.GetFilesAsync(folder.Folder("parts"), true, none, ".stl");
            Assert.Equal(new[] { Path.Combine("parts", "c.stl"), Path.Combine("parts", "deep", "d.stl") }, Paths(files, folder.Root).OrderBy(p => p, StringComparer.Ordinal));
            Assert.Empty(await service.GetFilesAsync(folder.Folder("parts/deep"), false, none, ".obj"));

            // A folder of a connector the server doesn't know lists nothing.
            GrpcStorageFolder unknown = folder.Folder("");
            unknown.GrpcConnectorId = Guid.NewGuid().ToString();
            Assert.Null(await service.GetItemsAsync(unknown, false, none));
            Assert.Equal(0, await service.GetItemsNumberAsync(unknown, false, none, null));
        }

        [Fact]
        public void ServerStoragesComeFromTheStorageOptions()
        {
            // What the README tells: a local-disk connector configuration (path and name) or the default local
            // folder in StoragesServiceOptions gives the server's storages service a storage of that folder.
            using var folder = new StorageFolder();
            ApplicationContext.Current.StoragesService.Remove(folder.Storage);
            string other = Path.Combine(folder.Root, "parts");
            var options = ApplicationContext.Current.OptionsManager.GetOptions<StoragesServiceOptions>();
            string defaultPath = options.DefaultLocalDiskStoragePath;
            var configurations = options.ConnectorConfigurations;
            var service = new StoragesService(new LocalDiskStorageConnector(), new LibraryStorageConnector());
            try
            {
                options.DefaultLocalDiskStoragePath = other;
                options.ConnectorConfigurations = new System.Collections.Generic.List<IStorageConnectorConfiguration> { new LocalDiskStorageConnectorConfiguration(new StorageConfiguration(folder.Root, "Models")) };
                Assert.True(service.BeforeRun());

                // The configured folder comes once its connector is made (on a worker thread).
                IStorage configured = null;
                for (int i = 0; i < 100 && configured == null; i++)
                {
                    configured = service.Storages.ToArray().FirstOrDefault(s => s.Configuration != null);
                    Thread.Sleep(configured == null ? 50 : 0);
                }
                Assert.NotNull(configured);
                Assert.Equal(folder.Root, configured.RootFolder.Path);
                Assert.Equal("Models", configured.Configuration.Name);
                Assert.Equal(4, service.GetItemsNumber(configured.RootFolder, false));
                Assert.Contains(service.Storages, s => s.RootFolder.Path == other);
            }
            finally
            {
                service.Shutdown();
                options.DefaultLocalDiskStoragePath = defaultPath;
                options.ConnectorConfigurations = configurations;
            }
        }

        [Fact]
        public async Task FtpAndNetworkStorageConfigurationsAreSavedInTheOptionsAndReadBack()
        {
            // As SetOptions saves them (the README's storage options): this needs the configurations Program.Main
            // registers through GalriVo.Network.Stores; without them the save fails.
            string before = ApplicationContext.Current.SettingsDirectory;
            ApplicationContext.Current.SettingsDirectory = Directory.CreateTempSubdirectory("galrivo-options-").FullName;
            try
            {
                var manager = new GalriVo.Base.Options.OptionsManager();
                Assert.True(manager.Load());
                manager.GetOptions<StoragesServiceOptions>().ConnectorConfigurations = new List<IStorageConnectorConfiguration>
                {
                    new FtpStorageConnectorConfiguration(Guid.NewGuid(), "ftp.example", "user", "secret", new StorageConfiguration("/models", "Models")),
                    new NetworkStorageConnectorConfiguration("server.example", 5050, false)
                };
                Assert.True(await manager.SaveAsync());

                var again = new GalriVo.Base.Options.OptionsManager();
                Assert.True(again.Load());
                var read = again.GetOptions<StoragesServiceOptions>().ConnectorConfigurations;
                var ftp = Assert.IsType<FtpStorageConnectorConfiguration>(read[0]);
                Assert.Equal("/models", Assert.Single(ftp.StorageConfigurations).Path);
                Assert.Equal(5050, Assert.IsType<NetworkStorageConnectorConfiguration>(read[1]).Port);
            }
            finally
            {
                Directory.Delete(ApplicationContext.Current.SettingsDirectory, true);
                ApplicationContext.Current.SettingsDirectory = before;
            }
        }

        [Fact]
        public async Task FileRpcsReadWriteAndDescribeAStorageFile()
        {
            using var folder = new StorageFolder();
            IStoragesService service = ApplicationContext.Current.StoragesService;
            CancellationToken none = CancellationToken.None;
            IStorageFile[] files = await service.GetFilesAsync(folder.Folder(""), false, none, ".stl", ".txt");
            GrpcStorageFile notes = folder.FileOf(files.Single(f => f.Ext == ".txt"));

            // Exists / GetProperties.
            Assert.True(await service.ExistsAsync(notes));
            FileProperties properties = await service.GetPropertiesAsync(notes, none);
            Assert.Equal(new FileInfo(notes.Path).Length, properties.Size);
            Assert.Equal(new FileInfo(notes.Path).LastWriteTimeUtc, Timestamp.FromDateTime(properties.LastModification).ToDateTime());
            // A missing file, or one of a connector the server doesn't know, has empty properties, which the RPC
            // still turns into its reply's Timestamp.
            GrpcStorageFile missing = folder.FileOf(new LocalDiskStorageFile(LocalDiskStorageConnector.Identifier, Path.Combine(folder.Root, "gone.stl")));
            Assert.False(await service.ExistsAsync(missing));
            FileProperties empty = await service.GetPropertiesAsync(missing, none);
            Assert.Equal(FileProperties.Empty, empty);
            Assert.Equal(DateTime.MinValue, Timestamp.FromDateTime(empty.LastModification).ToDateTime());
            missing.GrpcConnectorId = Guid.NewGuid().ToString();
            Assert.Equal(DateTime.MinValue, Timestamp.FromDateTime((await service.GetPropertiesAsync(missing, none)).LastModification).ToDateTime());

            // ReadFile of a file no reader imports: the storage's raw stream.
            using (Stream stream = await service.ReadFileAsync(notes, none))
            using (var reader = new StreamReader(stream))
                Assert.Equal("notes of the models folder", reader.ReadToEnd());

            // WriteFile: the header's file gets the data chunks; the reply compares the length with BytesSended.
            GrpcStorageFile written = folder.FileOf(service.NewStorageFile(folder.Folder("parts"), "e", "stl"));
            Assert.Equal(Path.Combine(folder.Root, "parts", "e.stl"), written.Path);
            byte[] data = Encoding.ASCII.GetBytes("solid e endsolid e");
            long length;
            using (Stream stream = await service.WriteFileAsync(written, none))
            {
                ByteString.CopyFrom(data, 0, 6).WriteTo(stream);
                ByteString.CopyFrom(data, 6, data.Length - 6).WriteTo(stream);
                length = stream.Length;
            }
            Assert.Equal(data.Length, length);
            Assert.Equal(data, File.ReadAllBytes(written.Path));

            // CanReadFile / GetFileHeader through the reader factory: no reader is licensed here, so none is found
            // for the extension, the factory lets the storage answer, and there is no header to send.
            var context = new CanReadFileContext("1.0.0", GalriVo.Base.CurrentVersions.FileVersion.ToString());
            Assert.Null(ApplicationContext.Current.FileReaderFactory.SearchFileReaderByFileExtension(notes.Ext));
            Assert.True((await service.CanReadFileAsync(notes, context, none)).CanReadFile);
            Assert.Null(await service.GetFileHeaderAsync(notes, none));
            Assert.Null(await service.OpenFileAsync(notes, none, null));
        }

        [Fact]
        public async Task ReadFileImportsAModelAndSendsItsSceneTextBased()
        {
            using var folder = new StorageFolder();
            IStoragesService service = ApplicationContext.Current.StoragesService;
            CancellationToken none = CancellationToken.None;
            foreach (string name in new[] { "cube.obj", "cube.mtl" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, "Data", "Formats", name), Path.Combine(folder.Root, name));
            Assert.True(service.TryFindStorageFile(new Uri(Path.Combine(folder.Root, "cube.obj")), out IStorageFile found));
            GrpcStorageFile file = folder.FileOf(found);

            // Without a licence the factory gives no reader: OpenFileAsync answers null and ReadFile sends the raw file.
            Assert.Null(await service.OpenFileAsync(file, none, null));

            // Behind the check: the reader the factory picks for the extension reads the file with the program's mapper.
            IFileReaderFactory factory = ApplicationContext.Current.FileReaderFactory;
            IFileReader reader = ReadFileSteps.ReaderFor(file.Ext);
            WavefrontObjMapperStore.Current.SetMapper(new HybridShapeWavefrontObjMapper());
            IFile fileRead;
            try
            {
                fileRead = reader.TryReadFile(factory, file.Path, none, null);
            }
            finally
            {
                WavefrontObjMapperStore.Current.RestoreDefault();
            }

            // Then as ReadFile: boxes of the read shapes, import into a scene document, renderings, TextBased save.
            fileRead.GetItems(out HashSet<IShape> items);
            Assert.Single(items).GetRelativeBox();
            var (document, meshParameters) = await ReadFileSteps.ImportAsync(fileRead, file.Name, 0.001);
            byte[] saved = ReadFileSteps.RenderAndSave(document, meshParameters);

            // The reply is labelled .RctAsm: read back by that extension's reader, it holds the imported cube.
            var loaded = Assert.IsType<SceneDocument>(new SceneDocumentReader().TryReadFile(factory, new MemoryStream(saved), none, null));
            Assert.Equal((document.UserName, document.LinearTolerance), (loaded.UserName, loaded.LinearTolerance));
            var cube = Assert.IsType<HybridShape>(Assert.Single(loaded.Scene.ShapeList));
            Assert.Equal("Cube", cube.UserName);
            Assert.Equal((1.0, 1.0, 1.0), (cube.GetRelativeBox().XSpan, cube.GetRelativeBox().YSpan, cube.GetRelativeBox().ZSpan));
            Assert.Equal(((HybridShape)Assert.Single(document.Scene.ShapeList, s => !s.IsOccurrence)).Mesh.PositionsCount, cube.Mesh.PositionsCount);
            Assert.Equal(document.Scene.AssemblyList.Select(a => a.UserName), loaded.Scene.AssemblyList.Select(a => a.UserName));
        }

        [Fact]
        public async Task CanReadFileAnswersForAFileNoReaderClaimsAndForACachedScene()
        {
            using var folder = new StorageFolder();
            IStoragesService service = ApplicationContext.Current.StoragesService;
            CancellationToken none = CancellationToken.None;

            // ReadFile's cache, here a folder of the storage, saves the scene it sends for a.obj as <guid>.RctAsm.
            string cacheDirectory = Directory.CreateDirectory(Path.Combine(folder.Root, "cache")).FullName;
            var cache = new CacheFileService { GetCacheDirectory = () => cacheDirectory };
            Assert.True(cache.Run());
            Assert.True(service.TryFindStorageFile(new Uri(Path.Combine(folder.Root, "a.obj")), out IStorageFile model));
            await cache.SaveCacheFileAsync(folder.FileOf(model), 0.001, 0.1, new MemoryStream(Encoding.ASCII.GetBytes("scene")), ".RctAsm", none);
            Assert.True(service.TryFindStorageFile(new Uri(Directory.GetFiles(cacheDirectory, "*.RctAsm").Single()), out IStorageFile cached));
            Assert.True(service.TryFindStorageFile(new Uri(Path.Combine(folder.Root, "notes.txt")), out IStorageFile notes));

            // Behind the check, as CanReadFile: no reader is licensed here, so the storage answers for both files
            // with a result that has no message, and the reply carries the empty text.
            var context = new CanReadFileContext("1.0.0", GalriVo.Base.CurrentVersions.FileVersion.ToString());
            foreach (IStorageFile file in new[] { notes, cached })
            {
                CanReadFileResult result = await service.CanReadFileAsync(folder.FileOf(file), context, none);
                var reply = new CanReadFileReply { CanReadFile = result.CanReadFile, Message = result.Message ?? string.Empty };
                Assert.True(reply.CanReadFile);
                Assert.Equal("", CanReadFileReply.Parser.ParseFrom(reply.ToByteArray()).Message);
            }
        }

        [Fact]
        public async Task UploadAndDownloadStayInsideTheRepositoryDirectory()
        {
            // As UploadFile and DownloadFile do: the client's path is combined with the repository directory, the
            // missing folder is made, the file written, then read back through the context's helpers.
            string repositoryDirectory = TelmeTroKernel.OptionsUtilities.GetRepositoryDirectory();
            Assert.False(string.IsNullOrEmpty(repositoryDirectory));
            string relative = Path.Combine("galrivo-repository-" + Guid.NewGuid().ToString("N"), "models", "up.bin");
            string filePath = Path.Combine(repositoryDirectory, relative);
            try
            {
                string directory = Path.GetDirectoryName(filePath);
                Assert.False(await ApplicationContext.Current.DirectoryHelper.DirectoryExistsAsync(directory));
                Assert.True(await ApplicationContext.Current.DirectoryHelper.DirectoryCreateAsync(directory));
                byte[] data = Enumerable.Range(0, 3000).Select(i => (byte)i).ToArray();
                using (Stream stream = await ApplicationContext.Current.FileHelper.FileWriteAsync(filePath, true))
                {
                    ByteString.CopyFrom(data).WriteTo(stream);
                    Assert.Equal(data.Length, stream.Length);
                }

                Assert.True(await ApplicationContext.Current.FileHelper.FileExistsAsync(filePath));
                using (Stream stream = await ApplicationContext.Current.FileHelper.FileReadAsync(filePath))
                using (var reader = new BinaryReader(stream))
                    Assert.Equal(data, reader.ReadBytes(1048576));
            }
            finally
            {
                Directory.Delete(Path.Combine(repositoryDirectory, relative.Split(Path.DirectorySeparatorChar)[0]), true);
            }
        }

        /// <summary>
        /// A Debian FTP server (python3-pyftpdlib, installed by .ci/run) sharing a temporary folder. The connector and
        /// the repository client take a host only (FTP's port 21), so each fixture listens on port 21 of its own
        /// loopback address (127.x.y.z), with a user and password.
        /// </summary>
        private sealed class FtpServer : IDisposable
        {
            public const string Login = "galrivo";
            public const string Password = "ftp-Pa55";
            public readonly string Root = Path.Combine(Path.GetTempPath(), "galrivo-ftp-" + Guid.NewGuid().ToString("N"));
            public readonly string Host = "127.77." + Random.Shared.Next(1, 255) + "." + Random.Shared.Next(1, 255);
            private readonly Process process;

            public FtpServer()
            {
                Directory.CreateDirectory(Path.Combine(Root, "models", "parts"));
                File.WriteAllText(Path.Combine(Root, "models", "a.stl"), "solid a endsolid a");
                File.WriteAllText(Path.Combine(Root, "models", "notes.txt"), "FTP notes");
                File.WriteAllText(Path.Combine(Root, "models", "parts", "b.stl"), "solid b");

                const string python = "/usr/bin/python3";
                Assert.True(File.Exists(python), "The FTP server can't start: " + python + " is missing (apt-get install -y python3-pyftpdlib).");
                var start = new ProcessStartInfo(python, new[] { "-m", "pyftpdlib", "-i", Host, "-p", "21", "-d", Root, "-w", "-u", Login, "-P", Password })
                {
                    RedirectStandardError = true,
                    RedirectStandardOutput = true
                };
                process = Process.Start(start);
                var log = new StringBuilder();
                process.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
                process.BeginErrorReadLine();
                process.BeginOutputReadLine();

                // Ready when port 21 answers; a server that exits or stays silent fails the test with its output.
                for (int i = 0; i < 100; i++)
                {
                    if (process.HasExited)
                        break;
                    try
                    {
                        using var probe = new TcpClient();
                        probe.Connect(IPAddress.Parse(Host), 21);
                        return;
                    }
                    catch (SocketException)
                    {
                        Thread.Sleep(100);
                    }
                }
                Dispose();
                lock (log)
                    Assert.Fail("The FTP server (python3 -m pyftpdlib, needs the python3-pyftpdlib package and the right to listen on port 21) can't start on " + Host + ":21: " + log);
            }

            public void Dispose()
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
                process.Dispose();
                if (Directory.Exists(Root))
                    Directory.Delete(Root, true);
            }
        }

        [Fact]
        public async Task FtpStorageListsAFolderAndReadsAFile()
        {
            using var server = new FtpServer();
            var configuration = new FtpStorageConnectorConfiguration(Guid.NewGuid(), server.Host, FtpServer.Login, FtpServer.Password, new StorageConfiguration("/models", "Models"));
            IStorageConnector connector = configuration.GenerateConnector(true);
            Assert.NotNull(connector);
            IStorage storage = Assert.Single(configuration.GenerateStorages(connector));
            Assert.Equal("/models", storage.RootFolder.Path);

            // Listing: the folder, then the files; recursively the sub-folder's file too, and filtered by extension.
            IStorageItem[] items = await connector.GetItemsAsync(storage.RootFolder, false, CancellationToken.None);
            Assert.Equal(new[] { "/models/parts" }, items.Where(i => i.ItemType == StorageItemType.Folder).Select(i => i.Path));
            Assert.Equal(new[] { "/models/a.stl", "/models/notes.txt" }, items.Where(i => i.ItemType == StorageItemType.File).Select(i => i.Path).OrderBy(p => p, StringComparer.Ordinal));
            Assert.Equal(3, connector.GetItemsNumber(storage.RootFolder, false));
            IStorageFile[] stl = connector.GetFiles(storage.RootFolder, true, ".stl");
            Assert.Equal(new[] { "/models/a.stl", "/models/parts/b.stl" }, stl.Select(f => f.Path).OrderBy(p => p, StringComparer.Ordinal));

            // Reading: the file's bytes come through the FTP read stream; its properties and existence are the server's.
            IStorageFile notes = items.OfType<IStorageFile>().Single(f => f.Ext == ".txt");
            Assert.True(await connector.ExistsAsync(notes));
            Assert.Equal(9, connector.GetProperties(notes).Size);
            // GetProperties as the RPC asks: the server's size, and its modification time (to the second) in UTC for the Timestamp.
            FileProperties properties = await connector.GetPropertiesAsync(notes, CancellationToken.None);
            Assert.Equal(9, properties.Size);
            DateTime modified = File.GetLastWriteTimeUtc(Path.Combine(server.Root, "models", "notes.txt"));
            Assert.Equal(modified.AddTicks(-(modified.Ticks % TimeSpan.TicksPerSecond)), Timestamp.FromDateTime(properties.LastModification).ToDateTime());
            using (Stream stream = connector.ReadFile(notes, CancellationToken.None, null))
            using (var reader = new StreamReader(stream))
                Assert.Equal("FTP notes", reader.ReadToEnd());
            Assert.False(connector.Exists(connector.GenerateStorageFile("/models/gone.stl")));

            // WriteFile's steps: a new binary STL sent in two chunks; the reply compares the stream's length with BytesSended.
            IStorageFile model = connector.NewStorageFile(storage.RootFolder, "tetra", "stl");
            byte[] data = FormatsTests.BinaryTetrahedron();
            using (Stream stream = await connector.WriteFileAsync(model, CancellationToken.None))
            {
                ByteString.CopyFrom(data, 0, 100).WriteTo(stream);
                ByteString.CopyFrom(data, 100, data.Length - 100).WriteTo(stream);
                Assert.Equal(data.Length, stream.Length);
            }
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(server.Root, "models", "tetra.stl")));

            // ReadFile: OpenFileAsync finds no licensed reader here; behind the check, the STL reader reads the FTP stream
            // (seeking back after telling binary from text) and the model is imported into a scene.
            Assert.Null(await connector.OpenFileAsync(model, CancellationToken.None, null));
            IFile read;
            StlMapperStore.Current.SetMapper(new HybridShapeStlMapper());
            try
            {
                using Stream stream = await connector.ReadFileAsync(model, CancellationToken.None, null);
                read = ReadFileSteps.ReaderFor(".stl").TryReadFile(ApplicationContext.Current.FileReaderFactory, stream, CancellationToken.None, null);
            }
            finally
            {
                StlMapperStore.Current.RestoreDefault();
            }
            var (document, _) = await ReadFileSteps.ImportAsync(read, model.Name, 0.001);
            Assert.Equal(12, ((HybridShape)Assert.Single(document.Scene.ShapeList, s => !s.IsOccurrence)).Mesh.TriangleIndices.Count);

            // A refused login: the connector can't connect, so no connector is made from the configuration.
            var refused = new FtpStorageConnectorConfiguration(Guid.NewGuid(), server.Host, FtpServer.Login, "wrong", new StorageConfiguration("/models", "Models"));
            Assert.ThrowsAny<Exception>(() => refused.GenerateConnector(true));
        }

        [Fact]
        public async Task FtpRepositoryClientUploadsAndDownloadsAFile()
        {
            using var server = new FtpServer();
            using var client = new FtpRepositoryClient(server.Host, FtpServer.Login, FtpServer.Password);
            Assert.True(client.Connect(CancellationToken.None));

            // Upload makes the missing remote folders; download reads back into a stream or a buffer.
            byte[] data = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            Assert.True(await client.UploadFileAsync("/inbox/new/c.bin", data, CancellationToken.None, null));
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(server.Root, "inbox", "new", "c.bin")));
            Assert.Equal(data, await client.DownloadFileAsync("/inbox/new/c.bin", CancellationToken.None, null));
            using (var memory = new MemoryStream())
            {
                Assert.True(client.DownloadFile("/models/parts/b.stl", memory, CancellationToken.None, null));
                Assert.Equal("solid b", Encoding.ASCII.GetString(memory.ToArray()));
            }
            Assert.Null(client.DownloadFile("/models/gone.stl", CancellationToken.None, null));
        }

        [Fact]
        public void AFileOfASiblingFolderNamedLikeTheRootIsNotFound()
        {
            using var folder = new StorageFolder();
            // "<root>-other" begins with the root's name but lies outside the storage.
            string sibling = Directory.CreateDirectory(folder.Root + "-other").FullName;
            try
            {
                File.WriteAllText(Path.Combine(sibling, "e.stl"), "solid e");
                Assert.True(folder.Storage.TryFindStorageFile(Path.Combine(folder.Root, "b.stl"), out _));
                Assert.False(folder.Storage.TryFindStorageFile(Path.Combine(sibling, "e.stl"), out _));
            }
            finally
            {
                Directory.Delete(sibling, true);
            }
        }

        [Fact]
        public void ASavedSceneReadsBackFromAStreamThatGivesFewBytesAtATime()
        {
            // A scene saved as the cache saves it, read back from a stream that, like a network one, hands over
            // a few bytes per read.
            var document = new SceneDocument(0.01, 0.1) { UserName = "few bytes" };
            var scene = new GalriVo.Geometry.Scenes.Scene();
            document.SetRootRaw(scene);
            scene.SetDocumentRaw(document);
            using var memory = new MemoryStream();
            Assert.True(document.Save(memory, SerializerType.TextBased, CancellationToken.None, null));
            var loaded = new SceneDocumentReader().TryReadFile(ApplicationContext.Current.FileReaderFactory, new FewBytesStream(memory.ToArray()), CancellationToken.None, null);
            Assert.Equal("few bytes", Assert.IsType<SceneDocument>(loaded).UserName);
        }

        private sealed class FewBytesStream : MemoryStream
        {
            public FewBytesStream(byte[] inBytes) : base(inBytes, false) { }
            public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 7));
            public override int Read(Span<byte> buffer) => base.Read(buffer.Slice(0, Math.Min(buffer.Length, 7)));
        }
    }
}
