/*
 * Exposes directory checks, creation and listing through System.IO.Directory behind
 * IDirectoryHelper. Each Async variant does the same work synchronously on the calling thread and
 * returns an already completed task. The recursive flag chooses between listing the whole tree and
 * listing only the top level, always with the "*.*" pattern.
 */
using GalriVo.Core.RW;
using GalriVo.Core.Helpers;
using System.IO;
using System.Threading.Tasks;

namespace TelmeTro.Helpers
{
    internal class DirectoryHelper : IDirectoryHelper
    {
        public bool DirectoryExists(string inDirectory) => Directory.Exists(inDirectory);
        public Task<bool> DirectoryExistsAsync(string inDirectory) => Task.FromResult(Directory.Exists(inDirectory));
        /// <summary>
        /// CreateDirectory also succeeds when the directory already exists, so this returns true in
        /// that case as well.
        /// </summary>
        public bool DirectoryCreate(string inDirectory) => Directory.CreateDirectory(inDirectory).Exists;
        public Task<bool> DirectoryCreateAsync(string inDirectory) => Task.FromResult(Directory.CreateDirectory(inDirectory).Exists);
        /// <summary>
        /// Paths are returned as full strings built from inDirectory, and a missing directory
        /// raises the exception thrown by Directory rather than an empty array.
        /// </summary>
        public string[] GetDirectories(string inDirectory, bool inRecursively) => Directory.GetDirectories(inDirectory, "*.*", inRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        public Task<string[]> GetDirectoriesAsync(string inDirectory, bool inRecursively) => Task.FromResult(Directory.GetDirectories(inDirectory, "*.*", inRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
        public string[] GetFiles(string inDirectory, bool inRecursively) => Directory.GetFiles(inDirectory, "*.*", inRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
        public Task<string[]> GetFilesAsync(string inDirectory, bool inRecursively) => Task.FromResult(Directory.GetFiles(inDirectory, "*.*", inRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
        /// <summary>
        /// Directories and files are gathered by two separate walks, so each list reflects the disk
        /// at the moment of its own call.
        /// </summary>
        public Items GetItems(string inDirectory, bool inRecursively) => new Items { Directories = Directory.GetDirectories(inDirectory, "*.*", inRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly), Files = Directory.GetFiles(inDirectory, "*.*", inRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly) };

        public Task<Items> GetItemsAsync(string inDirectory, bool inRecursively) => Task.FromResult(new Items { Directories = Directory.GetDirectories(inDirectory, "*.*", inRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly), Files = Directory.GetFiles(inDirectory, "*.*", inRecursively ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly) });
    }
}
