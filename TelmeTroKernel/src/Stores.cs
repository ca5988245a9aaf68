/*
 * Registers the metting and server option types with the current application context; Add forwards
 * to AddOptions.
 */
using GalriVo.Base.Context;

namespace TelmeTroKernel
{
    public static class Stores
    {
        public static void Add()
        {
            AddOptions();
        }

        public static void AddOptions()
        {
            ApplicationContext lContext = ApplicationContext.Current;
            // Metting options
            lContext.AddOptions<Options.TelmeTroMettingOptions>();

            // Server options
            lContext.AddOptions<Options.TelmeTroOptions>();
        }
    }
}
