/*
 * Holds a reply carrying a list of GrpcLicenseData entries and moves it to and from the protobuf
 * wire format. Writing goes through WriteTo, which hands the buffer to InternalWriteTo. Parsing
 * goes through MergeFrom(CodedInputStream) or the static Parser, which feed InternalMergeFrom one
 * tag at a time. The list and the set of unrecognized fields are the only state, and Equals,
 * GetHashCode, CalculateSize and the write path all read both, so any new field has to be added to
 * each of them together.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GalriVo.Network {
#region Messages
public sealed partial class GetLicensesReply : pb::IMessage<GetLicensesReply>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser is shared by all callers; its factory builds an empty reply, and parsing then fills
  /// it.
  /// </summary>
  private static readonly pb::MessageParser<GetLicensesReply> _parser = new pb::MessageParser<GetLicensesReply>(() => new GetLicensesReply());
  /// <summary>
  /// Stays null until parsing meets a tag this class does not know; the null checks below skip it,
  /// and keeping it lets such fields survive a parse and rewrite.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pb::MessageParser<GetLicensesReply> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Finds this message's descriptor by its position in the reflection class's message list, so
    // the index is tied to where this message sits in that list.
    get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[69]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public GetLicensesReply() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public GetLicensesReply(GetLicensesReply other) : this() {
    // Clone gives the copy its own list, so adding to or removing from the copy's Licences leaves
    // this reply's list untouched.
    licences_ = other.licences_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public GetLicensesReply Clone() {
    return new GetLicensesReply(this);
  }

  /// <summary>Field number for the "licences" field.</summary>
  public const int LicencesFieldNumber = 1;
  /// <summary>
  /// Codec for list elements: tag 10 is field 1 with the length-delimited wire type ((1 &lt;&lt; 3)
  /// | 2), so each licence is written as its own tagged, length-prefixed sub-message.
  /// </summary>
  private static readonly pb::FieldCodec<global::GalriVo.Network.GrpcLicenseData> _repeated_licences_codec
      = pb::FieldCodec.ForMessage(10, global::GalriVo.Network.GrpcLicenseData.Parser);
  /// <summary>
  /// Readonly and never null; callers change the contents through Licences but cannot replace the
  /// list itself.
  /// </summary>
  private readonly pbc::RepeatedField<global::GalriVo.Network.GrpcLicenseData> licences_ = new pbc::RepeatedField<global::GalriVo.Network.GrpcLicenseData>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public pbc::RepeatedField<global::GalriVo.Network.GrpcLicenseData> Licences {
    get { return licences_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as GetLicensesReply);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public bool Equals(GetLicensesReply other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // List equality compares element by element in order, so the same licences in a different
    // order make two replies unequal.
    if(!licences_.Equals(other.licences_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    hash ^= licences_.GetHashCode();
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
    // The known field is written first, then any unknown fields; an empty list writes no bytes for
    // field 1.
    licences_.WriteTo(ref output, _repeated_licences_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    // Must count exactly the bytes InternalWriteTo writes, because an enclosing message uses this
    // size as the length prefix of this reply.
    size += licences_.CalculateSize(_repeated_licences_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public void MergeFrom(GetLicensesReply other) {
    if (other == null) {
      return;
    }
    // Appends the other reply's licences after this one's instead of replacing them, so merging a
    // reply with 2 licences into one with 3 leaves 5.
    licences_.Add(other.licences_);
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
    // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
    // loop.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any tag other than 10 is kept raw in the unknown-field set instead of being dropped;
          // this includes another field number, or field 1 sent with a different wire type.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Each occurrence of tag 10 adds one parsed element, so entries accumulate in wire
          // order.
          licences_.AddEntriesFrom(ref input, _repeated_licences_codec);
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
