/*
 * Defines three protobuf message classes that the program reads from and writes to the wire.
 * DownloadFileResult carries a byte buffer, UploadFileHeader carries a 64-bit length and a path
 * string, and DownloadFileReply holds at most one of a header, a progress or a DownloadFileResult
 * as a oneof. Every class takes the same route: the static MessageParser builds an empty instance,
 * MergeFrom(CodedInputStream) hands the stream to the library, which calls InternalMergeFrom to
 * read tags until the end, and WriteTo goes through InternalWriteTo, whose byte count
 * CalculateSize must reproduce exactly. Scalar fields left at their default are skipped on write.
 * Unrecognised fields are kept in _unknownFields so they come back out on the next write.
 */
namespace GalriVo.Network
{
  using Google.Protobuf;
  using System;

  /// <summary>
  /// A message with a single bytes field. An empty ByteString is treated as "not set", so it is
  /// neither written, hashed nor merged.
  /// </summary>
  public sealed class DownloadFileResult : Google.Protobuf.IMessage<DownloadFileResult>,
        Google.Protobuf.IMessage, System.IEquatable<DownloadFileResult>,
        Google.Protobuf.IDeepCloneable<DownloadFileResult>, Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// One parser is shared by all callers. Its factory gives each parse a fresh empty
        /// instance, so parsed messages never share field state.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<DownloadFileResult> _parser = new Google.Protobuf.MessageParser<DownloadFileResult>(() => new DownloadFileResult());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.MessageParser<DownloadFileResult> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // The descriptor is found by position 55 in the ConnectedstorageReflection file
            // descriptor's message list. JSON formatting and ToString depend on it, so this index
            // ties the class to that one schema entry.
            get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[55]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        /// <summary>
        /// Holds wire fields whose tags this class does not recognise. It stays null until one is
        /// met, which is why every use below checks for null first.
        /// </summary>
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileResult()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileResult(DownloadFileResult other) : this()
        {
            // ByteString is immutable, so sharing the reference behaves like a deep copy. The
            // unknown-field set is mutable and is cloned instead.
            buffer_ = other.buffer_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileResult Clone()
        {
            return new DownloadFileResult(this);
        }

        /// <summary>Field number for the "buffer" field.</summary>
        public const int BufferFieldNumber = 1;
        /// <summary>
        /// Starts as ByteString.Empty rather than null, so the Length checks elsewhere need no null
        /// guard.
        /// </summary>
        private Google.Protobuf.ByteString buffer_ = Google.Protobuf.ByteString.Empty;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Google.Protobuf.ByteString Buffer
        {
            get { return buffer_; }
            set
            {
                // Null is rejected with ArgumentNullException. To clear the field, assign
                // ByteString.Empty.
                buffer_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DownloadFileResult);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DownloadFileResult other)
        {
            // A null argument is never equal. The same reference is equal without comparing any
            // fields.
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // ByteString's != compares contents byte by byte, not references, so two separately
            // parsed buffers with equal bytes count as equal.
            if (Buffer != other.Buffer) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // An empty buffer is left out of the hash. A default message therefore hashes to 1
            // (before unknown fields), which agrees with Equals treating any two empty buffers as
            // equal.
            if (Buffer.Length != 0) hash ^= Buffer.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            // WriteRawMessage calls back into InternalWriteTo below through the IBufferMessage
            // interface.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            if (Buffer.Length != 0)
            {
                // Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2. WriteBytes
                // then writes a length varint followed by the bytes.
                output.WriteRawTag(10);
                output.WriteBytes(Buffer);
            }
            if (_unknownFields != null)
            {
                // Unknown fields are written after the known ones, so data read from a newer
                // schema is passed through unchanged.
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (Buffer.Length != 0)
            {
                // The count is one tag byte plus the length varint plus the data. For example, a
                // 300-byte buffer needs 2 varint bytes for its length, giving 1 + 2 + 300 = 303.
                // This must match InternalWriteTo exactly, or length prefixes in any enclosing
                // message will be wrong.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeBytesSize(Buffer);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DownloadFileResult other)
        {
            if (other == null)
            {
                return;
            }
            // An empty buffer in other does not overwrite this one, so a merge can never clear the
            // field. A non-empty buffer replaces the current one rather than appending to it.
            if (other.Buffer.Length != 0)
            {
                Buffer = other.Buffer;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            // ReadRawMessage drives InternalMergeFrom below with a ParseContext over the stream.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
        uint tag;
        // ReadTag returns 0 once the message's data is used up, which ends the loop.
        while ((tag = input.ReadTag()) != 0)
        {
        // Each occurrence of tag 10 replaces the buffer, so if field 1 appears twice the last one
        // wins.
        if(tag == 10) {
          Buffer = input.ReadBytes();
          continue;
        }
        // Any other tag, including field 1 sent with a different wire type (which gives a tag
        // other than 10), is stored raw instead of failing the parse.
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
        }
    }

    /// <summary>
    /// A oneof of three sub-messages. responseType_ holds whichever one is set and
    /// responseTypeCase_ records which, so each typed getter casts only when the case matches and
    /// returns null otherwise.
    /// </summary>
    public sealed class DownloadFileReply : Google.Protobuf.IMessage<DownloadFileReply>,
        Google.Protobuf.IMessage, System.IEquatable<DownloadFileReply>,
        Google.Protobuf.IDeepCloneable<DownloadFileReply>, Google.Protobuf.IBufferMessage
    {
        private static readonly Google.Protobuf.MessageParser<DownloadFileReply> _parser = new Google.Protobuf.MessageParser<DownloadFileReply>(() => new DownloadFileReply());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.MessageParser<DownloadFileReply> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // Looked up by position 56 in the same descriptor list, one after DownloadFileResult.
            get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[56]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileReply()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileReply(DownloadFileReply other) : this()
        {
            // The active sub-message is cloned, so the copy shares no mutable instance with the
            // source. With case None, nothing but unknown fields is copied.
            switch (other.ResponseTypeCase)
            {
                case ResponseTypeOneofCase.Header:
                    Header = other.Header.Clone();
                    break;
                case ResponseTypeOneofCase.Progress:
                    Progress = other.Progress.Clone();
                    break;
                case ResponseTypeOneofCase.Result:
                    Result = other.Result.Clone();
                    break;
            }

            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileReply Clone()
        {
            return new DownloadFileReply(this);
        }

        /// <summary>Field number for the "header" field.</summary>
        public const int HeaderFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileHeader Header
        {
            // Returns null while another case is active, so a wrong cast is never attempted.
            get { return responseTypeCase_ == ResponseTypeOneofCase.Header ? (DownloadFileHeader)responseType_ : null; }
            set
            {
                responseType_ = value;
                // Assigning writes the shared slot and switches the case, which discards whichever
                // other case was set. Assigning null clears the whole oneof, even if a different
                // case was active. For example, with Progress set, Header = null leaves the case
                // as None and Progress gone.
                responseTypeCase_ = value == null ? ResponseTypeOneofCase.None : ResponseTypeOneofCase.Header;
            }
        }

        /// <summary>Field number for the "progress" field.</summary>
        public const int ProgressFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileProgress Progress
        {
            get { return responseTypeCase_ == ResponseTypeOneofCase.Progress ? (DownloadFileProgress)responseType_ : null; }
            set
            {
                responseType_ = value;
                responseTypeCase_ = value == null ? ResponseTypeOneofCase.None : ResponseTypeOneofCase.Progress;
            }
        }

        /// <summary>Field number for the "result" field.</summary>
        public const int ResultFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public DownloadFileResult Result
        {
            get { return responseTypeCase_ == ResponseTypeOneofCase.Result ? (DownloadFileResult)responseType_ : null; }
            set
            {
                responseType_ = value;
                responseTypeCase_ = value == null ? ResponseTypeOneofCase.None : ResponseTypeOneofCase.Result;
            }
        }

        /// <summary>
        /// One slot serves all three cases. Its runtime type matches responseTypeCase_ only because
        /// every setter updates both together.
        /// </summary>
        private object responseType_;

        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public enum ResponseTypeOneofCase
        {
            /// <summary>
            /// Each enum value equals the field number of its case, with 0 meaning no case is set.
            /// The raw value is also mixed into GetHashCode.
            /// </summary>
            None = 0,
            Header = 1,
            Progress = 2,
            Result = 3,
        }
        private ResponseTypeOneofCase responseTypeCase_ = ResponseTypeOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ResponseTypeOneofCase ResponseTypeCase
        {
            get { return responseTypeCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearResponseType()
        {
            // Resets both the case and the slot, so no getter returns the old sub-message
            // afterwards.
            responseTypeCase_ = ResponseTypeOneofCase.None;
            responseType_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as DownloadFileReply);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(DownloadFileReply other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Inactive getters return null, and object.Equals(null, null) is true, so only the
            // active sub-message is actually compared by value.
            if (!object.Equals(Header, other.Header)) return false;
            if (!object.Equals(Progress, other.Progress)) return false;
            if (!object.Equals(Result, other.Result)) return false;
            if (ResponseTypeCase != other.ResponseTypeCase) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // Only the active sub-message contributes to the hash. Its getter is non-null here
            // because the case check comes first.
            if (responseTypeCase_ == ResponseTypeOneofCase.Header) hash ^= Header.GetHashCode();
            if (responseTypeCase_ == ResponseTypeOneofCase.Progress) hash ^= Progress.GetHashCode();
            if (responseTypeCase_ == ResponseTypeOneofCase.Result) hash ^= Result.GetHashCode();
            // The case number is mixed in as well, so replies in different cases tend to hash
            // differently.
            hash ^= (int)responseTypeCase_;
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            // Tags 10, 18 and 26 are fields 1, 2 and 3 with wire type 2. Since the case holds a
            // single value, at most one branch runs. An active sub-message is written even when it
            // is itself empty (tag plus a zero length), so which case was set survives a round
            // trip.
            if (responseTypeCase_ == ResponseTypeOneofCase.Header)
            {
                output.WriteRawTag(10);
                output.WriteMessage(Header);
            }
            if (responseTypeCase_ == ResponseTypeOneofCase.Progress)
            {
                output.WriteRawTag(18);
                output.WriteMessage(Progress);
            }
            if (responseTypeCase_ == ResponseTypeOneofCase.Result)
            {
                output.WriteRawTag(26);
                output.WriteMessage(Result);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (responseTypeCase_ == ResponseTypeOneofCase.Header)
            {
                // ComputeMessageSize includes the sub-message's length prefix. An empty active
                // sub-message therefore costs 1 + 1 = 2 bytes.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Header);
            }
            if (responseTypeCase_ == ResponseTypeOneofCase.Progress)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Progress);
            }
            if (responseTypeCase_ == ResponseTypeOneofCase.Result)
            {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Result);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(DownloadFileReply other)
        {
            if (other == null)
            {
                return;
            }
            // If this reply already holds the same case, other's sub-message is merged into the
            // existing instance in place. If a different case is active, the getter returns null,
            // a new instance is created, and the setter replaces the old case. If other is None,
            // this reply's oneof is left unchanged.
            switch (other.ResponseTypeCase)
            {
                case ResponseTypeOneofCase.Header:
                    // Creating the instance through the setter is what switches responseTypeCase_
                    // before the merge runs.
                    if (Header == null)
                    {
                        Header = new DownloadFileHeader();
                    }
                    Header.MergeFrom(other.Header);
                    break;
                case ResponseTypeOneofCase.Progress:
                    if (Progress == null)
                    {
                        Progress = new DownloadFileProgress();
                    }
                    Progress.MergeFrom(other.Progress);
                    break;
                case ResponseTypeOneofCase.Result:
                    if (Result == null)
                    {
                        Result = new DownloadFileResult();
                    }
                    Result.MergeFrom(other.Result);
                    break;
            }
            // Unknown fields are combined rather than replaced, so neither side's unrecognised
            // data is lost.
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
        switch(tag) {
            case 10: {
          // A new sub-message is built each time tag 10 is met. If Header is already the active
          // case, its current content is merged in first, so repeated occurrences of the field
          // combine instead of replacing each other.
          DownloadFileHeader subBuilder = new DownloadFileHeader();
          if (responseTypeCase_ == ResponseTypeOneofCase.Header) {
            subBuilder.MergeFrom(Header);
          }
          // ReadMessage reads the length prefix, limits parsing to that many bytes, and fills
          // subBuilder from them.
          input.ReadMessage(subBuilder);
          // Assigning only after a successful read means a parse that throws leaves the previous
          // case in place. Assigning also drops any other case that was active.
          Header = subBuilder;
          continue;
        }
            case 18: {
          // Same pattern for tag 18: merge existing Progress content if that case is active, read,
          // then switch the case.
          DownloadFileProgress subBuilder = new DownloadFileProgress();
          if (responseTypeCase_ == ResponseTypeOneofCase.Progress) {
            subBuilder.MergeFrom(Progress);
          }
          input.ReadMessage(subBuilder);
          Progress = subBuilder;
          continue;
        }
            case 26: {
          // Same pattern for tag 26. DownloadFileResult's own InternalMergeFrom reads the bytes
          // inside the length-limited region.
          DownloadFileResult subBuilder = new DownloadFileResult();
          if (responseTypeCase_ == ResponseTypeOneofCase.Result) {
            subBuilder.MergeFrom(Result);
          }
          input.ReadMessage(subBuilder);
          Result = subBuilder;
          continue;
        }
        }
        // Reached only for tags not matched above, because every case ends with continue.
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
        }
    }

    /// <summary>
    /// A message with a 64-bit length and a path string. Zero and "" are the defaults and are
    /// treated as "not set" on write, hash and merge.
    /// </summary>
    public sealed class UploadFileHeader : Google.Protobuf.IMessage<UploadFileHeader>,
        Google.Protobuf.IMessage, System.IEquatable<UploadFileHeader>,
        Google.Protobuf.IDeepCloneable<UploadFileHeader>, Google.Protobuf.IBufferMessage
    {
        private static readonly Google.Protobuf.MessageParser<UploadFileHeader> _parser = new Google.Protobuf.MessageParser<UploadFileHeader>(() => new UploadFileHeader());

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.MessageParser<UploadFileHeader> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // Looked up by position 57 in the ConnectedstorageReflection descriptor list.
            get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[57]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public UploadFileHeader()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public UploadFileHeader(UploadFileHeader other) : this()
        {
            // Both fields are copied directly, because long is a value type and string is
            // immutable. Only the unknown-field set needs cloning.
            streamLength_ = other.streamLength_;
            uploadFilePath_ = other.uploadFilePath_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public UploadFileHeader Clone()
        {
            return new UploadFileHeader(this);
        }

        /// <summary>Field number for the "streamLength" field.</summary>
        public const int StreamLengthFieldNumber = 1;
        /// <summary>
        /// Defaults to 0, which is never written. After a round trip, an explicit 0 and an unset
        /// length cannot be told apart.
        /// </summary>
        private long streamLength_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long StreamLength
        {
            get { return streamLength_; }
            set
            {
                streamLength_ = value;
            }
        }

        /// <summary>Field number for the "uploadFilePath" field.</summary>
        public const int UploadFilePathFieldNumber = 2;
        /// <summary>
        /// Defaults to "" rather than null, so the Length checks need no guard.
        /// </summary>
        private string uploadFilePath_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string UploadFilePath
        {
            get { return uploadFilePath_; }
            set
            {
                // Null is rejected. Assign "" to clear the path.
                uploadFilePath_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as UploadFileHeader);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(UploadFileHeader other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (StreamLength != other.StreamLength) return false;
            // String != compares the characters ordinally, so paths differing only in letter case
            // are unequal.
            if (UploadFilePath != other.UploadFilePath) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            // Fields at their default are skipped, so a default header hashes the same as any
            // other equal default header.
            if (StreamLength != 0L) hash ^= StreamLength.GetHashCode();
            if (UploadFilePath.Length != 0) hash ^= UploadFilePath.GetHashCode();
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            if (StreamLength != 0L)
            {
                // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0. WriteInt64 writes the
                // value as a varint, so a negative length always takes 10 bytes.
                output.WriteRawTag(8);
                output.WriteInt64(StreamLength);
            }
            if (UploadFilePath.Length != 0)
            {
                // Tag 18 is field 2 with wire type 2. The string goes out as UTF-8 bytes after a
                // length varint.
                output.WriteRawTag(18);
                output.WriteString(UploadFilePath);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (StreamLength != 0L)
            {
                // For example, StreamLength 1000 needs 2 varint bytes, giving 1 + 2 = 3. A value
                // of -1 gives 1 + 10 = 11.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(StreamLength);
            }
            if (UploadFilePath.Length != 0)
            {
                // Counts UTF-8 bytes, not characters. For example, "a/b.txt" costs 1 tag byte, 1
                // length byte and 7 data bytes, for 9 in total. A non-ASCII character adds more
                // than one byte.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(UploadFilePath);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(UploadFileHeader other)
        {
            if (other == null)
            {
                return;
            }
            // Zero and empty values in other do not overwrite this header, so a merge can set but
            // never clear either field.
            if (other.StreamLength != 0L)
            {
                StreamLength = other.StreamLength;
            }
            if (other.UploadFilePath.Length != 0)
            {
                UploadFilePath = other.UploadFilePath;
            }
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
        uint tag;
        while ((tag = input.ReadTag()) != 0)
        {
        switch(tag) {
            case 8: {
          // Tag 8 reads a varint as a signed 64-bit value. A repeated occurrence overwrites the
          // earlier one.
          StreamLength = input.ReadInt64();
          continue;
        }
            case 18: {
          // ReadString decodes the length-delimited bytes as UTF-8. The last occurrence of field 2
          // wins.
          UploadFilePath = input.ReadString();
          continue;
        }
        }
        // Tags other than 8 and 18, including either field number sent with an unexpected wire
        // type, are kept as unknown fields and written back on output.
        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        }
        }
    }
}
