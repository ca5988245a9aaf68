/*
 * Describes a plugin identified by a Guid and loaded given a directory path.
 */
using System;

namespace GalriVo.Core.Plugins
{
    public interface IPlugin
    {
        Guid Id { get; }
        string Name { get; }
        string ProductName { get; }

        void Load(string inPluginDirectory);
    }
}
