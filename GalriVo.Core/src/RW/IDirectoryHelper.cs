/*
 * Lists and creates directories, offering each operation in a blocking form and a Task-returning
 * twin. The three listing pairs return directory strings, file strings or an Items value, and each
 * takes an inRecursively flag.
 */
using GalriVo.Core.Helpers;
using System.Threading.Tasks;

namespace GalriVo.Core.RW
{
    public interface IDirectoryHelper : IHelper
    {
        bool DirectoryExists(string inDirectory);
        Task<bool> DirectoryExistsAsync(string inDirectory);
        bool DirectoryCreate(string inDirectory);
        Task<bool> DirectoryCreateAsync(string inDirectory);

        string[] GetDirectories(string inDirectory, bool inRecursively);
        Task<string[]> GetDirectoriesAsync(string inDirectory, bool inRecursively);

        string[] GetFiles(string inDirectory, bool inRecursively);
        Task<string[]> GetFilesAsync(string inDirectory, bool inRecursively);

        Items GetItems(string inDirectory, bool inRecursively);
        Task<Items> GetItemsAsync(string inDirectory, bool inRecursively);
    }
}
