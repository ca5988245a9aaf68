/*
 * Holds a reply with one 32-bit integer, ImportReturn, and converts it to and from the protobuf
 * wire format. Zero is the default, and the write path, CalculateSize, GetHashCode and MergeFrom
 * all treat it as unset. A reply holding 0 therefore writes no bytes for the field, and parsing
 * input without field 1 leaves it 0. Parsing runs through MergeFrom(CodedInputStream) or the
 * static Parser into InternalMergeFrom, and any new field must be added to equality, hashing,
 * sizing and both directions of the wire path together.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GalriVo.Network {
#region Messages
public sealed partial class ImportLicenseReply : pb::IMessage<ImportLicenseReply>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<ImportLicenseReply> _parser = new pb::MessageParser<ImportLicenseReply>(() => new ImportLicenseReply());
  /// <summary>
  /// Null until an unrecognized tag is parsed; it keeps such fields through a parse and rewrite.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<ImportLicenseReply> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[67]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public ImportLicenseReply() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public ImportLicenseReply(ImportLicenseReply other) : this() {
    // int is a value type, so the copy holds its own value.
    importReturn_ = other.importReturn_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public ImportLicenseReply Clone() {
    return new ImportLicenseReply(this);
  }

  /// <summary>Field number for the "importReturn" field.</summary>
  public const int ImportReturnFieldNumber = 1;
  /// <summary>
  /// Any int is accepted, negatives included, because the setter does no range check.
  /// </summary>
  private int importReturn_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int ImportReturn {
    get { return importReturn_; }
    set {
      importReturn_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as ImportLicenseReply);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(ImportLicenseReply other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (ImportReturn != other.ImportReturn) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // A zero value is left out, so a default reply hashes to 1 when there are no unknown fields.
    if (ImportReturn != 0) hash ^= ImportReturn.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (ImportReturn != 0) {
      // Tag 8 is field 1 with the varint wire type ((1 << 3) | 0).
      output.WriteRawTag(8);
      // The value is written as a varint, and a negative value is sign-extended to 64 bits, so it
      // takes 10 bytes.
      output.WriteInt32(ImportReturn);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (ImportReturn != 0) {
      // One tag byte plus the varint length: 5 takes 1 + 1 = 2 bytes, 300 takes 1 + 2 = 3, and -1
      // takes 1 + 10 = 11.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ImportReturn);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(ImportLicenseReply other) {
    if (other == null) {
      return;
    }
    // A zero in other counts as unset and does not overwrite a non-zero value here.
    if (other.ImportReturn != 0) {
      ImportReturn = other.ImportReturn;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input or of the current length limit, which stops the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unrecognized tags, including field 1 sent with a non-varint wire type, are kept raw
          // rather than dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          // If field 1 appears again later in the same input, it overwrites the earlier value, so
          // the last one wins.
          ImportReturn = input.ReadInt32();
          break;
        }
      }
    }
  }
}
#endregion
}
#endregion
#pragma warning restore 1591, 0612, 3021
