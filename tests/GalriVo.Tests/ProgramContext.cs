using System.Runtime.CompilerServices;
using GalriVo.Base.Context;
using GalriVo.Base.Types;
using Xunit;

// The tests share ApplicationContext.Current, as the program's parts do: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalriVo.Tests
{
    /// <summary>
    /// Sets the application context's hooks and registers the parts' stores as Program.Main does,
    /// before any test uses the context.
    /// </summary>
    internal static class ProgramContext
    {
        [ModuleInitializer]
        internal static void Initialize()
        {
            ApplicationContext.GetAssemblyHelper = () => new StaticAssemblyHelper(new[] { typeof(GalriVo.Base.Stores).Assembly, typeof(GalriVo.Geometry.Stores).Assembly, typeof(GalriVo.RW.Stores).Assembly, typeof(GalriVo.RW.Geometry.Step.Extensions.ItemMapperStoreExtensions).Assembly, typeof(GalriVo.RW.SketchUp.Stores).Assembly, typeof(TelmeTro.ArgsUtilities).Assembly });
            ApplicationContext.GetDirectoryHelper = () => new TelmeTro.Helpers.DirectoryHelper();
            ApplicationContext.GetFileHelper = () => new TelmeTro.Helpers.FileHelper();
            ApplicationContext.GetCryptoHelper = () => new GalriVo.Security.CryptoHelper();
            // No clipboard is available to a service (the context's default delegate throws).
            ApplicationContext.GetWindowsClipboardHelper = () => null;
            ApplicationContext.GetApplicationVersion = () => typeof(ApplicationContext).Assembly.GetName().Version.ToString();

            // The licence service Program.Main builds, with the product's public key.
            ApplicationContext.Current.ProductName = "GalriVo'Server";
            ApplicationContext.GetLicenseService = () => new GalriVo.Security.Licenses.LicenseService(SecurityTests.ProductPublicKey);

            // Settings of this run only, in a folder of its own, as the program keeps them in its settings directory.
            ApplicationContext.Current.SettingsDirectory = System.IO.Directory.CreateTempSubdirectory("galrivo-tests-").FullName;

            // The parts' stores, in Program.Main's order.
            GalriVo.Base.Stores.Add();
            GalriVo.Geometry.Stores.Add();
            GalriVo.RW.Stores.Add();
            GalriVo.RW.CoreTech.Stores.Add();
            GalriVo.RW.Fbx.Stores.Add();
            GalriVo.RW.SketchUp.Stores.Add();
            GalriVo.Network.Stores.Add();
            GalriVo.Security.Stores.Add();
            TelmeTroKernel.Stores.Add();
        }
    }
}
