/*
 * Finds plugins by scanning directories for DLL files, loading each assembly except the
 * framework's own, and creating every concrete IPlugin type through its parameterless constructor.
 * A plugin is kept only if its product name matches the application context's and its Load call
 * succeeds. For each assembly that yields at least one kept plugin, the plugin types go into the
 * context's type set along with its concrete command, known-object, option, file reader and file
 * converter types. That assembly is also registered with the context. Get then looks plugins up by
 * type in load order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Options;
using GalriVo.Base.Types;
using GalriVo.Core.Plugins;
using GalriVo.Core.RW.Converters;
using GalriVo.Core.RW.Readers;

namespace GalriVo.Base.Plugins
{
    /// <inheritdoc />
    public sealed class PluginsManager : IPluginsManager
    {
        /// <summary>
        /// Plugins directories.
        /// </summary>
        private readonly string[] pluginsDirectories;
        /// <summary>
        /// Plugins.
        /// </summary>
        private readonly List<IPlugin> plugins;
        /// <inheritdoc />
        public IList<IPlugin> Plugins
        {
            get
            {
                // The live list is returned, so callers can add or remove plugins directly.
                return plugins;
            }
        }
        /// <summary>
        /// Empty ctor
        /// </summary>
        public PluginsManager()
        {
            // By default a single "Plugins" folder is searched, next to the directory that holds
            // this assembly's code base.
            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            pluginsDirectories = new[]
            {
                Path.Combine(Path.GetDirectoryName(uri.LocalPath), "Plugins")
            };
            // 10 is only the initial capacity; the list grows as plugins load.
            plugins = new List<IPlugin>(10);
        }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="inPluginsDirectories">Plugins directories</param>
        public PluginsManager(string[] inPluginsDirectories)
        {
            pluginsDirectories = inPluginsDirectories;
            plugins = new List<IPlugin>(10);
        }
        /// <inheritdoc />
        public TPlugin Get<TPlugin>()
            where TPlugin : class, IPlugin
        {
            // Returns the first plugin in load order that is a TPlugin, subclasses included, or
            // null if none is. For example, asking for a base plugin type returns the first
            // derived instance loaded.
            for (int i = 0, size = plugins.Count; i < size; i++)
            {
                if (plugins[i] is TPlugin)
                {
                    return (TPlugin)plugins[i];
                }
            }
            return null;
        }
        /// <inheritdoc />
        public void LoadAssemblies()
        {
            // Any exception the inner handlers miss ends the whole scan silently, and plugins and
            // assemblies registered up to that point stay. Each call appends new instances without
            // clearing the list.
            try
            {
                for (int i = 0, size = pluginsDirectories.Length; i < size; i++)
                {
                    string pluginsDirectory = pluginsDirectories[i];
                    // Missing directories are skipped rather than treated as errors.
                    if (!ApplicationContext.Current.DirectoryHelper.DirectoryExists(pluginsDirectory))
                    {
                        continue;
                    }
                    string[] files = ApplicationContext.Current.DirectoryHelper.GetFiles(pluginsDirectory, true);

                    if (files == null)
                    {
                        continue;
                    }
                    for (int j = 0; j < files.Length; ++j)
                    {
                        string file = files[j];
                        // The extension test ignores case, so "X.DLL" is loaded like "x.dll".
                        if (!string.Equals(Path.GetExtension(file), ".dll", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        string fileWithOutExtension = Path.GetFileNameWithoutExtension(file);
                        // These name checks are case-sensitive, so a framework assembly is
                        // excluded only when its file name matches exactly.
                        if (string.Equals(fileWithOutExtension, "GalriVo.Core", StringComparison.Ordinal) ||
                            string.Equals(fileWithOutExtension, "GalriVo.Base", StringComparison.Ordinal) ||
                            string.Equals(fileWithOutExtension, "GalriVo.Geometry", StringComparison.Ordinal) ||
                            string.Equals(fileWithOutExtension, "GalriVo.Geometry.RW", StringComparison.Ordinal) ||
                            string.Equals(fileWithOutExtension, "GalriVo.Numerics", StringComparison.Ordinal) ||
                            string.Equals(fileWithOutExtension, "GalriVo.Security", StringComparison.Ordinal) ||
                            string.Equals(fileWithOutExtension, "GalriVo.UWP", StringComparison.Ordinal) ||
                            string.Equals(fileWithOutExtension, "GalriVo.Network", StringComparison.Ordinal) ||
                            string.Equals(fileWithOutExtension, "GalriVo.Unity", StringComparison.Ordinal))
                        {
                            continue;
                        }
                        Assembly assembly;
                        try
                        {
                            // Files that fail to load as assemblies are skipped.
                            assembly = Assembly.LoadFrom(file);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        if (assembly == null)
                        {
                            continue;
                        }
                        bool hasAtLeastOnePlugin = false;
                        // If GetTypes throws, this assembly is skipped and the scan goes on with
                        // the next file.
                        Type[] types;
                        try
                        {
                            types = assembly.GetTypes();
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        HashSet<Type> pluginsTypes = new HashSet<Type>();
                        for (int k = 0; k < types.Length; ++k)
                        {
                            Type type = types[k];
                            // Abstract classes and interfaces cannot be created and are not
                            // registered as concrete types.
                            if (type.IsAbstract || type.IsInterface)
                            {
                                continue;
                            }
                            if (typeof(IPlugin).IsAssignableFrom(type))
                            {
                                IPlugin plugin;
                                try
                                {
                                    // Activator.CreateInstance needs a public parameterless
                                    // constructor; types without one throw and are skipped.
                                    plugin = (IPlugin)Activator.CreateInstance(type);
                                }
                                catch (Exception)
                                {
                                    continue;
                                }
                                // A plugin built for another product is dropped even though it was
                                // created.
                                if (plugin == null || !string.Equals(plugin.ProductName, ApplicationContext.Current.ProductName, StringComparison.Ordinal))
                                {
                                    continue;
                                }
                                // The plugin is added to the list before Load runs. If Load throws,
                                // the plugin is removed from the list and skipped.
                                plugins.Add(plugin);
                                try
                                {
                                    plugin.Load(pluginsDirectory);
                                }
                                catch (Exception)
                                {
                                    plugins.Remove(plugin);
                                    continue;
                                }
                                pluginsTypes.Add(type);
                                hasAtLeastOnePlugin = true;
                            }
                            else if (typeof(ICommand).IsAssignableFrom(type) ||
                                     typeof(IKnownObject).IsAssignableFrom(type) ||
                                     typeof(IOptions).IsAssignableFrom(type) ||
                                     typeof(IFileReader).IsAssignableFrom(type) ||
                                     typeof(IFileConverter).IsAssignableFrom(type))
                            {
                                // Non-plugin types are collected on every pass, but they only take
                                // effect if the same assembly also yields a kept plugin.
                                pluginsTypes.Add(type);
                            }
                        }
                        // An assembly with no kept plugin adds no types and is not registered,
                        // even if it holds commands or options.
                        if (!hasAtLeastOnePlugin)
                        {
                            continue;
                        }
                        // The collected types are merged into the context's type set before the
                        // assembly itself is recorded.
                        ApplicationContext.Current.AllTypes.UnionWith(pluginsTypes);
                        ApplicationContext.Current.AddAssembly(assembly);
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
