/*
 * Describes one storage: its configuration, system and read-only flags, name, icon resource names
 * with a ResourceAssembly, a root folder, a library check, and Try-pattern file lookups by Uri or
 * path. It is equatable and carries a connector Guid.
 */
using System;
using System.Reflection;
using GalriVo.Base.Assets;
using GalriVo.Base.Core;
using GalriVo.Base.Editables;
using GalriVo.Base.Parameters;
using GalriVo.Base.Repositories;
using GalriVo.Core.Types;

namespace GalriVo.Base.Storages
{
    public interface IStorage : IStorageConnectorIdProvider, IEquatable<IStorage>, ITitleProvider, IDescriptionProvider
    {
        IStorageConfiguration Configuration { get; }

        bool IsSystem { get; }
        bool IsReadOnly { get; }

        string Name { get; }

        string IcoResourceName { get; }

        string PngResourceName { get; }

        Assembly ResourceAssembly { get; }

        IStorageFolder RootFolder
        { get; }

        bool IsLibrary(out LibraryContentType outContentType);

        bool TryFindStorageFile(Uri inUri, out IStorageFile outStorageFile);

        bool TryFindStorageFile(string inPath, out IStorageFile outStorageFile);

        /// <summary>
        /// Filters come in skip and keep pairs, one pair by FileExtType and one by extension
        /// string.
        /// </summary>
        bool CanHaveFiles(FileExtType[] inFileExtTypesToSkip, FileExtType[] inFileExtTypesToKeep, string[] inFileExtsToSkip, string[] inFileExtsToKeep);
    }
}
