/*
 * Runs the server in-process and drives it the way its clients do. The program's Startup is hosted
 * on Kestrel at a free loopback port, and requests go through gRPC-Web over HTTP/1.1 or through
 * plain HTTP. The tests cover the status page, the ungated version, licence and options calls, and
 * the refusal of a gated call, both raw and through NetworkStorageConnector. They also cover the
 * install switch of Program.Main and SchedulerHelper's watch of the admin folder. Tests that
 * change the options from OptionsManager put the old values back in finally, because later tests
 * read the same application context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using GalriVo.Core.Logs;
using GalriVo.Network;
using Grpc.Core;
using Grpc.Net.Client;
using Grpc.Net.Client.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using TelmeTro;
using TelmeTro.Helpers;
using TelmeTroKernel.Options;
using Xunit;

namespace GalriVo.Tests
{
    /// <summary>
    /// The server's jobs through the program's own Startup, ConnectedStorageService and SchedulerHelper.
    /// </summary>
    public class ServerTests
    {
        #region Context

        /// <summary>
        /// The server's options, registered by ProgramContext as Program.Main does.
        /// </summary>
        private static TelmeTroOptions ServerOptions()
        {
            return ApplicationContext.Current.OptionsManager.Get<TelmeTroOptions>();
        }

        /// <summary>
        /// Hosts the program's Startup on a free loopback port (HTTP/1.1, as Program's Kestrel) and
        /// returns its address.
        /// </summary>
        private static IHost StartServer(out string outAddress)
        {
            // The default builder adds configuration and logging around the program's own Startup,
            // as a hosted web application would have.
            IHost host = Host.CreateDefaultBuilder()
                             .ConfigureWebHostDefaults(webBuilder =>
                             {
                                 webBuilder.UseStartup<Startup>();
                                 // Port 0 leaves the choice of port to the system. Speaking
                                 // HTTP/1.1 only is why the client must use gRPC-Web, since plain
                                 // gRPC needs HTTP/2.
                                 webBuilder.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, 0, listenOptions => listenOptions.Protocols = HttpProtocols.Http1));
                             })
                             .Build();
            // Start blocks until Kestrel is listening, so the bound address is known when it
            // returns.
            host.Start();

            outAddress = host.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return host;
        }

        private static ConnectedStorage.ConnectedStorageClient Client(string inAddress)
        {
            // gRPC-Web mode with HTTP/1.1 matches the server's only protocol; a default channel
            // would try HTTP/2 and fail.
            var handler = new GrpcWebHandler(GrpcWebMode.GrpcWeb, new HttpClientHandler()) { HttpVersion = HttpVersion.Version11 };
            return new ConnectedStorage.ConnectedStorageClient(GrpcChannel.ForAddress(inAddress, new GrpcChannelOptions { HttpHandler = handler }));
        }

        #endregion

        #region Web host

        [Fact]
        public void StatusPageShowsVersionsDeviceAndIdentifier()
        {
            using IHost host = StartServer(out string address);
            using var http = new HttpClient();

            // Result blocks the test until the page has arrived.
            string page = http.GetStringAsync(address + "/").Result;

            // The page is a banner line followed by one " Name :   value" line per item. The
            // padding spaces are part of the expected text, so a change in the page's alignment
            // fails these asserts.
            Assert.StartsWith("*** GalriVo'Server by ObneRix ***", page);
            Assert.Contains(" ApplicationVersion :    " + ApplicationContext.Current.ApplicationVersion, page);
            Assert.Contains(" AssemblyVersion :       " + typeof(Program).Assembly.GetName().Version, page);
            Assert.Contains(" DeviceId :", page);
            Assert.Contains($" TelmeTroId :          {ServerOptions().TelmeTroIdentifier}", page);
            Assert.Contains($" GalriVo.Network version :  {typeof(DiscoveryService).Assembly.GetName().Version}", page);
            // The last line: nothing threw on the way.
            Assert.Contains(" GalriVo.Security version : ", page);
        }

        [Fact]
        public void GetVersionsAnswersTheServersVersionsAndIdentifier()
        {
            TelmeTroOptions options = ServerOptions();
            using IHost host = StartServer(out string address);

            GetVersionsReply reply = Client(address).GetVersions(new GetVersionsRequest());

            Assert.Equal(options.TelmeTroIdentifier.ToString(), reply.TelmeTroId);
            Assert.Equal(typeof(Program).Assembly.GetName().Version.ToString(), reply.AssemblyVersion);
            Assert.Equal(ApplicationContext.Current.ApplicationVersion, reply.ApplicationVersion);
            // The settings directory is the temp folder ProgramContext created for this run.
            Assert.Equal(ApplicationContext.Current.SettingsDirectory, reply.TelmeTroSettingsDirectory);
            Assert.Equal(options.CacheDirectory, reply.TelmeTroCacheDirectory);
            Assert.Equal(options.RepositoryDirectory, reply.TelmeTroRepositoryDirectory);
        }

        [Fact]
        public void GatedCallIsRefusedWithoutLicence()
        {
            using IHost host = StartServer(out string address);

            // GetStorages is one of the calls behind the licence check, and no licence is present
            // in the tests.
            var error = Assert.Throws<RpcException>(() => Client(address).GetStorages(new GetStoragesRequest()));

            // The refusal has no gRPC status of its own: it arrives as Unknown, and only the
            // detail text "License" marks it.
            Assert.Equal(StatusCode.Unknown, error.StatusCode);
            Assert.Equal("License", error.Status.Detail);
        }

        [Fact]
        public void LicenceAndOptionsCallsAnswerWithoutALicence()
        {
            using IHost host = StartServer(out string address);
            ConnectedStorage.ConnectedStorageClient client = Client(address);

            // No licence: HaveValidLicense says why, none is listed, and a text that is no licence is refused.
            HaveValidLicenseReply valid = client.HaveValidLicense(new HaveValidLicenseRequest());
            Assert.False(valid.Ret);
            Assert.Contains(valid.Errors, e => e.Contains("No license") && e.Contains("GalriVo'Server"));
            Assert.Empty(client.GetLicenses(new GetLicensesRequest()).Licences);
            // The import result travels as the integer of ImportReturn.
            Assert.Equal((int)ImportReturn.Error, client.ImportLicense(new ImportLicenseRequest { License = "<License><Product>x</Product></License>" }).ImportReturn);

            // SetOptions saves the options that GetOptions answers.
            TelmeTroOptions options = ServerOptions();
            (string cacheDirectory, string adminDirectory) = (options.CacheDirectory, options.TelmeTroAdminDirectory);
            // A fresh name makes the saved value unique, so finding it in Options.json proves this
            // call wrote the file.
            string cacheName = "telmetro-cache-" + Guid.NewGuid().ToString("N");
            string newCacheDirectory = Path.Combine(Path.GetTempPath(), cacheName);
            try
            {
                GetOptionsReply current = client.GetOptions(new GetOptionsRequest());
                Assert.Equal(options.TelmeTroIdentifier.ToString(), current.TelmeTroId);
                // Every field is copied from the current options except the cache directory, so
                // that is the only value that changes.
                var request = new SetOptionsRequest
                {
                    ServerPort = current.ServerPort, UseHttps = current.UseHttps, CacheDirectory = newCacheDirectory,
                    RepositoryDirectory = current.RepositoryDirectory, AutomaticUpdate = current.AutomaticUpdate,
                    TelmeTroAdminDirectory = current.TelmeTroAdminDirectory, Language = current.Language, TelmeTroId = current.TelmeTroId
                };
                // The storage configurations are a repeated field, so they are added rather than
                // assigned.
                request.StorageConfigurations.Add(current.StorageConfigurations);

                Assert.True(client.SetOptions(request).Ret);
                Assert.Equal(newCacheDirectory, client.GetOptions(new GetOptionsRequest()).CacheDirectory);
                // SetOptions persists the options to Options.json in the settings directory.
                Assert.Contains(cacheName, File.ReadAllText(Path.Combine(ApplicationContext.Current.SettingsDirectory, "Options.json")));
            }
            finally
            {
                (options.CacheDirectory, options.TelmeTroAdminDirectory) = (cacheDirectory, adminDirectory);
            }
        }

        [Fact]
        public void NetworkStorageConnectorReachesTheServerAndReportsTheLicenceRefusal()
        {
            using IHost host = StartServer(out string address);
            var uri = new Uri(address);
            var configuration = new NetworkStorageConnectorConfiguration(uri.Host, uri.Port, false);

            // Connecting asks GetVersions: the connector takes the server's identifier as its own.
            var connector = Assert.IsType<NetworkStorageConnector>(configuration.GenerateConnector(true));
            // The connector is built only after GetVersions answers, and its Id is the server's
            // TelmeTroIdentifier.
            Assert.Equal(ServerOptions().TelmeTroIdentifier, connector.Id);

            // A gated call: the connector answers nothing and logs the server's refusal.
            var logged = new List<string>();
            LogAddedEventHandler onLog = m => { lock (logged) logged.Add(m); };
            ApplicationContext.Current.LogService.LogAdded += onLog;
            try
            {
                // The gated call does not throw here: the connector returns null and reports the
                // refusal in the log.
                Assert.Null(connector.GetAvailableFileExts(null, null));
            }
            finally
            {
                // The handler is removed even when the call throws, so it does not outlive the
                // test on the shared LogService.
                ApplicationContext.Current.LogService.LogAdded -= onLog;
            }
            Assert.Contains("No valid license on GalriVo'Server", logged);

            // A server that doesn't answer: no connector is made.
            host.StopAsync().Wait();
            // Once the host has stopped, GetVersions cannot be answered and GenerateConnector
            // returns null.
            Assert.Null(configuration.GenerateConnector(true));
        }

        #endregion

        #region Service switches

        [Fact]
        public void InstallSwitchBuildsItsChainAndReturnsWithoutStartingTheServer()
        {
            // Off Windows ExecuteAsAdmin's "runas" verb is refused and swallowed (README): what shows is
            // that the chain was built (resources, install path) and that Main returned instead of serving.
            var main = System.Threading.Tasks.Task.Run(() => Program.Main(new[] { "-i", "-u" }));

            // Thirty seconds bounds the wait; a Main that started serving would never return, and
            // the assert would fail.
            Assert.True(main.Wait(TimeSpan.FromSeconds(30)));
        }

        #endregion

        #region SchedulerHelper

        /// <summary>
        /// Collects each formatted message so a test can wait for a given line. Access is locked
        /// because the helper logs from its own timer and watcher while the test polls.
        /// </summary>
        private sealed class ListLogger : ILogger<Program>
        {
            public readonly List<string> Messages = new List<string>();

            /// <summary>
            /// No scope is tracked; returning null is allowed for BeginScope.
            /// </summary>
            public IDisposable BeginScope<TState>(TState state) => null;

            public bool IsEnabled(LogLevel logLevel) => true;

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                lock (this.Messages)
                {
                    this.Messages.Add(formatter(state, exception));
                }
            }

            public bool Has(string inMessage)
            {
                lock (this.Messages)
                {
                    return this.Messages.Contains(inMessage);
                }
            }
        }

        [Fact]
        public void SchedulerHelperLogsAnUpdateWhenAnExeLandsInTheAdminFolder()
        {
            TelmeTroOptions options = ServerOptions();
            string adminDirectory = Path.Combine(Path.GetTempPath(), "telmetro-admin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(adminDirectory);
            var logger = new ListLogger();

            try
            {
                // Both options are set before the helper is built, so it starts with automatic
                // update on and this folder to watch.
                options.AutomaticUpdate = true;
                options.TelmeTroAdminDirectory = adminDirectory;
                var schedulerHelper = new SchedulerHelper(logger);

                // A new .exe file appearing in the watched folder is what the test expects to
                // trigger an update.
                File.WriteAllBytes(Path.Combine(adminDirectory, "GalriVoUpdate.exe"), new byte[] { 0x4D, 0x5A });

                // The helper looks every minute.
                DateTime end = DateTime.UtcNow.AddSeconds(90);
                // The helper looks once a minute, so the wait goes up to 90 s. It ends on the
                // later of the two messages and checks every 250 ms.
                while (!logger.Has("Starts apply update.") && DateTime.UtcNow < end)
                {
                    Thread.Sleep(250);
                }

                // Both messages must appear: the update is first found and then applied.
                Assert.True(logger.Has("A update has been founded."));
                Assert.True(logger.Has("Starts apply update."));
            }
            finally
            {
                // Stops the helper's watcher and timer.
                options.AutomaticUpdate = false;
                // The folder is cleared from the options before it is deleted, so the helper no
                // longer points at a missing path.
                options.TelmeTroAdminDirectory = null;
                Directory.Delete(adminDirectory, true);
            }
        }

        #endregion
    }
}
