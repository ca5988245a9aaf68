/*
 * Holds a storage connector's settings as a protocol-buffer message: an identifier string, a list
 * of GrpcStorageConfiguration entries, and an optional nested message that carries at most one of
 * a local-disk, network or FTP settings message. Both message classes follow the same cycle.
 * InternalMergeFrom reads tags from a parse context and fills fields, while CalculateSize and
 * InternalWriteTo emit only fields that differ from their defaults. Tags a class does not
 * recognise are kept in _unknownFields, so they survive a read-then-write round trip. Clone,
 * Equals, GetHashCode, MergeFrom and the write path all walk the same fields, so a field added to
 * one of them must be added to all. The nested message keeps its single choice in one object field
 * plus a case enum that every accessor checks.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GalriVo.Network {

  /// <summary>
  /// Describes the configuration of a storage connector
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed class GrpcStorageConnectorConfiguration : pb::IMessage<GrpcStorageConnectorConfiguration>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory creates an empty instance for each parse, which
    /// InternalMergeFrom then fills; Parser exposes it for reading messages from bytes or streams.
    /// </summary>
    private static readonly pb::MessageParser<GrpcStorageConnectorConfiguration> _parser = new pb::MessageParser<GrpcStorageConnectorConfiguration>(() => new GrpcStorageConnectorConfiguration());
    /// <summary>
    /// Holds fields read from input whose tags this class does not recognise. It stays null until
    /// such a field is seen, and is then written back after the known fields and counted in the
    /// size, the equality check and the hash.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GrpcStorageConnectorConfiguration> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position, index 7 in the message types of the
      // ConnectedstorageReflection descriptor, so the result depends on the order of messages in
      // that descriptor.
      get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface member that lets code holding only an IMessage reach the same static
      // descriptor.
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GrpcStorageConnectorConfiguration() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GrpcStorageConnectorConfiguration(GrpcStorageConnectorConfiguration other) : this() {
      // The identifier string is shared as is, since .NET strings are immutable; the list and the
      // nested message are cloned, so adding to or removing from the copy's list does not change
      // the original.
      connectorIdentifier_ = other.connectorIdentifier_;
      configurations_ = other.configurations_.Clone();
      // An unset nested message stays null in the copy, so null keeps meaning "not set" there too.
      derivedStorageConnectorConfiguration_ = other.derivedStorageConnectorConfiguration_ != null ? other.derivedStorageConnectorConfiguration_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GrpcStorageConnectorConfiguration Clone() {
      // Delegates to the copy constructor, which does all the field-by-field copying.
      return new GrpcStorageConnectorConfiguration(this);
    }

    /// <summary>Field number for the "connectorIdentifier" field.</summary>
    public const int ConnectorIdentifierFieldNumber = 1;
    /// <summary>
    /// Starts as an empty string rather than null, and the setter rejects null, so the Length
    /// checks in hashing, writing, sizing and merging never see a null identifier.
    /// </summary>
    private string connectorIdentifier_ = "";
    /// <summary>
    ///Identifier of the connector
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ConnectorIdentifier {
      get { return connectorIdentifier_; }
      set {
        // CheckNotNull throws on null, so an identifier can be emptied only by assigning "", never
        // null.
        connectorIdentifier_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "configurations" field.</summary>
    public const int ConfigurationsFieldNumber = 2;
    /// <summary>
    /// Codec for each list element: tag 18 is field number 2 shifted left by three bits, plus wire
    /// type 2 for length-delimited data, that is (2 &lt;&lt; 3) | 2 = 18. Elements are parsed
    /// through GrpcStorageConfiguration.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::GalriVo.Network.GrpcStorageConfiguration> _repeated_configurations_codec
        = pb::FieldCodec.ForMessage(18, global::GalriVo.Network.GrpcStorageConfiguration.Parser);
    /// <summary>
    /// The list is readonly and has no setter, so callers change it through Add, Remove or Clear on
    /// the returned instance; MergeFrom and parsing append to it rather than replace it.
    /// </summary>
    private readonly pbc::RepeatedField<global::GalriVo.Network.GrpcStorageConfiguration> configurations_ = new pbc::RepeatedField<global::GalriVo.Network.GrpcStorageConfiguration>();
    /// <summary>
    ///Configurations that will be used to connect
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::GalriVo.Network.GrpcStorageConfiguration> Configurations {
      get { return configurations_; }
    }

    /// <summary>Field number for the "derivedStorageConnectorConfiguration" field.</summary>
    public const int DerivedStorageConnectorConfigurationFieldNumber = 3;
    /// <summary>
    /// Null means the nested settings are not set; no default instance is created until parsing or
    /// merging needs one.
    /// </summary>
    private global::GalriVo.Network.GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration derivedStorageConnectorConfiguration_;
    /// <summary>
    ///Settings that are derived from one of the connectors
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::GalriVo.Network.GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration DerivedStorageConnectorConfiguration {
      get { return derivedStorageConnectorConfiguration_; }
      set {
        // Accepts null, which clears the field so that it is neither written nor counted in the
        // size.
        derivedStorageConnectorConfiguration_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast turns any object of another type into null, which the typed Equals then
      // reports as unequal.
      return Equals(other as GrpcStorageConnectorConfiguration);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GrpcStorageConnectorConfiguration other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != is an ordinal comparison, so identifiers that differ only in case are unequal.
      if (ConnectorIdentifier != other.ConnectorIdentifier) return false;
      // RepeatedField equality compares count and elements in order, so the same entries in a
      // different order make the messages unequal.
      if(!configurations_.Equals(other.configurations_)) return false;
      // object.Equals treats two nulls as equal and null versus non-null as unequal before calling
      // the nested Equals.
      if (!object.Equals(DerivedStorageConnectorConfiguration, other.DerivedStorageConnectorConfiguration)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in each set field; skipping an empty identifier keeps it
      // consistent with Equals, since "" is the default.
      int hash = 1;
      if (ConnectorIdentifier.Length != 0) hash ^= ConnectorIdentifier.GetHashCode();
      hash ^= configurations_.GetHashCode();
      if (derivedStorageConnectorConfiguration_ != null) hash ^= DerivedStorageConnectorConfiguration.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for logging and debugging.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes into InternalWriteTo below, which performs the field-by-field
      // encoding.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Follows the protocol-buffer rule that a default value is not written: an empty identifier
      // is omitted and reads back as "". Tag 10 is (1 << 3) | 2, field 1 as length-delimited.
      if (ConnectorIdentifier.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(ConnectorIdentifier);
      }
      // Writes each element as tag 18, then its length, then its bytes; an empty list writes
      // nothing.
      configurations_.WriteTo(ref output, _repeated_configurations_codec);
      if (derivedStorageConnectorConfiguration_ != null) {
        // Tag 26 is (3 << 3) | 2, field 3 as a length-delimited embedded message.
        output.WriteRawTag(26);
        output.WriteMessage(DerivedStorageConnectorConfiguration);
      }
      if (_unknownFields != null) {
        // Unknown fields go after the known ones, so their bytes are reproduced as they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Each known tag costs one byte because 10, 18 and 26 are all below 128 and fit in a single
      // varint byte. ComputeStringSize adds the length prefix, so "abc" gives 1 + 1 + 3 = 5 bytes.
      int size = 0;
      if (ConnectorIdentifier.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ConnectorIdentifier);
      }
      // The codec counts a tag byte and a length prefix for every element.
      size += configurations_.CalculateSize(_repeated_configurations_codec);
      if (derivedStorageConnectorConfiguration_ != null) {
        // ComputeMessageSize includes the nested message's length prefix; the nested message's own
        // CalculateSize supplies the body length.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DerivedStorageConnectorConfiguration);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GrpcStorageConnectorConfiguration other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      // A non-empty identifier overwrites, while an empty one leaves the current value. For
      // example, "a" merged with "" stays "a", and "a" merged with "b" becomes "b".
      if (other.ConnectorIdentifier.Length != 0) {
        ConnectorIdentifier = other.ConnectorIdentifier;
      }
      // Appends the other message's entries after this one's, so merging the same source twice
      // leaves its entries in the list twice.
      configurations_.Add(other.configurations_);
      if (other.derivedStorageConnectorConfiguration_ != null) {
        // Creates an empty nested message when none exists, so the other side's fields are merged
        // into it field by field instead of the object being replaced.
        if (derivedStorageConnectorConfiguration_ == null) {
          DerivedStorageConnectorConfiguration = new global::GalriVo.Network.GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration();
        }
        DerivedStorageConnectorConfiguration.MergeFrom(other.DerivedStorageConnectorConfiguration);
      }
      // Combines both unknown-field sets so that neither side's unrecognised data is lost.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage routes into InternalMergeFrom, so parsing into an already filled instance
      // merges rather than resets.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current message's length limit, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any other tag is kept, including a known field number that arrives with an
            // unexpected wire type. For example, field 1 as a varint has tag 8, which matches no
            // case.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When field 1 appears more than once, the last occurrence wins.
            ConnectorIdentifier = input.ReadString();
            break;
          }
          case 18: {
            // Each occurrence of tag 18 adds one element to the list.
            configurations_.AddEntriesFrom(ref input, _repeated_configurations_codec);
            break;
          }
          case 26: {
            // Repeated occurrences of field 3 merge into the same nested instance rather than
            // replacing it, which matches how MergeFrom treats embedded messages.
            if (derivedStorageConnectorConfiguration_ == null) {
              DerivedStorageConnectorConfiguration = new global::GalriVo.Network.GrpcStorageConnectorConfiguration.Types.GrpcDerivedStorageConnectorConfiguration();
            }
            input.ReadMessage(DerivedStorageConnectorConfiguration);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the GrpcStorageConnectorConfiguration message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static class Types {
      /// <summary>
      ///A template used to build more advanced settings, such as the file name of tthe file to be. Only one of the below needs to be set.
      /// </summary>
      public sealed class GrpcDerivedStorageConnectorConfiguration : pb::IMessage<GrpcDerivedStorageConnectorConfiguration>, pb::IBufferMessage {
        /// <summary>
        /// Parser for the nested message, used by the outer message's embedded-message read through
        /// ReadMessage.
        /// </summary>
        private static readonly pb::MessageParser<GrpcDerivedStorageConnectorConfiguration> _parser = new pb::MessageParser<GrpcDerivedStorageConnectorConfiguration>(() => new GrpcDerivedStorageConnectorConfiguration());
        private pb::UnknownFieldSet _unknownFields;
        /// <summary>
        /// Holds whichever of the three settings messages is active, typed as object; itemTypeCase_
        /// records which one, and each accessor casts only when that case matches.
        /// </summary>
        private object itemType_;
        /// <summary>Enum of possible cases for the "itemType" oneof.</summary>
        public enum ItemTypeOneofCase {
          /// <summary>
          /// The case values equal the field numbers 1, 2 and 3, and None (0) means no choice is
          /// set.
          /// </summary>
          None = 0,
          LocalDisk = 1,
          Network = 2,
          Ftp = 3,
        }
        private ItemTypeOneofCase itemTypeCase_;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<GrpcDerivedStorageConnectorConfiguration> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Resolves to the first nested type of the outer message's descriptor.
          get { return global::GalriVo.Network.GrpcStorageConnectorConfiguration.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public GrpcDerivedStorageConnectorConfiguration() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public GrpcDerivedStorageConnectorConfiguration(GrpcDerivedStorageConnectorConfiguration other) : this() {
          // Only the active choice is cloned; when the case is None, nothing is copied and the new
          // instance stays empty.
          switch (other.ItemTypeCase) {
            case ItemTypeOneofCase.LocalDisk:
              LocalDisk = other.LocalDisk.Clone();
              break;
            case ItemTypeOneofCase.Network:
              Network = other.Network.Clone();
              break;
            case ItemTypeOneofCase.Ftp:
              Ftp = other.Ftp.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public GrpcDerivedStorageConnectorConfiguration Clone() {
          return new GrpcDerivedStorageConnectorConfiguration(this);
        }

        /// <summary>Field number for the "localDisk" field.</summary>
        public const int LocalDiskFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::GalriVo.Network.GrpcLocalDiskStorageConnectorConfiguration LocalDisk {
          // Returns null unless LocalDisk is the active case, so reading LocalDisk while Network
          // is set gives null rather than a failed cast.
          get { return itemTypeCase_ == ItemTypeOneofCase.LocalDisk ? (global::GalriVo.Network.GrpcLocalDiskStorageConnectorConfiguration) itemType_ : null; }
          set {
            // Assigning replaces whatever choice was set. Assigning null clears the choice even if
            // another case was active: with Network set, LocalDisk = null leaves the case as None
            // and Network as null.
            itemType_ = value;
            itemTypeCase_ = value == null ? ItemTypeOneofCase.None : ItemTypeOneofCase.LocalDisk;
          }
        }

        /// <summary>Field number for the "network" field.</summary>
        public const int NetworkFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::GalriVo.Network.GrpcNetworkConnectorConfiguration Network {
          // Returns null unless Network is the active case.
          get { return itemTypeCase_ == ItemTypeOneofCase.Network ? (global::GalriVo.Network.GrpcNetworkConnectorConfiguration) itemType_ : null; }
          set {
            // Same replacement rule as LocalDisk: a non-null value makes Network active, and null
            // clears any active choice.
            itemType_ = value;
            itemTypeCase_ = value == null ? ItemTypeOneofCase.None : ItemTypeOneofCase.Network;
          }
        }

        /// <summary>Field number for the "ftp" field.</summary>
        public const int FtpFieldNumber = 3;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::GalriVo.Network.GrpcFtpStorageConnectorConfiguration Ftp {
          // Returns null unless Ftp is the active case.
          get { return itemTypeCase_ == ItemTypeOneofCase.Ftp ? (global::GalriVo.Network.GrpcFtpStorageConnectorConfiguration) itemType_ : null; }
          set {
            // Same replacement rule: a non-null value makes Ftp active, and null clears any active
            // choice.
            itemType_ = value;
            itemTypeCase_ = value == null ? ItemTypeOneofCase.None : ItemTypeOneofCase.Ftp;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ItemTypeOneofCase ItemTypeCase {
          // Read-only; the case changes only through the three setters, ClearItemType and parsing
          // or merging, which all go through those setters.
          get { return itemTypeCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void ClearItemType() {
          // Resets both fields together so that the case and the stored object always agree.
          itemTypeCase_ = ItemTypeOneofCase.None;
          itemType_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as GrpcDerivedStorageConnectorConfiguration);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(GrpcDerivedStorageConnectorConfiguration other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The inactive accessors return null on both sides, so only the active choice's contents
          // decide the result. With LocalDisk set here and Network set on the other side,
          // LocalDisk already differs (object versus null).
          if (!object.Equals(LocalDisk, other.LocalDisk)) return false;
          if (!object.Equals(Network, other.Network)) return false;
          if (!object.Equals(Ftp, other.Ftp)) return false;
          if (ItemTypeCase != other.ItemTypeCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          // Only the active choice contributes to the hash, and XORing in the case number makes
          // equal contents under different cases hash differently in most cases.
          if (itemTypeCase_ == ItemTypeOneofCase.LocalDisk) hash ^= LocalDisk.GetHashCode();
          if (itemTypeCase_ == ItemTypeOneofCase.Network) hash ^= Network.GetHashCode();
          if (itemTypeCase_ == ItemTypeOneofCase.Ftp) hash ^= Ftp.GetHashCode();
          hash ^= (int) itemTypeCase_;
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // At most one branch runs, because the case holds a single value; the tags are 10, 18
          // and 26 for fields 1 to 3.
          if (itemTypeCase_ == ItemTypeOneofCase.LocalDisk) {
            output.WriteRawTag(10);
            output.WriteMessage(LocalDisk);
          }
          if (itemTypeCase_ == ItemTypeOneofCase.Network) {
            output.WriteRawTag(18);
            output.WriteMessage(Network);
          }
          if (itemTypeCase_ == ItemTypeOneofCase.Ftp) {
            output.WriteRawTag(26);
            output.WriteMessage(Ftp);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          // One tag byte plus the length-prefixed size of the active message; with no choice set,
          // only unknown fields count.
          if (itemTypeCase_ == ItemTypeOneofCase.LocalDisk) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(LocalDisk);
          }
          if (itemTypeCase_ == ItemTypeOneofCase.Network) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Network);
          }
          if (itemTypeCase_ == ItemTypeOneofCase.Ftp) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Ftp);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(GrpcDerivedStorageConnectorConfiguration other) {
          if (other == null) {
            return;
          }
          // When the other side has a different case from this one, the getter here returns null,
          // so a new message is created and assigned, which replaces this side's choice. For
          // example, Ftp merged with LocalDisk ends with LocalDisk active and Ftp dropped. When
          // both sides have the same case, the fields merge into the existing message.
          switch (other.ItemTypeCase) {
            case ItemTypeOneofCase.LocalDisk:
              if (LocalDisk == null) {
                LocalDisk = new global::GalriVo.Network.GrpcLocalDiskStorageConnectorConfiguration();
              }
              LocalDisk.MergeFrom(other.LocalDisk);
              break;
            case ItemTypeOneofCase.Network:
              if (Network == null) {
                Network = new global::GalriVo.Network.GrpcNetworkConnectorConfiguration();
              }
              Network.MergeFrom(other.Network);
              break;
            case ItemTypeOneofCase.Ftp:
              if (Ftp == null) {
                Ftp = new global::GalriVo.Network.GrpcFtpStorageConnectorConfiguration();
              }
              Ftp.MergeFrom(other.Ftp);
              break;
          }

          // Unknown fields merge whether or not a choice was set on the other side.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // ReadRawMessage routes into InternalMergeFrom below.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // Loops until ReadTag returns 0 at the end of this message's bytes.
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // Builds a fresh message and first copies the current LocalDisk into it if that
                // case is active, so repeated occurrences on the wire merge. Assigning it at the
                // end also switches the case, so a different earlier choice is replaced.
                global::GalriVo.Network.GrpcLocalDiskStorageConnectorConfiguration subBuilder = new global::GalriVo.Network.GrpcLocalDiskStorageConnectorConfiguration();
                if (itemTypeCase_ == ItemTypeOneofCase.LocalDisk) {
                  subBuilder.MergeFrom(LocalDisk);
                }
                input.ReadMessage(subBuilder);
                LocalDisk = subBuilder;
                break;
              }
              case 18: {
                // Same merge-then-assign pattern as field 1: an earlier Network is carried over,
                // and any other choice is replaced.
                global::GalriVo.Network.GrpcNetworkConnectorConfiguration subBuilder = new global::GalriVo.Network.GrpcNetworkConnectorConfiguration();
                if (itemTypeCase_ == ItemTypeOneofCase.Network) {
                  subBuilder.MergeFrom(Network);
                }
                input.ReadMessage(subBuilder);
                Network = subBuilder;
                break;
              }
              case 26: {
                // Same merge-then-assign pattern for Ftp; the last of the three fields to appear
                // in the input decides the active case.
                global::GalriVo.Network.GrpcFtpStorageConnectorConfiguration subBuilder = new global::GalriVo.Network.GrpcFtpStorageConnectorConfiguration();
                if (itemTypeCase_ == ItemTypeOneofCase.Ftp) {
                  subBuilder.MergeFrom(Ftp);
                }
                input.ReadMessage(subBuilder);
                Ftp = subBuilder;
                break;
              }
            }
          }
        }
      }
    }
    #endregion
  }
}

#endregion Designer generated code
