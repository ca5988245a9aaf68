/*
 * Holds the plugin list, returns one plugin by its type, and loads plugin assemblies.
 */
using System.Collections.Generic;

namespace GalriVo.Core.Plugins
{
    public interface IPluginsManager
    {
        IList<IPlugin> Plugins { get; }

        TPlugin Get<TPlugin>() where TPlugin : class, IPlugin;

        void LoadAssemblies();
    }
}
