using System.IO;
using System.Threading;
using System.Threading.Tasks;
using GalriVo.Base.Storages;

namespace GalriVo.Base.Extensions
{
    public static class StoragesServiceExtensions
    {
        /// <summary>
        /// Reads a storage file without reporting progress.
        /// </summary>
        /// <param name="inService">Storages service.</param>
        /// <param name="inFile">File to read.</param>
        /// <param name="inCancellationToken">Cancellation token.</param>
        /// <returns>The file's stream, or null when no connector of the service holds the file.</returns>
        public static Task<Stream> ReadFileAsync(this IStoragesService inService, IStorageFile inFile, CancellationToken inCancellationToken)
        {
            return inService.ReadFileAsync(inFile, inCancellationToken, null);
        }
    }
}
