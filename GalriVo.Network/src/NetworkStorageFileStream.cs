/*
 * Adapts a gRPC client-streaming write call to a write-only Stream. The constructor sends the
 * header message, each Write sends one data message holding the given bytes, and Dispose sends an
 * end message with the total byte count, completes the request stream and waits for the server's
 * reply. Every send blocks until the call's write task finishes, so writes go out in call order.
 * Reading, seeking and length are stubs that return zero.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using GalriVo.Core.Logs;

namespace GalriVo.Network {


	internal sealed class NetworkStorageFileStream : Stream {

		private readonly ConnectedStorage.ConnectedStorageClient client;
		private readonly GrpcChannel channel;
		private readonly AsyncClientStreamingCall<WriteFileRequest, WriteFileReply> reply;
		private IClientStreamWriter<WriteFileRequest> stream;

		/// <summary>
		/// Running count of bytes sent in data messages; it becomes the count in the end message.
		/// </summary>
		private Int64 progress;



		public NetworkStorageFileStream(GrpcStorageFile inFile, ConnectedStorage.ConnectedStorageClient inClient, GrpcChannel inChannel, AsyncClientStreamingCall<WriteFileRequest, WriteFileReply> inReply) {
			this.client = inClient;
			this.channel = inChannel;
			this.reply = inReply;
			this.stream = inReply.RequestStream;

			this.progress = 0;

			// Invio l'header della prima richiesta...
			Task lWriteTask = this.stream.WriteAsync(new WriteFileRequest { Header = new WriteFileHeader() { File = inFile } });
			// Blocks until the header is written, so it always goes before any data message.
			lWriteTask.Wait();
		}


		public override bool CanRead => false;
		public override bool CanSeek => false;
		public override bool CanWrite => true;
		public override Int64 Length => 0;
		public override Int64 Position {
			get => 0;
			set { }
		}


		public override void Flush() {
		}

		public override Int32 Read(Byte[] buffer, Int32 offset, Int32 count) {
			return 0;
		}

		public override Int64 Seek(Int64 offset, SeekOrigin origin) {
			return 0;
		}

		public override void SetLength(Int64 value) {
		}

		public override void Write(Byte[] buffer, Int32 offset, Int32 count) {
			// The slice is wrapped without copying, and each call waits for its write task before
			// returning.
			this.stream.WriteAsync(new WriteFileRequest { Data = new WriteFileData() { Buffer = UnsafeByteOperations.UnsafeWrap(new ReadOnlyMemory<Byte>(buffer, offset, count)) } }).GetAwaiter().GetResult();
			// For example, writes of 4096, 4096 and 100 bytes leave 8292 here.
			this.progress += count;
		}

		protected override void Dispose(Boolean disposing) {
			// The field is nulled after the end message, so a second Dispose returns at this line.
			if (this.stream == null) { return; }
			this.stream.WriteAsync(new WriteFileRequest { End = new WriteFileEnd() { BytesSended = this.progress } }).GetAwaiter().GetResult();
			// Completing the request stream comes after the end message and before reading the
			// response, because the reply is awaited only after all requests are sent.
			this.stream.CompleteAsync().GetAwaiter().GetResult();
			this.stream = null;
			WriteFileReply lReply = this.reply.ResponseAsync.GetAwaiter().GetResult();
			LogHelper.Log("NetworkStorageFileStream", (lReply.Ret) ? "Dispose OK" : "Dispose ERROR", 
				(lReply.Ret) ? LogType.Debug : LogType.Error);

			// The channel is disposed only on explicit disposal, after the reply has been
			// received.
			if (disposing) {
				if (this.channel != null) { this.channel.Dispose(); }
			}
			base.Dispose(disposing);
		}
	}// NetworkStorageFileStream
}// GalriVo.Network
