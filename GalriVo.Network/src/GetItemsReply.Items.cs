/*
 * Defines the GetItemsReply message, a list of GetItemReply entries, and the nested GetItemReply
 * message, whose single backing object holds either a GrpcStorageFolder or a GrpcStorageFile. Both
 * types serialize through the IBufferMessage path: WriteTo and MergeFrom(CodedInputStream) hand
 * off to InternalWriteTo and InternalMergeFrom, which walk fields by wire tag. The outer message
 * reads and writes list entries with a codec built on GetItemReply.Parser, so parsing creates one
 * GetItemReply per tag-10 record, and each entry then parses its own folder or file. Tags that
 * neither type recognizes are kept in an UnknownFieldSet and written back after the known fields,
 * so they survive a parse-and-write round trip. Clone, Equals, GetHashCode, CalculateSize and
 * MergeFrom cover both the known fields and these unknown fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GalriVo.Network {
#region Messages
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
public sealed partial class GetItemsReply : pb::IMessage<GetItemsReply>
    , pb::IBufferMessage
{
    /// <summary>
    /// Stays null until an unrecognized tag is parsed or merged in; the size, write and hash code
    /// paths skip it while null, so a message built in code carries no unknown data.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Runs the OnConstruction hook; when no partial implementation of it exists, the call is
    /// removed and construction does nothing beyond the field initializers.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GetItemsReply() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copy constructor used by Clone. It chains to the default constructor so OnConstruction still
    /// runs, then replaces the empty initial list with a cloned list, so adding or removing entries
    /// on the copy leaves the source list unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GetItemsReply(GetItemsReply other) : this() {
      items_ = other.items_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public GetItemsReply Clone() {
      return new GetItemsReply(this);
    }

    /// <summary>Field number for the "items" field.</summary>
    public const int ItemsFieldNumber = 1;
    /// <summary>
    /// Tag 10 is (1 &lt;&lt; 3) | 2: field number 1 with wire type 2, length-delimited, as every
    /// embedded message uses. Each entry is read through GetItemReply.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::GalriVo.Network.GetItemsReply.Types.GetItemReply> _repeated_items_codec
        = pb::FieldCodec.ForMessage(10, global::GalriVo.Network.GetItemsReply.Types.GetItemReply.Parser);
    /// <summary>
    /// Readonly, so the list object never changes after construction; Items has no setter, so
    /// callers add, remove or clear entries on this same list.
    /// </summary>
    private readonly pbc::RepeatedField<global::GalriVo.Network.GetItemsReply.Types.GetItemReply> items_ = new pbc::RepeatedField<global::GalriVo.Network.GetItemsReply.Types.GetItemReply>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<global::GalriVo.Network.GetItemsReply.Types.GetItemReply> Items {
      get { return items_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns any non-GetItemsReply argument into null, which the typed overload
      // reports as not equal.
      return Equals(other as GetItemsReply);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(GetItemsReply other) {
      // Null is never equal, and the same instance is equal without comparing fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lists match only with the same count and equal entries in the same order, so two replies
      // holding the same items in a different order compare unequal.
      if(!items_.Equals(other.items_)) return false;
      // Static object.Equals treats two null sets as equal, so replies parsed without unknown tags
      // can still match.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the list hash and, when present, the unknown-field hash; these are
      // the same parts Equals compares, so equal messages hash alike.
      int hash = 1;
      hash ^= items_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Produces JSON text for logs and debugging, not for parsing back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Writes nothing itself; the buffer-based writer calls back into InternalWriteTo.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each entry goes out as tag 10, its length and its bytes, in list order; an empty list
      // writes nothing. Unknown fields follow the known ones.
      items_.WriteTo(ref output, _repeated_items_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Must add up to exactly what InternalWriteTo emits, because length prefixes for this
      // message rely on it; an empty reply with no unknown fields has size 0.
      int size = 0;
      size += items_.CalculateSize(_repeated_items_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(GetItemsReply other) {
      // A null source is ignored instead of raising an error.
      if (other == null) {
        return;
      }
      // Appends the source entries after the existing ones with no de-duplication, so merging a
      // reply of 2 items into one of 3 leaves 5.
      items_.Add(other.items_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Adds to what the message already holds instead of clearing it first, so reading two
      // encoded replies into one instance accumulates both lists.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the enclosing length-limited message,
      // which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag other than 10, including field 1 sent with another wire type such as tag 8,
            // is kept as an unknown field instead of being rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Each tag-10 record is parsed as a GetItemReply and appended, so entries keep their
            // wire order.
            items_.AddEntriesFrom(ref input, _repeated_items_codec);
            break;
          }
        }
      }
    }

    #region Nested types
    /// <summary>Container for nested types declared in the GetItemsReply message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static partial class Types {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
      public sealed partial class GetItemReply : pb::IMessage<GetItemReply>
          , pb::IBufferMessage {
        /// <summary>
        /// The factory creates a fresh GetItemReply for each parse, so parsed messages never share
        /// state.
        /// </summary>
        private static readonly pb::MessageParser<GetItemReply> _parser = new pb::MessageParser<GetItemReply>(() => new GetItemReply());
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pb::MessageParser<GetItemReply> Parser { get { return _parser; } }

        /// <summary>
        /// Found as the first nested type of GetItemsReply's descriptor, so this lookup depends on
        /// GetItemReply staying first in that order.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          get { return global::GalriVo.Network.GetItemsReply.Descriptor.NestedTypes[0]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public GetItemReply() {
          OnConstruction();
        }

        partial void OnConstruction();

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public GetItemReply(GetItemReply other) : this() {
          // Only the active case is cloned; with None, neither branch runs and the copy has no
          // folder or file. Cloning the sub-message keeps later edits to the copy's folder or file
          // away from the source.
          switch (other.ItemTypeCase) {
            case ItemTypeOneofCase.Folder:
              Folder = other.Folder.Clone();
              break;
            case ItemTypeOneofCase.File:
              File = other.File.Clone();
              break;
          }

          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public GetItemReply Clone() {
          return new GetItemReply(this);
        }

        /// <summary>Field number for the "folder" field.</summary>
        public const int FolderFieldNumber = 1;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public global::GalriVo.Network.GrpcStorageFolder Folder {
          // Folder and File share one backing object; this getter returns null whenever the active
          // case is not Folder, even while a File is stored.
          get { return itemTypeCase_ == ItemTypeOneofCase.Folder ? (global::GalriVo.Network.GrpcStorageFolder) itemType_ : null; }
          set {
            // Assigning a folder replaces any stored file, and assigning null clears the whole
            // oneof to None, so setting Folder to null while a File is active also drops the File.
            itemType_ = value;
            itemTypeCase_ = value == null ? ItemTypeOneofCase.None : ItemTypeOneofCase.Folder;
          }
        }

        /// <summary>Field number for the "file" field.</summary>
        public const int FileFieldNumber = 2;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public global::GalriVo.Network.GrpcStorageFile File {
          get { return itemTypeCase_ == ItemTypeOneofCase.File ? (global::GalriVo.Network.GrpcStorageFile) itemType_ : null; }
          set {
            itemType_ = value;
            itemTypeCase_ = value == null ? ItemTypeOneofCase.None : ItemTypeOneofCase.File;
          }
        }

        /// <summary>
        /// Holds the one active GrpcStorageFolder or GrpcStorageFile, or null; itemTypeCase_ tells
        /// the getters which type to cast it to.
        /// </summary>
        private object itemType_;
        /// <summary>Enum of possible cases for the "itemType" oneof.</summary>
        public enum ItemTypeOneofCase {
          /// <summary>
          /// Folder and File carry the values 1 and 2, the same as their field numbers; None, at 0,
          /// is the default.
          /// </summary>
          None = 0,
          Folder = 1,
          File = 2,
        }
        private ItemTypeOneofCase itemTypeCase_ = ItemTypeOneofCase.None;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public ItemTypeOneofCase ItemTypeCase {
          get { return itemTypeCase_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void ClearItemType() {
          // Resets both the case and the stored object, so neither getter can return the old value
          // afterwards.
          itemTypeCase_ = ItemTypeOneofCase.None;
          itemType_ = null;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as GetItemReply);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public bool Equals(GetItemReply other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // The inactive getter returns null, so each check compares null with null unless both
          // sides hold that type; a folder on one side and a file on the other fails here.
          if (!object.Equals(Folder, other.Folder)) return false;
          if (!object.Equals(File, other.File)) return false;
          if (ItemTypeCase != other.ItemTypeCase) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public override int GetHashCode() {
          int hash = 1;
          if (itemTypeCase_ == ItemTypeOneofCase.Folder) hash ^= Folder.GetHashCode();
          if (itemTypeCase_ == ItemTypeOneofCase.File) hash ^= File.GetHashCode();
          // XORs in 1 for Folder or 2 for File, so the active case still changes the hash when the
          // sub-message hashes match.
          hash ^= (int) itemTypeCase_;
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
          // Tag 10 is field 1 and 18 is field 2, both wire type 2 ((2 << 3) | 2 = 18);
          // WriteMessage then adds the length and body. Since the case holds one value, at most
          // one branch runs.
          if (itemTypeCase_ == ItemTypeOneofCase.Folder) {
            output.WriteRawTag(10);
            output.WriteMessage(Folder);
          }
          if (itemTypeCase_ == ItemTypeOneofCase.File) {
            output.WriteRawTag(18);
            output.WriteMessage(File);
          }
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public int CalculateSize() {
          int size = 0;
          if (itemTypeCase_ == ItemTypeOneofCase.Folder) {
            // The 1 counts the single tag byte, as both 10 and 18 fit in one varint byte;
            // ComputeMessageSize covers the length prefix and the body.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(Folder);
          }
          if (itemTypeCase_ == ItemTypeOneofCase.File) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(File);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(GetItemReply other) {
          if (other == null) {
            return;
          }
          // Merges only the source's active case. If this message holds a File and the source
          // holds a Folder, the Folder getter is null, so a new folder is created and its setter
          // drops the File.
          switch (other.ItemTypeCase) {
            case ItemTypeOneofCase.Folder:
              if (Folder == null) {
                Folder = new global::GalriVo.Network.GrpcStorageFolder();
              }
              Folder.MergeFrom(other.Folder);
              break;
            case ItemTypeOneofCase.File:
              if (File == null) {
                File = new global::GalriVo.Network.GrpcStorageFile();
              }
              File.MergeFrom(other.File);
              break;
          }

          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Reads into this instance in place, so a folder or file that is already set is merged
          // with incoming data of the same case rather than replaced.
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                // Unrecognized tags, such as field 3 or field 1 with another wire type, are kept
                // so they are written back out unchanged.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 10: {
                // The builder is seeded from the current folder only while Folder is active, so a
                // folder that appears twice on the wire is merged field by field, while a folder
                // arriving after a File starts empty.
                global::GalriVo.Network.GrpcStorageFolder subBuilder = new global::GalriVo.Network.GrpcStorageFolder();
                if (itemTypeCase_ == ItemTypeOneofCase.Folder) {
                  subBuilder.MergeFrom(Folder);
                }
                input.ReadMessage(subBuilder);
                // Setting through the property marks Folder as active and discards any stored
                // File, so the last of folder or file on the wire wins.
                Folder = subBuilder;
                break;
              }
              case 18: {
                // Same pattern for field 2: repeated file records merge into one, and a file
                // arriving after a folder replaces it.
                global::GalriVo.Network.GrpcStorageFile subBuilder = new global::GalriVo.Network.GrpcStorageFile();
                if (itemTypeCase_ == ItemTypeOneofCase.File) {
                  subBuilder.MergeFrom(File);
                }
                input.ReadMessage(subBuilder);
                File = subBuilder;
                break;
              }
            }
          }
        }

      }

    }
    #endregion

  }
#endregion Messages
}

#endregion Designer generated code
