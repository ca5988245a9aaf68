/*
 * Starts a server process in one of two modes: a single service install, uninstall, restart or
 * update action picked by a command-line flag, or a full server run. In the server run, order
 * matters. Entity stores, helper factories, geometry mappers and the license service are
 * registered on the shared ApplicationContext before its Run call, and option values are read
 * through OptionsUtilities only after it. Those values then configure the optional meeting server,
 * the discovery service and the Kestrel web host from CreateHostBuilder, whose Run call blocks
 * until shutdown. SetCurrentLanguage, InitializeOptions and GetCacheDirectoryFromOptions are
 * handed to the context as callbacks and are not called here directly.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Globalization;
using GalriVo.RW.Geometry.Ifc.Extensions;
using GalriVo.RW.Geometry.Step.Extensions;
using GalriVo.RW.Express;
using GalriVo.RW.Stl;
using GalriVo.RW.WavefrontObj;
using GalriVo.RW.E57;
using GalriVo.RW.Geometry.Stl;
using GalriVo.RW.Geometry.WavefrontObj;
using GalriVo.RW.Geometry.E57;
using GalriVo.RW.Geometry.Catia3dXml.Extensions;
using GalriVo.RW.Catia3dXml;
using GalriVo.RW.Geometry.Las;
using GalriVo.RW.Las;
using System.Runtime.InteropServices;
using TelmeTroKernel;
using TelmeTroKernel.Options;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using GalriVo.Base.RW;
using GalriVo.Base.Storages;
using GalriVo.Base.Options;
using GalriVo.Security.Extensions;
using GalriVo.Security.Licenses;
using GalriVo.Security;
using GalriVo.Geometry.Properties;
using GalriVo.Network.Properties;
using GalriVo.RW.Properties;
using TelmeTroKernel.Properties;
using GalriVo.Security.Properties;
using GalriVo.Core.Context;
using GalriVo.Base.UI;
using GalriVo.Base.Plugins;
using GalriVo.Base.Presets;
using GalriVo.RW.Ply;
using GalriVo.RW.Geometry.Ply;
using GalriVo.RW.Xyz;
using GalriVo.RW.Geometry.Xyz;
using System.Runtime.Versioning;
using TelmeTro.Helpers;
using ApplicationContext = GalriVo.Base.Context.ApplicationContext;

namespace TelmeTro
{
    /// <summary>
    /// Holds only static members: the entry point, the assembly list and the callbacks given to the
    /// application context.
    /// </summary>
    public class Program
    {
        #region Fields

        /// <summary>
        /// Passed to LicenseService when the license service factory is invoked in the security
        /// section.
        /// </summary>
        private const string publicKey = "MFkwEwYHKoZIzj0CAQYIKoZIzj0DAQcDQgAEVJwUS+Ipq00fiCjwH9c9xrzKFL1/YhHyGePtajd+xJT/PMexRjBuSn/cEN4mk9l41DzSbbgnkfFAKfJV9BLBPQ==";

        #endregion

        #region Properties

        /// <summary>
        /// Built once when the type is initialized; every call to the GetAssemblyHelper delegate
        /// passes this same array instance to a new StaticAssemblyHelper.
        /// </summary>
        public static Assembly[] Assemblies = new Assembly[] { Assembly.GetAssembly(typeof(GalriVo.Base.Stores)),
                                                               Assembly.GetAssembly(typeof(GalriVo.Geometry.Stores)),
                                                               Assembly.GetAssembly(typeof(GalriVo.RW.Stores)),
                                                               Assembly.GetAssembly(typeof(GalriVo.RW.Geometry.Step.Extensions.ItemMapperStoreExtensions)),
                                                               Assembly.GetAssembly(typeof(GalriVo.RW.SketchUp.Stores)),
                                                               Assembly.GetAssembly(typeof(Program)) };

        #endregion

        #region Methods

        /// <summary>
        /// The flag checks run in a fixed order, and the first match acts and returns. For example,
        /// with both -u and -r present, only the uninstall runs.
        /// </summary>
        public static void Main(string[] args)
        {
            #region Options Argument register windows service 

            // Each service-management branch returns before any context setup, so none of these
            // invocations starts the server.
            if (args != null && args.ContaintsArgument("-i"))
            {
                args.TryGetPort(out int inPortFromCommandLine);
                CmdUtilities.InstallAndStartTelmeTroService();
                return;
            }

            if (args != null && args.ContaintsArgument("-j"))
            {
                args.TryGetPort(out int inPortFromCommandLine);
                CmdUtilities.InstallAndStartTelmeTroServiceAndGalriVoUpdaterService();
                return;
            }

            if (args != null && args.ContaintsArgument("-k"))
            {
                args.TryGetPort(out int inPortFromCommandLine);
                CmdUtilities.InstallAndStartGalriVoUpdaterService();
                return;
            }

            if (args != null && args.ContaintsArgument("-l"))
            {
                args.TryGetPort(out int inPortFromCommandLine);
                CmdUtilities.UninstallGalriVoUpdaterService();
                return;
            }

            if (args != null && args.ContaintsArgument("-m"))
            {
                args.TryGetPort(out int inPortFromCommandLine);
                CmdUtilities.RestartTelmeTroServiceAndInstallAndStartGalriVoUpdaterService();
                return;
            }

            if (args != null && args.ContaintsArgument("-n"))
            {
                args.TryGetPort(out int inPortFromCommandLine);
                CmdUtilities.RestartTelmeTroServiceAndUninstallGalriVoUpdaterService();
                return;
            }

            if (args != null && args.ContaintsArgument("-u"))
            {
                CmdUtilities.UninstallTelmeTroService();
                return;
            }

            if (args != null && args.ContaintsArgument("-r"))
            {
                CmdUtilities.RestartTelmeTroService();
                return;
            }

            if (args != null && args.ContaintsArgument("-p"))
            {
                CmdUtilities.UpdateWindowsService();
                return;
            }

            #endregion

            #region Register entity configurations entries

            string codeBase = Assembly.GetExecutingAssembly().CodeBase;
            Uri uri = new Uri(codeBase);
            string path = Path.GetDirectoryName(uri.LocalPath);

            //application context variables
            ApplicationContext.Current.CompanyName = "ObneRix";
            ApplicationContext.Current.ProductName = "GalriVo'Server";
            // This is a lambda, so the version is read each time it is requested; when the
            // assembly has no Version, an empty string is returned.
            ApplicationContext.GetApplicationVersion = () => { return typeof(Program).Assembly.GetName().Version != null ? typeof(Program).Assembly.GetName().Version.ToString() : string.Empty; };

            //settings directory
            if (!Directory.Exists(ApplicationContext.Current.SettingsDirectory))
            {
                // Directory.CreateDirectory also creates any missing parent directories of the
                // settings path.
                Directory.CreateDirectory(ApplicationContext.Current.SettingsDirectory);
            }

            //add/register entities configurations entries
            GalriVo.Base.Stores.Add();
            GalriVo.Geometry.Stores.Add();
            GalriVo.RW.Stores.Add();
            GalriVo.RW.CoreTech.Stores.Add();
            GalriVo.RW.Fbx.Stores.Add();
            GalriVo.RW.SketchUp.Stores.Add();
            // The FTP and network connector configurations that the storage options and SetOptions save.
            GalriVo.Network.Stores.Add();
            GalriVo.Security.Stores.Add();
            // All of these store registrations happen before ApplicationContext.Current.Run is
            // called further down.
            TelmeTroKernel.Stores.Add();

            #endregion

            #region Register application context delegates

            // Helpers are registered as factory delegates, so an instance is built whenever the
            // context invokes them rather than here.
            ApplicationContext.GetAssemblyHelper = () =>
            {
                return new StaticAssemblyHelper(Assemblies);
            };

            ApplicationContext.GetCryptoHelper = () =>
            {
                return new CryptoHelper();
            };

            ApplicationContext.GetDirectoryHelper = () =>
            {
                return new DirectoryHelper();
            };

            ApplicationContext.GetFileHelper = () =>
            {
                return new FileHelper();
            };

            ApplicationContext.GetDeviceClientInfosHelper = () =>
            {
                return new DeviceClientInfosHelper();
            };

            ApplicationContext.GetWindowsClipboardHelper = () =>
            {
                return null;
            };

            // Unlike the factories around it, this helper and the cache service are added as
            // ready-made instances.
            ApplicationContext.Current.AddHelper(new WindowsLocalizedFolderHelper());

            // GetCacheDirectoryFromOptions is passed as a method reference, so the cache directory
            // is looked up from options each time the service calls it, not once at this point.
            ApplicationContext.Current.AddService(new CacheFileService() { GetCacheDirectory = GetCacheDirectoryFromOptions });

            ApplicationContext.GetPluginsManager = () =>
            {
                return new PluginsManager();
            };

            ApplicationContext.GetUserInterfaceManager = () =>
            {
                return new UserInterfaceManager();
            };

            ApplicationContext.GetApplicationAppearanceManager = () =>
            {
                return new ApplicationAppearanceManager();
            };

            ApplicationContext.GetApplicationPresetsManager = () =>
            {
                return new ApplicationPresetsManager();
            };

            #endregion

            #region Geometry mappers

            // The format mapper stores are filled before the context runs, so reader and writer
            // mappings are in place by the time Run is called.
            Catia3dXmlItemMapperStore.Current.AddMappers();

            ItemMapperStore.Current.AddIfcMappers();

            ItemMapperStore.Current.AddStepMappers();

            StlMapperStore.Current.SetMapper(new HybridShapeStlMapper());

            WavefrontObjMapperStore.Current.SetMapper(new HybridShapeWavefrontObjMapper());

            E57MapperStore.Current.SetMapper(new PointsCloudE57Mapper());

            LasMapperStore.Current.SetMapper(new PointsCloudLasMapper());

            // PLY takes two separate mappers, one for point clouds and one for meshes, set through
            // different methods.
            PlyMapperStore.Current.SetPointsCloudMapper(new PointsCloudPlyMapper());

            PlyMapperStore.Current.SetMeshMapper(new MeshPlyMapper());

            XyzMapperStore.Current.SetMapper(new PointsCloudXyzMapper());

            #endregion

            #region Security Context

            // A factory again, so a LicenseService with the embedded key is created on demand;
            // InitializeContext is called only after this factory is set.
            ApplicationContext.GetLicenseService = () => { return new LicenseService(publicKey); };

            ApplicationContextExtensions.InitializeContext();

            #endregion

            #region Return care

            // Both callbacks are assigned before Run, so they are already in place for anything
            // Run invokes.
            ApplicationContext.SetCurrentLanguage = SetCurrentLanguage;

            ApplicationContext.InitializeOptions = InitializeOptions;

            #endregion

            #region Initialize Application Context

            // The command-line args reach the context here too, after no service-management flag
            // matched above.
            ApplicationContext.Current.Run(PlatformType.Desktop, UiEngineType.Wwf, args);

            #endregion

            #region Data

            // These values are read after Run so they come from the context's initialized options.
            Guid serverIdentifier = OptionsUtilities.GetServerIdentifier();
            int serverPort = OptionsUtilities.GetServerPort();
            bool serverUseHttps = OptionsUtilities.GetServerUseHttps();
            string repositoryDirectory = OptionsUtilities.GetRepositoryDirectory();
            bool startMettingServer = OptionsUtilities.StartMettingServer();
            int mettingServerPort = OptionsUtilities.GetMettingServerPort();
            int mettingServerMaxConnections = OptionsUtilities.GetMettingServerMaxConnections();

            // True only for a non-empty path that exists on disk. An empty or null path
            // short-circuits to false without calling DirectoryExists.
            bool repositoryDirectoryExists = !string.IsNullOrEmpty(repositoryDirectory) && ApplicationContext.Current.DirectoryHelper.DirectoryExists(repositoryDirectory) ? true : false;

            #endregion

            #region Run MettingServer

            // When the meeting server is disabled, its port is still read and passed to the
            // discovery service below.
            if (startMettingServer)
            {
                // Read from the machine-level environment variable. When it is missing, empty or
                // not a parseable address, IPv4 stays IPAddress.Any, and IPv6 is always IPv6Any.
                string ipv4Address = Environment.GetEnvironmentVariable("TelmeTroSpecificIpV4", EnvironmentVariableTarget.Machine);
                IPAddress ipAddressIpv4 = IPAddress.Any;
                IPAddress ipAddressIpv6 = IPAddress.IPv6Any;

                if (!string.IsNullOrEmpty(ipv4Address) && IPAddress.TryParse(ipv4Address, out IPAddress ipAddress))
                {
                    ipAddressIpv4 = ipAddress;
                }

                // The repository port is advertised only when the repository directory exists. For
                // example, with serverPort 5000 and no directory, RepositoryPort is 0.
                MettingServer mettingServer = new MettingServer(ipAddressIpv4, ipAddressIpv6, mettingServerPort, mettingServerMaxConnections) { ServerIdentifier = serverIdentifier, RepositoryPort = repositoryDirectoryExists ? serverPort : 0, RepositoryUseHttps = serverUseHttps };
                mettingServer.Run();
            }

            #endregion

            #region Run Discovery

            // Receives both the web server port and the meeting server port, whether or not the
            // meeting server was started.
            GalriVo.Network.DiscoveryService discoveryService = new GalriVo.Network.DiscoveryService(serverPort, mettingServerPort);
            discoveryService.Run();

            #endregion

            #region ASP.NET 

            // The host is built before the logger can be resolved, because the logger comes from
            // the built host's service provider.
            IHost host = CreateHostBuilder(args, serverPort).Build();

            Microsoft.Extensions.Logging.ILogger<Program> logger = host.Services.GetRequiredService<Microsoft.Extensions.Logging.ILogger<Program>>();

            // Added after Build and before Run, so the scheduler helper logs through the host's
            // configured logging.
            ApplicationContext.Current.AddHelper(new SchedulerHelper(logger));

            #region Logging

            logger.LogInformation($"serverPort : {serverPort}");
            logger.LogInformation($"serverUseHttps : {serverUseHttps}");
            logger.LogInformation($"repositoryDirectory : {repositoryDirectory}");
            logger.LogInformation($"repositoryDirectory exists : {repositoryDirectoryExists}");
            logger.LogInformation($"settingsDirectory : {ApplicationContext.Current.SettingsDirectory}");
            logger.LogInformation($"mettingServerPort : {mettingServerPort}");
            logger.LogInformation($"GalriVo'Server started > http://*:{serverPort}");

            #endregion

            // Blocks until the host shuts down, for example when the Windows service is stopped,
            // so Main ends only then.
            host.Run();

            #endregion
        }

        /// <summary>
        /// Callback for CacheFileService. It reads TelmeTroOptions from the context's
        /// OptionsManager on every call.
        /// </summary>
        private static string GetCacheDirectoryFromOptions()
        {
            TelmeTroKernel.Options.TelmeTroOptions telmeTroOptions = ApplicationContext.Current.OptionsManager.Get<TelmeTroKernel.Options.TelmeTroOptions>();

            // Returns null when no TelmeTroOptions are registered.
            return telmeTroOptions?.CacheDirectory;
        }

        /// <summary>
        /// The CultureInfo constructor throws for an unrecognized culture name. Only the calling
        /// thread's cultures change, together with the Culture of each listed resource class.
        /// </summary>
        private static void SetCurrentLanguage(string inCurrentLanguageDescr)
        {
            CultureInfo cultureInfo = new CultureInfo(inCurrentLanguageDescr);

            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            GalriVo.Base.Properties.Resources.Culture = cultureInfo;
            GalriVo.Geometry.Properties.Resources.Culture = cultureInfo;
            GalriVo.Network.Properties.Resources.Culture = cultureInfo;
            GalriVo.RW.Properties.Resources.Culture = cultureInfo;
            GalriVo.Security.Properties.Resources.Culture = cultureInfo;
        }

        /// <summary>
        /// Runs on any options object the context passes in. Only StoragesServiceOptions is
        /// changed, with its default local disk storage path set to "*", and the same instance is
        /// always returned.
        /// </summary>
        private static GalriVo.Base.Options.IOptions InitializeOptions(GalriVo.Base.Options.IOptions inOptions)
        {
            if (inOptions is GalriVo.Base.Storages.StoragesServiceOptions storagesServiceOptions)
            {
                storagesServiceOptions.DefaultLocalDiskStoragePath = "*";
            }

            return inOptions;
        }

        /// <summary>
        /// UseWindowsService applies the service name when the process runs as a Windows service
        /// and otherwise has no effect. Kestrel listens on all IPv4 interfaces at inPort over
        /// HTTP/1.1 only, and this explicit Listen endpoint replaces URLs that would come from
        /// configuration. Log filtering is taken from the "Logging" section of configuration.
        /// </summary>
        private static IHostBuilder CreateHostBuilder(string[] args, int inPort)
        {
            return Host.CreateDefaultBuilder(args).UseWindowsService(options =>
                       {
                           options.ServiceName = "TelmeTro";
                       })
                       .ConfigureWebHostDefaults(webBuilder =>
                       {
                           webBuilder.UseStartup<Startup>();
                       })
                       .ConfigureWebHost(config =>
                       {
                           config.ConfigureKestrel(options =>
                           {
                               options.Listen(IPAddress.Any, inPort, listenOptions =>
                               {
                                   listenOptions.Protocols = Microsoft.AspNetCore.Server.Kestrel.Core.HttpProtocols.Http1;
                               });
                           });
                       })
                       .ConfigureLogging((context, logging) =>
                       {
                           logging.AddConfiguration(context.Configuration.GetSection("Logging"));
                       });
        }

        #endregion        
    }
}
