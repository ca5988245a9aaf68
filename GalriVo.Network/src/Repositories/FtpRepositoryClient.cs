/*
 * Wraps one FluentFTP session so repository code can upload and download files, by stream or byte
 * array, synchronously or asynchronously, and receive whole-number percentages. The constructor
 * connects at once, so each instance starts with a live session, and a failed connection surfaces
 * as a constructor exception. Before it starts, each transfer stores its caller's reporter in a
 * shared field. FluentFTP then calls back through the Progress method for the synchronous
 * overloads, or through this object as IProgress for the asynchronous overloads, and both forward
 * the percentage. Close and Dispose release the session.
 */
using FluentFTP;
using GalriVo.Base.Repositories;
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Network.Repositories
{
	public sealed class FtpRepositoryClient : IRepositoryClient, IDisposable, IProgress<FtpProgress>
	{
		#region Fields
        /// <summary>
        /// The single FTP session used by every call, created and connected in the constructor.
        /// </summary>
        private FtpClient client;
        /// <summary>
        /// Holds the reporter of the most recent transfer call. Each transfer overwrites it, and it
        /// stays null until the first transfer.
        /// </summary>
        private IProgress<ProgressValue> progress;
		#endregion Fields

		#region Constructeurs
		public FtpRepositoryClient(string inHost, string inLogin, string inPassword)
        {
            client = new FtpClient(inHost, inLogin, inPassword);
            client.Connect();
        }
        #endregion Constructeurs

        #region Methodes
        #region IRepositoryClient Members
        public bool Connect(CancellationToken inCancellationToken)
        {
            // Skips reconnecting when the session is already connected and authenticated (Connect
            // throws FtpAuthenticationException when the login is refused, so a connected session
            // is authenticated). The cancellation token is unused in this synchronous path.
            if (client.IsConnected)
                return true;

            client.Connect();
            return client.IsConnected;
        }

        public async Task<bool> ConnectAsync(CancellationToken inCancellationToken)
        {
            if (client.IsConnected)
                return true;

            await client.ConnectAsync(inCancellationToken);
            return client.IsConnected;
        }

        public bool UploadFile(string inRemotePath, Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            progress = inProgress;

            // NoCheck uploads without first asking whether the remote file exists, and true
            // creates missing remote folders. Any status other than Success, such as skipped or
            // failed, becomes false. The cancellation token is not passed in this synchronous
            // path.
            return client.Upload(inFileStream, inRemotePath, FtpRemoteExists.NoCheck, true, Progress) == FtpStatus.Success;
        }

        public async Task<bool> UploadFileAsync(string inRemotePath, Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            progress = inProgress;

            var result = await client.UploadAsync(inFileStream, inRemotePath, FtpRemoteExists.NoCheck, true, this, inCancellationToken);
            return (result == FtpStatus.Success);
        }

        public bool UploadFile(string inRemotePath, byte[] inBytes, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            progress = inProgress;

            return client.Upload(inBytes, inRemotePath, FtpRemoteExists.NoCheck, true, Progress) == FtpStatus.Success;
        }

        public async Task<bool> UploadFileAsync(string inRemotePath, byte[] inBytes, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            progress = inProgress;

            var result = await client.UploadAsync(inBytes, inRemotePath, FtpRemoteExists.NoCheck, true, this, inCancellationToken);
            return (result == FtpStatus.Success);
        }

        public bool DownloadFile(string inRemotePath, Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            progress = inProgress;

            // Restart position 0 downloads from the beginning, and FluentFTP's bool result is
            // returned unchanged.
            return client.Download(inFileStream, inRemotePath, 0, Progress);
        }

        public async Task<bool> DownloadFileAsync(string inRemotePath, Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            progress = inProgress;

            return await client.DownloadAsync(inFileStream, inRemotePath, 0, this, inCancellationToken);
        }

        public byte[] DownloadFile(string inRemotePath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            progress = inProgress;

            byte[] buffer;
            bool result = client.Download(out buffer, inRemotePath, 0, Progress);
            // Null is how the caller learns that the download failed.
            return result ? buffer : null;
        }
        
        public async Task<byte[]> DownloadFileAsync(string inRemotePath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            progress = inProgress;

            return await client.DownloadAsync(inRemotePath, 0, this, inCancellationToken);
        }

        /// <summary>
        /// Callback used by the synchronous overloads. The percentage is truncated, so 42.9 is
        /// reported as 42.
        /// </summary>
        private void Progress(FtpProgress ftpProgress)
        {
            progress?.Report(new ProgressValue((int)ftpProgress.Progress));
        }

        /// <summary>
        /// IProgress entry used by the asynchronous overloads, which pass this object. It truncates
        /// the same way as Progress.
        /// </summary>
        public void Report(FtpProgress value)
        {
            progress?.Report(new ProgressValue((int)value.Progress));
        }
        #endregion IRepositoryClient Members

        /// <summary>
        /// Close and Dispose are interchangeable, and both dispose the FTP session.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        // Implémentation dispose.
        private void Dispose(bool disposing)
        {
            if (disposing && client != null)
            {
                // Dispose managed resources.
                client.Dispose();
            }
        }

        public void Dispose()
        {
            // Ne pas modifier ce code. Placez le code de nettoyage dans Dispose(bool disposing).
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Methodes
    }
}
