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
            ApplicationContext.GetAssemblyHelper = () => new StaticAssemblyHelper(new[] { typeof(GalriVo.Base.Stores).Assembly });
            ApplicationContext.GetDirectoryHelper = () => new TelmeTro.Helpers.DirectoryHelper();
            ApplicationContext.GetFileHelper = () => new TelmeTro.Helpers.FileHelper();
            ApplicationContext.GetCryptoHelper = () => new GalriVo.Security.CryptoHelper();
            ApplicationContext.GetApplicationVersion = () => typeof(ApplicationContext).Assembly.GetName().Version.ToString();

            // The parts' stores that compile so far, in Program.Main's order.
            GalriVo.Base.Stores.Add();
            GalriVo.Security.Stores.Add();
            TelmeTroKernel.Stores.Add();
        }
    }
}
