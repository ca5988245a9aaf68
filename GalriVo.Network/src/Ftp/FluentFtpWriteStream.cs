using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FluentFTP;

namespace GalriVo.Network.Ftp
{
    /// <summary>
    /// Write-only stream to one file of an FTP server, owning its own FTP connection: the connection and the
    /// data stream are opened by <see cref="ConnectAndOpen"/>; the file is complete once this stream is disposed.
    /// </summary>
    public sealed class FluentFtpWriteStream : Stream
    {
        #region Fields
        private readonly FtpClient client;
        private readonly string path;
        private Stream stream;
        #endregion

        #region Properties
        public override bool CanRead => false;

        public override bool CanSeek => false;

        public override bool CanWrite => stream != null && stream.CanWrite;

        /// <summary>
        /// The bytes written so far, which the data stream counts as its position.
        /// </summary>
        public override long Length => Opened.Position;

        public override long Position
        {
            get => Opened.Position;
            set => throw new NotSupportedException();
        }

        private Stream Opened => stream ?? throw new InvalidOperationException("The FTP file is not open.");
        #endregion

        #region Constructor
        public FluentFtpWriteStream(string inHost, string inLogin, string inPwd, string inPath)
        {
            client = new FtpClient(inHost, inLogin, inPwd);
            path = inPath;
            stream = null;
        }
        #endregion

        #region Methods
        public void ConnectAndOpen()
        {
            client.Connect();
            stream = client.OpenWrite(path);
        }

        public async Task ConnectAndOpenAsync(CancellationToken inCancellationToken)
        {
            await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
            stream = await client.OpenWriteAsync(path, inCancellationToken).ConfigureAwait(false);
        }

        public override void Write(byte[] buffer, int offset, int count) => Opened.Write(buffer, offset, count);

        public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) => Opened.WriteAsync(buffer, offset, count, cancellationToken);

        public override void Flush() => stream?.Flush();

        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

        public override void SetLength(long value) => throw new NotSupportedException();

        /// <summary>
        /// Closes the data stream and reads the server's transfer reply, as FluentFTP asks after OpenWrite,
        /// then closes the connection. A refused transfer throws here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                        stream = null;
                        FtpReply reply = client.GetReply();
                        if (!reply.Success)
                            throw new FtpCommandException(reply);
                    }
                }
                finally
                {
                    client.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
