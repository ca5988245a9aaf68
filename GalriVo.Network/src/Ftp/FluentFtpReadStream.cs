using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FluentFTP;

namespace GalriVo.Network.Ftp
{
    /// <summary>
    /// Read-only stream over one file of an FTP server, owning its own FTP connection: the connection and the
    /// data stream are opened by <see cref="ConnectAndOpen"/> and closed when this stream is disposed.
    /// </summary>
    public sealed class FluentFtpReadStream : Stream
    {
        #region Fields
        private readonly FtpClient client;
        private readonly string path;
        private Stream stream;
        #endregion

        #region Properties
        public override bool CanRead => stream != null && stream.CanRead;

        public override bool CanSeek => stream != null;

        public override bool CanWrite => false;

        /// <summary>
        /// The file size read by the server when the file was opened.
        /// </summary>
        public override long Length => Opened.Length;

        public override long Position
        {
            get => Opened.Position;
            set => Seek(value, SeekOrigin.Begin);
        }

        private Stream Opened => stream ?? throw new InvalidOperationException("The FTP file is not open.");
        #endregion

        #region Constructor
        public FluentFtpReadStream(string inHost, string inLogin, string inPwd, string inPath)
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
            stream = client.OpenRead(path);
        }

        public async Task ConnectAndOpenAsync(CancellationToken inCancellationToken)
        {
            await client.ConnectAsync(inCancellationToken).ConfigureAwait(false);
            stream = await client.OpenReadAsync(path, inCancellationToken).ConfigureAwait(false);
        }

        public override int Read(byte[] buffer, int offset, int count) => Opened.Read(buffer, offset, count);

        public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) => Opened.ReadAsync(buffer, offset, count, cancellationToken);

        public override void Flush()
        {
        }

        /// <summary>
        /// Reopens the server's data stream at the new offset (FTP's REST), unless it is already there.
        /// </summary>
        public override long Seek(long offset, SeekOrigin origin)
        {
            long position = origin == SeekOrigin.Begin ? offset : origin == SeekOrigin.Current ? Position + offset : Length + offset;
            if (position != Opened.Position)
            {
                stream.Dispose();
                client.GetReply();
                stream = client.OpenRead(path, position);
            }
            return position;
        }

        public override void SetLength(long value) => throw new NotSupportedException();

        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        /// <summary>
        /// Closes the data stream, reads the server's transfer reply so that the control connection is left
        /// clean, then closes the connection.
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
                        client.GetReply();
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
