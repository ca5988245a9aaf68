/*
 * Declares a disposable client that connects, then moves files to and from remote paths. Every
 * operation has a synchronous and a Task form, and every transfer takes cancellation and progress.
 */
using GalriVo.Core.Types;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Base.Repositories
{
    public interface IRepositoryClient : IDisposable
    {
        bool Connect(CancellationToken inCancellationToken);

        Task<bool> ConnectAsync(CancellationToken inCancellationToken);

        /// <summary>
        /// Upload accepts either a stream or a whole byte array, and both forms report success as a
        /// bool.
        /// </summary>
        bool UploadFile(string inRemotePath, System.IO.Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        Task<bool> UploadFileAsync(string inRemotePath, System.IO.Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        bool UploadFile(string inRemotePath, byte[] inBytes, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        Task<bool> UploadFileAsync(string inRemotePath, byte[] inBytes, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        /// <summary>
        /// The stream overload fills a stream the caller supplies and returns a bool, while the
        /// overload below returns the content as a byte array instead.
        /// </summary>
        bool DownloadFile(string inRemotePath, System.IO.Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        Task<bool> DownloadFileAsync(string inRemotePath, System.IO.Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        byte[] DownloadFile(string inRemotePath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);

        Task<byte[]> DownloadFileAsync(string inRemotePath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress);
    }
}
