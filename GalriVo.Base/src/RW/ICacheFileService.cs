using GalriVo.Base.Storages;
using GalriVo.Core.Services;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Base.RW
{
    /// <summary>
    /// Defines a cache files service.
    /// </summary>
    public interface ICacheFileService : IService, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// The cache directory.
        /// </summary>
        string Directory { get; set; }

        /// <summary>
        /// Method to get the cache directory if <see cref="Directory"/> is null.
        /// </summary>
        GetCacheDirectoryDelegate GetCacheDirectory { get; set; }

        /// <summary>
        /// Attempts to open a cache file.
        /// </summary>
        /// <param name="inStorageFile">The input <see cref="IStorageFile"/>.</param>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="outStream">Outputs the opened <see cref="Stream"/>.</param>
        bool TryOpenCacheFile(IStorageFile inStorageFile, double inLinearTolerance, double inAngularTolerance, out Stream outStream);

        /// <summary>
        /// Saves a file into the cache asynchronously.
        /// </summary>
        /// <param name="inStorageFile">The input <see cref="IStorageFile"/>.</param>
        /// <param name="inLinearTolerance">The linear tolerance.</param>
        /// <param name="inAngularTolerance">The angular tolerance.</param>
        /// <param name="inStream">The input <see cref="Stream"/>.</param>
        /// <param name="inExt">The input file extension.</param>
        /// <param name="inCancellationToken">The cancellation token.</param>
        Task SaveCacheFileAsync(IStorageFile inStorageFile, double inLinearTolerance, double inAngularTolerance, Stream inStream, string inExt, CancellationToken inCancellationToken);
    }
}
