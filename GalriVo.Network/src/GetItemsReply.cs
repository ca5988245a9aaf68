/*
 * Supplies GetItemsReply's static parser and its message descriptor, which the nested GetItemReply
 * descriptor lookup and reflection-based tools such as JsonFormatter read.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace GalriVo.Network {
#region Messages
public sealed partial class GetItemsReply : pb::IMessage<GetItemsReply>
    , pb::IBufferMessage
{
    /// <summary>
    /// Each parse gets a new GetItemsReply from this factory, so parsed replies share no list or
    /// unknown fields.
    /// </summary>
    private static readonly pb::MessageParser<GetItemsReply> _parser = new pb::MessageParser<GetItemsReply>(() => new GetItemsReply());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<GetItemsReply> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Found by position in the file descriptor's message list, so this depends on the index
      // matching where GetItemsReply is declared.
      get { return global::GalriVo.Network.ConnectedstorageReflection.Descriptor.MessageTypes[22]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Returns the same static descriptor to code that holds only an IMessage.
      get { return Descriptor; }
    }
}
#endregion Messages
}

#endregion Designer generated code
