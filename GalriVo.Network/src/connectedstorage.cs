/*
 * Defines four protobuf message types for writing a file in pieces: WriteFileHeader carries a
 * GrpcStorageFile, WriteFileData carries one chunk of bytes, and WriteFileEnd carries a 64-bit
 * byte count. WriteFileRequest wraps them in a oneof that holds at most one of the three at a
 * time, so a stream of requests can interleave them. Each type serializes through WriteTo into
 * InternalWriteTo, predicts its encoded length with CalculateSize, and parses through MergeFrom
 * into InternalMergeFrom, all following proto3 wire rules. Fields whose tags a type does not
 * recognize are kept in _unknownFields and written back out, so they survive a parse and
 * re-serialize round trip. These classes encode one message at a time; the header, data, end order
 * described in the type comments is left to the caller.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GalriVo.Network {

  #region Messages

  /// <summary>
  /// Header packet for the store file request
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class WriteFileHeader : pb::IMessage<WriteFileHeader>, pb::IBufferMessage {
    /// <summary>
    /// One parser is shared by every caller; its factory builds a fresh WriteFileHeader for each
    /// parse, so parsed messages never share state with each other.
    /// </summary>
    private static readonly pb::MessageParser<WriteFileHeader> _parser = new pb::MessageParser<WriteFileHeader>(() => new WriteFileHeader());
    /// <summary>
    /// Collects any field read from the wire whose tag has no case in InternalMergeFrom, so it can
    /// be re-emitted on write; it stays null until such a field appears, and every method checks
    /// for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<WriteFileHeader> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor in the shared file-level reflection descriptor by its
      // position in that file's message list; the four types here use consecutive positions 43 to
      // 46, so reordering messages in the schema changes these indices.
      get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[43]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileHeader() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileHeader(WriteFileHeader other) : this() {
      // Deep-copies the nested file so later edits to the copy's File do not reach the original;
      // an absent file stays null.
      file_ = other.file_ != null ? other.file_.Clone() : null;
      // Unknown fields are cloned as well, so a copy re-serializes to the same bytes as its
      // source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileHeader Clone() {
      return new WriteFileHeader(this);
    }

    /// <summary>Field number for the "file" field.</summary>
    public const int FileFieldNumber = 1;
    private global::GalriVo.Network.GrpcStorageFile file_;
    /// <summary>
    /// FileInfo with the new file info
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::GalriVo.Network.GrpcStorageFile File {
      get { return file_; }
      set {
        file_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // The `as` cast yields null for any object that is not a WriteFileHeader, and the typed
      // overload returns false for null.
      return Equals(other as WriteFileHeader);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(WriteFileHeader other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two null files as equal and one null as unequal, otherwise it defers
      // to GrpcStorageFile's own field-by-field Equals.
      if (!object.Equals(File, other.File)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only the parts that are present, mirroring the fields
      // Equals compares, so equal messages always hash equally.
      int hash = 1;
      if (file_ != null) hash ^= File.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering meant for logs and debugging, not for a stable wire or storage
      // format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the message to the output stream, which calls back into InternalWriteTo below;
      // CalculateSize must agree with what that method writes.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (file_ != null) {
        // Tag 10 is field number 1 shifted left by three bits, ORed with wire type 2
        // (length-delimited): (1 << 3) | 2 = 10. WriteMessage then writes the nested message's
        // length followed by its bytes.
        output.WriteRawTag(10);
        output.WriteMessage(File);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (file_ != null) {
        // One byte for the tag plus ComputeMessageSize, which counts the length prefix and the
        // body; for a file that encodes to 5 bytes this is 1 + (1 + 5) = 7.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(File);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(WriteFileHeader other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // A present file is merged field by field into the existing one instead of replacing it, so
      // fields set only on this side survive; a file is created first if none exists yet.
      if (other.file_ != null) {
        if (file_ == null) {
          File = new global::GalriVo.Network.GrpcStorageFile();
        }
        File.MergeFrom(other.File);
      }
      // Unknown fields from both messages are combined, so neither side's unrecognized data is
      // lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 once the input or the current nested-message limit is exhausted, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag other than 10, including a field from a newer schema, is read into the
            // unknown field set instead of being dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once in the input, later occurrences are merged into
            // the file already read rather than replacing it, which is the proto3 rule for
            // singular message fields.
            if (file_ == null) {
              File = new global::GalriVo.Network.GrpcStorageFile();
            }
            input.ReadMessage(File);
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Part of the file
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class WriteFileData : pb::IMessage<WriteFileData>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser for WriteFileData; each parse starts from a new, empty instance.
    /// </summary>
    private static readonly pb::MessageParser<WriteFileData> _parser = new pb::MessageParser<WriteFileData>(() => new WriteFileData());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<WriteFileData> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[44]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileData() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileData(WriteFileData other) : this() {
      // ByteString is immutable, so copying the reference is a complete copy of the chunk.
      buffer_ = other.buffer_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileData Clone() {
      return new WriteFileData(this);
    }

    /// <summary>Field number for the "buffer" field.</summary>
    public const int BufferFieldNumber = 1;
    /// <summary>
    /// Starts as the empty ByteString and can never become null, because the setter rejects null;
    /// code reading Buffer needs no null check.
    /// </summary>
    private pb::ByteString buffer_ = pb::ByteString.Empty;
    /// <summary>
    /// Buffer with the data
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pb::ByteString Buffer {
      get { return buffer_; }
      set {
        // Throws ArgumentNullException for null, so callers must pass ByteString.Empty to clear
        // the chunk.
        buffer_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as WriteFileData);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(WriteFileData other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // ByteString's != operator compares content, not references, so two chunks with the same
      // bytes are equal.
      if (Buffer != other.Buffer) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // An empty buffer adds nothing to the hash, matching the write path where an empty buffer is
      // not serialized at all.
      if (Buffer.Length != 0) hash ^= Buffer.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // proto3 omits a bytes field that holds its default, so a zero-length chunk encodes only its
      // unknown fields, and a reader sees Buffer as empty.
      if (Buffer.Length != 0) {
        output.WriteRawTag(10);
        output.WriteBytes(Buffer);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (Buffer.Length != 0) {
        // Tag byte plus ComputeBytesSize, which counts the varint length prefix and the bytes: a
        // 100-byte chunk gives 1 + (1 + 100) = 102, while a 200-byte chunk needs a 2-byte prefix
        // and gives 1 + (2 + 200) = 203.
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(Buffer);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(WriteFileData other) {
      if (other == null) {
        return;
      }
      // A non-empty buffer replaces this chunk's bytes wholesale rather than appending; an empty
      // one leaves the current bytes alone.
      if (other.Buffer.Length != 0) {
        Buffer = other.Buffer;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Tag 10 is field 1, length-delimited; if it appears more than once, the last buffer
            // read wins, since bytes fields are replaced, not merged.
            Buffer = input.ReadBytes();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// End request of a store file
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class WriteFileEnd : pb::IMessage<WriteFileEnd>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser for WriteFileEnd; each parse yields a new instance.
    /// </summary>
    private static readonly pb::MessageParser<WriteFileEnd> _parser = new pb::MessageParser<WriteFileEnd>(() => new WriteFileEnd());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<WriteFileEnd> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[45]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileEnd() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileEnd(WriteFileEnd other) : this() {
      // The count is a value type, so assignment is a full copy.
      bytesSended_ = other.bytesSended_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileEnd Clone() {
      return new WriteFileEnd(this);
    }

    /// <summary>Field number for the "bytesSended" field.</summary>
    public const int BytesSendedFieldNumber = 1;
    /// <summary>
    /// Holds the sender's total byte count; 0 is both the default and the value used when the field
    /// is absent on the wire.
    /// </summary>
    private long bytesSended_;
    /// <summary>
    /// Total number of "n" bytes sended
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public long BytesSended {
      get { return bytesSended_; }
      set {
        bytesSended_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as WriteFileEnd);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(WriteFileEnd other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (BytesSended != other.BytesSended) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // A zero count contributes nothing to the hash, matching the write path, where zero is not
      // written.
      if (BytesSended != 0L) hash ^= BytesSended.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8. A count of 0 is skipped
      // entirely, so a reader cannot tell an explicit 0 from a missing field.
      if (BytesSended != 0L) {
        output.WriteRawTag(8);
        output.WriteInt64(BytesSended);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (BytesSended != 0L) {
        // The varint length depends on magnitude: 1000 takes 2 bytes, giving 1 + 2 = 3 in total,
        // and any negative value takes the full 10 bytes because int64 is not zigzag-encoded.
        size += 1 + pb::CodedOutputStream.ComputeInt64Size(BytesSended);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(WriteFileEnd other) {
      if (other == null) {
        return;
      }
      // Only a non-zero count overwrites this one, so merging an end message that carries 0 keeps
      // the existing value.
      if (other.BytesSended != 0L) {
        BytesSended = other.BytesSended;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // If tag 8 repeats in the input, the last value read replaces earlier ones.
            BytesSended = input.ReadInt64();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Write file request, send a header first, the a stream of file data,
  /// finally a last message with the end of the file
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class WriteFileRequest : pb::IMessage<WriteFileRequest>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser for WriteFileRequest; each parse starts with no oneof case set.
    /// </summary>
    private static readonly pb::MessageParser<WriteFileRequest> _parser = new pb::MessageParser<WriteFileRequest>(() => new WriteFileRequest());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<WriteFileRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[46]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileRequest(WriteFileRequest other) : this() {
      // Only the active oneof member is cloned, and assigning it through its property also sets
      // the matching case; with case None the copy stays empty.
      switch (other.RequestTypeCase) {
        case RequestTypeOneofCase.Header:
          Header = other.Header.Clone();
          break;
        case RequestTypeOneofCase.Data:
          Data = other.Data.Clone();
          break;
        case RequestTypeOneofCase.End:
          End = other.End.Clone();
          break;
      }

      // Unknown fields are copied after the oneof so the copy re-serializes byte for byte like its
      // source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public WriteFileRequest Clone() {
      return new WriteFileRequest(this);
    }

    /// <summary>Field number for the "header" field.</summary>
    public const int HeaderFieldNumber = 1;
    /// <summary>
    /// Header Msg
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::GalriVo.Network.WriteFileHeader Header {
      // Returns null whenever another member, or none, is active; the cast is sound because
      // requestType_ and requestTypeCase_ are always assigned together by the setters.
      get { return requestTypeCase_ == RequestTypeOneofCase.Header ? (global::GalriVo.Network.WriteFileHeader) requestType_ : null; }
      set {
        // Setting any one member replaces whatever the oneof held: after Data = d then Header = h,
        // Data returns null. Assigning null clears the oneof to None.
        requestType_ = value;
        requestTypeCase_ = value == null ? RequestTypeOneofCase.None : RequestTypeOneofCase.Header;
      }
    }

    /// <summary>Field number for the "data" field.</summary>
    public const int DataFieldNumber = 2;
    /// <summary>
    /// Data Msg
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::GalriVo.Network.WriteFileData Data {
      get { return requestTypeCase_ == RequestTypeOneofCase.Data ? (global::GalriVo.Network.WriteFileData) requestType_ : null; }
      set {
        requestType_ = value;
        requestTypeCase_ = value == null ? RequestTypeOneofCase.None : RequestTypeOneofCase.Data;
      }
    }

    /// <summary>Field number for the "end" field.</summary>
    public const int EndFieldNumber = 3;
    /// <summary>
    /// End Msg
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::GalriVo.Network.WriteFileEnd End {
      get { return requestTypeCase_ == RequestTypeOneofCase.End ? (global::GalriVo.Network.WriteFileEnd) requestType_ : null; }
      set {
        requestType_ = value;
        requestTypeCase_ = value == null ? RequestTypeOneofCase.None : RequestTypeOneofCase.End;
      }
    }

    /// <summary>
    /// One slot shared by all three members; the object's real type is fixed by requestTypeCase_,
    /// never inspected directly.
    /// </summary>
    private object requestType_;
    /// <summary>Enum of possible cases for the "requestType" oneof.</summary>
    public enum RequestTypeOneofCase {
      None = 0,
      Header = 1,
      Data = 2,
      End = 3,
    }
    /// <summary>
    /// Tracks which member requestType_ holds; None means the request carries no header, data or
    /// end.
    /// </summary>
    private RequestTypeOneofCase requestTypeCase_ = RequestTypeOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public RequestTypeOneofCase RequestTypeCase {
      get { return requestTypeCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearRequestType() {
      // Resets both the case and the stored object, leaving the request as if newly constructed
      // apart from unknown fields.
      requestTypeCase_ = RequestTypeOneofCase.None;
      requestType_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as WriteFileRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(WriteFileRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inactive members read as null on both sides and compare equal, so these three checks
      // differ only on the active member.
      if (!object.Equals(Header, other.Header)) return false;
      if (!object.Equals(Data, other.Data)) return false;
      if (!object.Equals(End, other.End)) return false;
      // The case check separates a request with an empty header from one with an empty end, whose
      // nested objects may compare differently only by type.
      if (RequestTypeCase != other.RequestTypeCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // At most one of these three lines adds a hash, since only one case can be active.
      if (requestTypeCase_ == RequestTypeOneofCase.Header) hash ^= Header.GetHashCode();
      if (requestTypeCase_ == RequestTypeOneofCase.Data) hash ^= Data.GetHashCode();
      if (requestTypeCase_ == RequestTypeOneofCase.End) hash ^= End.GetHashCode();
      // XORing in the case number keeps empty members apart: an empty WriteFileHeader and an empty
      // WriteFileData both hash to 1, but with case 1 versus 2 the results become 0 and 3.
      hash ^= (int) requestTypeCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Only the active member is written, under tags 10, 18 and 26 (fields 1, 2 and 3, each
      // length-delimited). Unlike proto3 scalars, an active member is written even when empty, as
      // its tag plus a zero length, so the reader still learns which case was chosen.
      if (requestTypeCase_ == RequestTypeOneofCase.Header) {
        output.WriteRawTag(10);
        output.WriteMessage(Header);
      }
      if (requestTypeCase_ == RequestTypeOneofCase.Data) {
        output.WriteRawTag(18);
        output.WriteMessage(Data);
      }
      if (requestTypeCase_ == RequestTypeOneofCase.End) {
        output.WriteRawTag(26);
        output.WriteMessage(End);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Each branch mirrors the matching write: an active member that is empty costs 1 tag byte
      // plus a 1-byte zero length, so 2 bytes.
      if (requestTypeCase_ == RequestTypeOneofCase.Header) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Header);
      }
      if (requestTypeCase_ == RequestTypeOneofCase.Data) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Data);
      }
      if (requestTypeCase_ == RequestTypeOneofCase.End) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(End);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(WriteFileRequest other) {
      if (other == null) {
        return;
      }
      // If the same case is active on both sides, the other member is merged into this one; if the
      // cases differ, the getter returns null, a fresh member is created, and the setter switches
      // the case, so the previously active member is discarded.
      switch (other.RequestTypeCase) {
        case RequestTypeOneofCase.Header:
          // Header reads null when a different case is active, so this check also handles
          // switching the oneof to Header.
          if (Header == null) {
            Header = new global::GalriVo.Network.WriteFileHeader();
          }
          Header.MergeFrom(other.Header);
          break;
        case RequestTypeOneofCase.Data:
          if (Data == null) {
            Data = new global::GalriVo.Network.WriteFileData();
          }
          Data.MergeFrom(other.Data);
          break;
        case RequestTypeOneofCase.End:
          if (End == null) {
            End = new global::GalriVo.Network.WriteFileEnd();
          }
          End.MergeFrom(other.End);
          break;
      }

      // Unknown fields are merged no matter which case, if any, is active.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A fresh member is built each time field 1 is read, and the existing header is merged
            // into it first only when Header is already the active case.
            global::GalriVo.Network.WriteFileHeader subBuilder = new global::GalriVo.Network.WriteFileHeader();
            // When the same field repeats in one input, this merge gives proto3 merge semantics;
            // when a different case was active, that member is dropped.
            if (requestTypeCase_ == RequestTypeOneofCase.Header) {
              subBuilder.MergeFrom(Header);
            }
            input.ReadMessage(subBuilder);
            // Assigning through the setter makes Header the active case, so if the input holds a
            // header followed by a data field, the data field read last is what remains.
            Header = subBuilder;
            break;
          }
          case 18: {
            global::GalriVo.Network.WriteFileData subBuilder = new global::GalriVo.Network.WriteFileData();
            if (requestTypeCase_ == RequestTypeOneofCase.Data) {
              subBuilder.MergeFrom(Data);
            }
            input.ReadMessage(subBuilder);
            Data = subBuilder;
            break;
          }
          case 26: {
            // Same pattern for field 3: an earlier end message in the same input is merged into,
            // and any header or data read before it is replaced.
            global::GalriVo.Network.WriteFileEnd subBuilder = new global::GalriVo.Network.WriteFileEnd();
            if (requestTypeCase_ == RequestTypeOneofCase.End) {
              subBuilder.MergeFrom(End);
            }
            input.ReadMessage(subBuilder);
            End = subBuilder;
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
