using System;
using System.Reflection;
using GalriVo.Base.Commands;
using GalriVo.Base.Context;
using GalriVo.Base.Options;
using GalriVo.Base.Types;
using GalriVo.Core.RW.Converters;
using GalriVo.Core.RW.Readers;

namespace GalriVo.Base
{
    /// <summary>
    /// Stores helper: adds this module's types to the application context.
    /// </summary>
    public static class Stores
    {
        /// <summary>
        /// Add all this module's types to the application context. ApplicationContext.Current must
        /// exist before this is called.
        /// </summary>
        public static void Add()
        {
            AddTypes();
        }

        /// <summary>
        /// Adds every type of this assembly that the factories look for (commands, known objects,
        /// options, file readers and file converters) to AllTypes, as PluginsManager does for a
        /// plugin's assembly.
        /// </summary>
        public static void AddTypes()
        {
            var allTypes = ApplicationContext.Current.AllTypes;
            foreach (Type type in typeof(Stores).GetTypeInfo().Assembly.GetExportedTypes())
            {
                if (typeof(ICommand).IsAssignableFrom(type) ||
                    typeof(IKnownObject).IsAssignableFrom(type) ||
                    typeof(IOptions).IsAssignableFrom(type) ||
                    typeof(IFileReader).IsAssignableFrom(type) ||
                    typeof(IFileConverter).IsAssignableFrom(type))
                {
                    allTypes.Add(type);
                }
            }
        }
    }
}
