/*
 * Talks to a gRPC ConnectedStorage service over gRPC-Web on HTTP/1.1 to check the server, upload
 * files and download them. The constructor resolves the host and builds one channel and a
 * generated client, and every call reuses them until Dispose releases the channel. Uploads are
 * client-streaming calls that send a header with the length and remote path, then data in chunks
 * of at most ChunkSize bytes, then an end message with the count sent. Downloads are
 * server-streaming calls whose messages are a header, server-side progress or data. Synchronous
 * uploads block on the asynchronous ones, while synchronous downloads block on each step of the
 * response stream, and transfer and connect methods report failure as false or null instead of
 * throwing.
 */
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using Grpc.Net.Client.Web;
using GalriVo.Base.Repositories;
using GalriVo.Core.Logs;
using GalriVo.Core.Types;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace GalriVo.Network.Repositories
{
    public sealed class NetworkRepositoryClient : IRepositoryClient, IDisposable
    {
        // 1048576 = 1Mo
        private const int ChunkSize = 1048576;
        #region Fields
        /// <summary>
        /// Generated gRPC client bound to channel. Both are set once in the constructor and used by
        /// every call.
        /// </summary>
        private ConnectedStorage.ConnectedStorageClient client;
        /// <summary>
        /// Owns the HTTP connection, and disposing it is the only cleanup Dispose performs.
        /// </summary>
        private GrpcChannel channel;
        #endregion Fields

        #region Constructeurs
        public NetworkRepositoryClient(string inHost, int inPort, bool inUseHttps)
        {
            // Throws ArgumentException, or the exception from the DNS lookup, when the host cannot
            // be resolved, so a constructed instance always has a channel.
            client = CreateClient(inHost, inPort, inUseHttps, out channel);
        }
        #endregion Constructeurs

        /// <summary>
        /// Reads the server's identifier from the versions reply. A failed call and a value that is
        /// not a GUID both give Guid.Empty, which NetworkRepository treats as failure.
        /// </summary>
        internal Guid GetServerIdentifier(CancellationToken inCancellationToken)
        {
            try
            {
                GetVersionsReply reply = client.GetVersions(new GetVersionsRequest(), cancellationToken: inCancellationToken);
                return Guid.Parse(reply.TelmeTroId);
            }
            catch (Exception)
            {
                // Catching every exception here lets TryToConnect treat any failure the same way.
                return Guid.Empty;
            }
        }

        #region Methodes
        #region IRepositoryClient Members
        /// <summary>
        /// A server counts as reachable when the versions reply carries a non-empty FileVersion.
        /// Any exception, including cancellation, gives false.
        /// </summary>
        public bool Connect(CancellationToken inCancellationToken)
        {
            try
            {
                GetVersionsReply reply = client.GetVersions(new GetVersionsRequest(), cancellationToken: inCancellationToken);
                return !string.IsNullOrEmpty(reply.FileVersion);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Asynchronous twin of Connect with the same rule, awaiting the reply with the caller's
        /// token.
        /// </summary>
        public async Task<bool> ConnectAsync(CancellationToken inCancellationToken)
        {
            try
            {
                GetVersionsReply reply = await client.GetVersionsAsync(new GetVersionsRequest(), cancellationToken: inCancellationToken);
                return !string.IsNullOrEmpty(reply.FileVersion);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool UploadFile(string inRemotePath, Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Blocks on the async upload. Running it on the thread pool lets the continuations avoid the
            // caller's synchronization context, which would deadlock a UI thread that waits here.
            return Task.Run(() => UploadFileAsync(inRemotePath, inFileStream, inCancellationToken, inProgress)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Sends three phases in order: one header with the total length and remote path, then data
        /// messages of at most ChunkSize bytes, then an end message with the byte count. After that
        /// the request side is completed, and the server's Ret flag becomes the result.
        /// </summary>
        public async Task<bool> UploadFileAsync(string inRemotePath, Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                // progressEnd is one percent of the length. For a 5242880-byte file it is 52428.8,
                // so p is 20 after the first 1048576-byte chunk and 100 after the fifth. Length
                // must be readable, so a stream that cannot report it ends in the generic catch
                // with false.
                double progressEnd = inFileStream.Length / 100.0d;
                long progress = 0;
                int lastProgress = 0;

                // Go to the begining of the stream
                if (inFileStream.Position != 0 && inFileStream.CanSeek)
                    inFileStream.Seek(0, SeekOrigin.Begin);

                // Headers and deadline are left null. The token is attached to the call, so
                // cancelling it aborts the stream.
                var reply = client.UploadFile(null, null, inCancellationToken);
                // Disposing the reader also closes inFileStream, so the caller cannot reuse its
                // stream after this method returns.
                using (var binaryReader = new BinaryReader(inFileStream))
                {
                    // Send header
                    await reply.RequestStream.WriteAsync(new UploadFileRequest() { Header = new UploadFileHeader() { StreamLength = inFileStream.Length, UploadFilePath = inRemotePath } });

                    // Ends when all data is read or cancellation is requested. The last chunk can
                    // be shorter than ChunkSize because ReadBytes returns whatever remains.
                    while (inFileStream.CanRead && inFileStream.Position < inFileStream.Length && !inCancellationToken.IsCancellationRequested)
                    {
                        // Data size max is 2Mo, 1Mo = 1048576 bytes
                        byte[] byteArray = binaryReader.ReadBytes(ChunkSize);

                        // Copy data
                        await reply.RequestStream.WriteAsync(new UploadFileRequest()
                        {
                            Data = new UploadFileData()
                            {
                                Buffer = UnsafeByteOperations.UnsafeWrap(byteArray)
                            }
                        });

                        // Update progress manualy
                        progress += byteArray.Length;
                        // A percentage is reported only when it rises. For a 1073741824-byte file
                        // each chunk adds under one percent, so only about every tenth chunk
                        // produces a report.
                        if (inProgress != null)
                        {
                            int p = (int)(progress / progressEnd);
                            if (p > lastProgress)
                            {
                                lastProgress = p;
                                inProgress.Report(new ProgressValue(p));
                            }
                        }
                    }
                }
                // BytesSended is the running total of data bytes written in the loop, sent after
                // all data messages.
                await reply.RequestStream.WriteAsync(new UploadFileRequest() { End = new UploadFileEnd() { BytesSended = progress } });
                // Completing the request stream marks the end of the client's messages before the
                // reply is awaited.
                await reply.RequestStream.CompleteAsync();

                UploadFileReply uploadFileReply = await reply.ResponseAsync;

                return uploadFileReply.Ret;
            }
            catch (Grpc.Core.RpcException rpcEx)
            {
                // A license refusal arrives as status Unknown with the detail "License" and is
                // logged. Every RPC failure still returns false.
                if (rpcEx.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (string.Equals("License", rpcEx.Status.Detail))
                        LogHelper.Log("NetworkRepositoryClient.UploadFileAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Reports 100 on every exit, including failure, so a progress display always
                // reaches its end.
                inProgress?.Report(new ProgressValue(100));
            }
        }

        public bool UploadFile(string inRemotePath, byte[] inBytes, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            // Blocks on the asynchronous overload through the thread pool, as the stream overload
            // does.
            return Task.Run(() => UploadFileAsync(inRemotePath, inBytes, inCancellationToken, inProgress)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Sends the same message sequence as the stream overload, reading the array through a
        /// MemoryStream so no caller stream is involved or closed.
        /// </summary>
        public async Task<bool> UploadFileAsync(string inRemotePath, byte[] inBytes, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                double progressEnd = inBytes.Length / 100.0d;
                // An int is enough because the total cannot exceed the array's length.
                int progress = 0;
                int lastProgress = 0;

                var reply = client.UploadFile(null, null, inCancellationToken);
                using (var stream = new MemoryStream(inBytes))
                using (var binaryReader = new BinaryReader(stream))
                {
                    // Send header
                    await reply.RequestStream.WriteAsync(new UploadFileRequest() { Header = new UploadFileHeader() { StreamLength = stream.Length, UploadFilePath = inRemotePath } });

                    while (stream.CanRead && stream.Position < stream.Length && !inCancellationToken.IsCancellationRequested)
                    {
                        // Data size max is 2Mo, 1Mo = 1048576 bytes
                        byte[] byteArray = binaryReader.ReadBytes(ChunkSize);

                        // Copy data
                        await reply.RequestStream.WriteAsync(new UploadFileRequest()
                        {
                            Data = new UploadFileData()
                            {
                                Buffer = UnsafeByteOperations.UnsafeWrap(byteArray)
                            }
                        });

                        // Update progress manualy
                        progress += byteArray.Length;
                        if (inProgress != null)
                        {
                            // For a 300-byte array progressEnd is 3, so a single chunk gives p =
                            // 100.
                            int p = (int)(progress / progressEnd);
                            if (p > lastProgress)
                            {
                                lastProgress = p;
                                inProgress.Report(new ProgressValue(p));
                            }
                        }
                    }
                }
                await reply.RequestStream.WriteAsync(new UploadFileRequest() { End = new UploadFileEnd() { BytesSended = progress } });
                await reply.RequestStream.CompleteAsync();

                UploadFileReply uploadFileReply = await reply.ResponseAsync;

                return uploadFileReply.Ret;
            }
            catch (Grpc.Core.RpcException rpcEx)
            {
                if (rpcEx.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (string.Equals("License", rpcEx.Status.Detail))
                        LogHelper.Log("NetworkRepositoryClient.UploadFileAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                inProgress?.Report(new ProgressValue(100));
            }
        }

        /// <summary>
        /// Writes each data message into inFileStream in arrival order and rewinds it at the end.
        /// The stream must therefore be writable and seekable; otherwise the method returns false,
        /// possibly after some data has been written.
        /// </summary>
        public bool DownloadFile(string inRemotePath, Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                // The token is attached to the call and is also checked before each message is
                // read.
                AsyncServerStreamingCall<DownloadFileReply> reply = client.DownloadFile(new DownloadFileRequest() { Path = inRemotePath }, cancellationToken: inCancellationToken);

                long progress = 0;
                int lastProgress = 0;
                double progressEnd = 0.0d;
                IProgress<ProgressValue> progressProvider = null;

                while (true)
                {
                    // The OperationCanceledException lands in the generic catch, so cancellation
                    // returns false.
                    inCancellationToken.ThrowIfCancellationRequested();
                    
                    // Wait for the next item
                    // To prevent blocking, cancellation for this specific operation
                    // is Non cancelable
                    if (!reply.ResponseStream.MoveNext(CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult())
                        break;

                    DownloadFileReply streamReply = reply.ResponseStream.Current;
                    // A header turns byte-based progress on: progressEnd becomes one percent of
                    // the announced length. Data that arrives before any header is written but not
                    // counted.
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Header)
                    {
                        progressEnd = streamReply.Header.StreamLength / 100.0d;
                        progressProvider = inProgress;
                    }
                    else
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Progress)
                    {
                        // Server-side progress messages carry their own two values and are passed
                        // through unchanged, separate from the byte count.
                        inProgress?.Report(new ProgressValue(streamReply.Progress.Main, streamReply.Progress.Sub));
                    }
                    else
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Result)
                    {
                        // ByteString.WriteTo copies the chunk into the target stream at its
                        // current position.
                        streamReply.Result.Buffer.WriteTo(inFileStream);

                        if (progressProvider != null)
                        {
                            progress += streamReply.Result.Buffer != null ? streamReply.Result.Buffer.Length : 0;
                            int p = (int)(progress / progressEnd);
                            if (p > lastProgress)
                            {
                                lastProgress = p;
                                progressProvider.Report(new ProgressValue(p));
                            }
                        }
                    }
                }
                // Rewinding lets the caller read the downloaded content from the start without
                // seeking itself.
                inFileStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (Grpc.Core.RpcException rpcEx)
            {
                if (rpcEx.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (string.Equals("License", rpcEx.Status.Detail))
                        LogHelper.Log("NetworkRepositoryClient.DownloadFile", "No valid license on GalriVo'Server", LogType.Error);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same protocol and progress rules as DownloadFile, but it awaits each message with the
        /// caller's token instead of blocking.
        /// </summary>
        public async Task<bool> DownloadFileAsync(string inRemotePath, Stream inFileStream, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                AsyncServerStreamingCall<DownloadFileReply> reply = client.DownloadFile(new DownloadFileRequest() { Path = inRemotePath }, cancellationToken: inCancellationToken);

                long progress = 0;
                int lastProgress = 0;
                double progressEnd = 0.0d;
                IProgress<ProgressValue> progressProvider = null;

                while (await reply.ResponseStream.MoveNext(inCancellationToken))
                {
                    // The token is checked again after each awaited message, so cancellation
                    // between messages also ends with false.
                    inCancellationToken.ThrowIfCancellationRequested();
                    DownloadFileReply streamReply = reply.ResponseStream.Current;
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Header)
                    {
                        progressEnd = streamReply.Header.StreamLength / 100.0d;
                        progressProvider = inProgress;
                    }
                    else
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Progress)
                    {
                        inProgress?.Report(new ProgressValue(streamReply.Progress.Main, streamReply.Progress.Sub));
                    }
                    else
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Result)
                    {
                        streamReply.Result.Buffer.WriteTo(inFileStream);

                        if (progressProvider != null)
                        {
                            progress += streamReply.Result.Buffer != null ? streamReply.Result.Buffer.Length : 0;
                            int p = (int)(progress / progressEnd);
                            if (p > lastProgress)
                            {
                                lastProgress = p;
                                progressProvider.Report(new ProgressValue(p));
                            }
                        }
                    }
                }
                inFileStream.Seek(0, SeekOrigin.Begin);

                return true;
            }
            catch (Grpc.Core.RpcException rpcEx)
            {
                if (rpcEx.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (string.Equals("License", rpcEx.Status.Detail))
                        LogHelper.Log("NetworkRepositoryClient.DownloadFileAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Collects the download in memory and checks it against the header. A negative length,
        /// data before any header or more bytes than announced throws InvalidDataException, which
        /// the generic catch turns into null. With a 3145728-byte header, three 1048576-byte chunks
        /// fit and a fourth would exceed the limit.
        /// </summary>
        public byte[] DownloadFile(string inRemotePath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                AsyncServerStreamingCall<DownloadFileReply> reply = client.DownloadFile(new DownloadFileRequest() { Path = inRemotePath }, cancellationToken: inCancellationToken);

                long expectedLength = 0;
                long progress = 0;
                int lastProgress = 0;
                double progressEnd = 0.0d;
                IProgress<ProgressValue> progressProvider = null;
                MemoryStream content = null;

                while (true)
                {
                    inCancellationToken.ThrowIfCancellationRequested();

                    // Wait for the next item
                    // To prevent blocking, cancellation for this specific operation
                    // is Non cancelable
                    if (!reply.ResponseStream.MoveNext(CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult())
                        break;

                    DownloadFileReply streamReply = reply.ResponseStream.Current;
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Header)
                    {
                        if (streamReply.Header.StreamLength < 0)
                            throw new InvalidDataException("Invalid stream length");
                        // A second header drops what was collected so far and starts a new buffer
                        // with the new length.
                        content?.Dispose();
                        content = new MemoryStream();
                        expectedLength = streamReply.Header.StreamLength;
                        progressEnd = streamReply.Header.StreamLength / 100.0d;
                        progressProvider = inProgress;
                    }
                    else
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Progress)
                    {
                        inProgress?.Report(new ProgressValue(streamReply.Progress.Main, streamReply.Progress.Sub));
                    }
                    else
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Result)
                    {
                        if (content == null)
                            throw new InvalidDataException("Data received before header");
                        // Checked before writing, so content never grows past expectedLength.
                        if (content.Length + streamReply.Result.Buffer.Length > expectedLength)
                            throw new InvalidDataException("Received data exceeds stream length");
                        streamReply.Result.Buffer.WriteTo(content);

                        if (progressProvider != null)
                        {
                            progress += streamReply.Result.Buffer != null ? streamReply.Result.Buffer.Length : 0;
                            int p = (int)(progress / progressEnd);
                            if (p > lastProgress)
                            {
                                lastProgress = p;
                                progressProvider.Report(new ProgressValue(p));
                            }
                        }
                    }
                }

                // Null when the stream ended without any header; otherwise whatever bytes arrived,
                // up to the announced length.
                return content?.ToArray();
            }
            catch (Grpc.Core.RpcException rpcEx)
            {
                if (rpcEx.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (string.Equals("License", rpcEx.Status.Detail))
                        LogHelper.Log("NetworkRepositoryClient.DownloadFile", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Asynchronous twin of the byte-array DownloadFile, with the same header and length
        /// checks, awaiting each message with the caller's token.
        /// </summary>
        public async Task<byte[]> DownloadFileAsync(string inRemotePath, CancellationToken inCancellationToken, IProgress<ProgressValue> inProgress)
        {
            try
            {
                AsyncServerStreamingCall<DownloadFileReply> reply = client.DownloadFile(new DownloadFileRequest() { Path = inRemotePath }, cancellationToken: inCancellationToken);

                long expectedLength = 0;
                long progress = 0;
                int lastProgress = 0;
                double progressEnd = 0.0d;
                IProgress<ProgressValue> progressProvider = null;
                MemoryStream content = null;

                while (await reply.ResponseStream.MoveNext(inCancellationToken))
                {
                    inCancellationToken.ThrowIfCancellationRequested();
                    DownloadFileReply streamReply = reply.ResponseStream.Current;
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Header)
                    {
                        if (streamReply.Header.StreamLength < 0)
                            throw new InvalidDataException("Invalid stream length");
                        content?.Dispose();
                        content = new MemoryStream();
                        expectedLength = streamReply.Header.StreamLength;
                        progressEnd = streamReply.Header.StreamLength / 100.0d;
                        progressProvider = inProgress;
                    }
                    else
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Progress)
                    {
                        inProgress?.Report(new ProgressValue(streamReply.Progress.Main, streamReply.Progress.Sub));
                    }
                    else
                    if (streamReply.ResponseTypeCase == DownloadFileReply.ResponseTypeOneofCase.Result)
                    {
                        if (content == null)
                            throw new InvalidDataException("Data received before header");
                        if (content.Length + streamReply.Result.Buffer.Length > expectedLength)
                            throw new InvalidDataException("Received data exceeds stream length");
                        streamReply.Result.Buffer.WriteTo(content);

                        if (progressProvider != null)
                        {
                            progress += streamReply.Result.Buffer != null ? streamReply.Result.Buffer.Length : 0;
                            int p = (int)(progress / progressEnd);
                            if (p > lastProgress)
                            {
                                lastProgress = p;
                                progressProvider.Report(new ProgressValue(p));
                            }
                        }
                    }
                }

                return content?.ToArray();
            }
            catch (Grpc.Core.RpcException rpcEx)
            {
                if (rpcEx.Status.StatusCode == Grpc.Core.StatusCode.Unknown)
                {
                    if (string.Equals("License", rpcEx.Status.Detail))
                        LogHelper.Log("NetworkRepositoryClient.DownloadFileAsync", "No valid license on GalriVo'Server", LogType.Error);
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion IRepositoryClient Members

        /// <summary>
        /// Turns a host string into one IP address. Only the exact, case-sensitive string
        /// "localhost" maps to the IPv4 loopback. An IP literal is parsed directly, and any other
        /// name is looked up in DNS, preferring an IPv4 address over IPv6. If nothing matches, the
        /// host is logged and an ArgumentException is thrown.
        /// </summary>
        private static System.Net.IPAddress ResolveAddress(string hostStr)
        {
            if (hostStr == "localhost")
            {
                return System.Net.IPAddress.Loopback;
            }

            // Try IP string first
            if (!System.Net.IPAddress.TryParse(hostStr, out System.Net.IPAddress address))
            {
                // Try ipv4 in first
                address = ResolveAddress(hostStr, System.Net.Sockets.AddressFamily.InterNetwork);

                // Try ipv6 in second
                if (address == null)
                    address = ResolveAddress(hostStr, System.Net.Sockets.AddressFamily.InterNetworkV6);
            }

            if (address == null)
            {
                LogHelper.Log("NetworkRepositoryClient.ResolveAddress", "Invalid address: " + hostStr, LogType.Error);
                throw new ArgumentException("Invalid address: " + hostStr);
            }

            return address;
        }

        /// <summary>
        /// Returns the first address of the requested family in DNS order, or null. An unknown name
        /// makes GetHostEntry throw, and the exception reaches the constructor. The IPv6 attempt
        /// repeats the DNS query.
        /// </summary>
        private static System.Net.IPAddress ResolveAddress(string hostStr, System.Net.Sockets.AddressFamily addressFamily)
        {
            // Dns.GetHostEntry returns all resolved addresses
            System.Net.IPAddress[] addresses = System.Net.Dns.GetHostEntry(hostStr).AddressList;
            foreach (System.Net.IPAddress address in addresses)
            {
                // Predicate is address of given protocol
                if (address.AddressFamily == addressFamily)
                {
                    return address;
                }
            }

            // Return null if no address for this protocol.
            return null;
        }

        private GrpcChannel CreateChannel(string inHost, int inPort, bool inUseHttps)
        {
            // HTTPS changes only the scheme and the host text. The AppContext switches set next
            // are process-wide and stay on for every later HTTP client in the process.
            string scheme = inUseHttps ? "https" : "http";

            // Allow unencrypted http/2 (without https)
            if (!inUseHttps)
                AppContext.SetSwitch("System.Net.Http.SocketsHttpHandler.Http2UnencryptedSupport", true);

            // Activate http/2 protocol
            AppContext.SetSwitch("System.Net.Http.SocketsHttpHandler.Http2Support", true);

            // The host is always resolved, so an unknown host fails here. Over HTTPS the name is
            // kept so the certificate is validated against it; otherwise the resolved IP is used.
            string resolvedStr = ResolveAddress(inHost).ToString();
            string hostStr = inUseHttps ? inHost : resolvedStr;
            return GrpcChannel.ForAddress($"{scheme}://{hostStr}:{inPort}", new GrpcChannelOptions
            {
                // The server's Kestrel speaks HTTP/1.1 only: gRPC-Web over HTTP/2 is refused (HTTP_1_1_REQUIRED).
                HttpHandler = new GrpcWebHandler(new HttpClientHandler()) { HttpVersion = System.Net.HttpVersion.Version11 }
            });
        }

        /// <summary>
        /// Returns the client and hands the channel back through the out parameter so the
        /// constructor can keep it for disposal.
        /// </summary>
        private ConnectedStorage.ConnectedStorageClient CreateClient(string inHost, int inPort, bool inUseHttps, out GrpcChannel outChannel)
        {
            outChannel = CreateChannel(inHost, inPort, inUseHttps);
            return new ConnectedStorage.ConnectedStorageClient(outChannel);
        }

        /// <summary>
        /// Close and Dispose are interchangeable, and only the channel is released.
        /// </summary>
        public void Close()
        {
            Dispose();
        }

        // Implémentation dispose.
        private void Dispose(bool disposing)
        {
            if (disposing && channel != null)
            {
                // Dispose managed resources.
                channel.Dispose();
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
