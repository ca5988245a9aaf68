using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using GalriVo.Base.Editables;
using GalriVo.Base.Storages;

namespace GalriVo.Network
{
    public sealed class GrpcStorageFolder : IStorageFolder, IMessage<GrpcStorageFolder>, IBufferMessage
    {
        public const int GrpcConnectorIdFieldNumber = 1;
        public const int GrpcNameFieldNumber = 2;
        public const int GrpcPathFieldNumber = 3;
        public const int GrpcParentFolderFieldNumber = 4;
        public const int GrpcIsRootFieldNumber = 5;

        private static readonly MessageParser<GrpcStorageFolder> _parser = new MessageParser<GrpcStorageFolder>(() => new GrpcStorageFolder());

        private UnknownFieldSet _unknownFields;
        private int _hasBits0;
        private string grpcConnectorId_ = "";
        private string grpcName_ = "";
        private string grpcPath_ = "";
        private GrpcStorageFolder grpcParentFolder_;
        private bool grpcIsRoot_;

        public StorageItemType ItemType => StorageItemType.Folder;

        public Guid ConnectorId => Guid.Parse(this.GrpcConnectorId);

        public string Path => GrpcPath;

        public string LocalizedPath => Path;

        public string PathDescription => Path;

        public string Name => GrpcName;

        public string LocalizedName => Name;

        public bool IsRoot => GrpcIsRoot;

        public IStorageFolder ParentFolder => GrpcParentFolder;

        public bool Equals(IStorageFolder other)
        {
            return Equals(other as GrpcStorageFolder);
        }

        public string GetTitle()
        {
            return Name;
        }

        public string GetDescription()
        {
            return Path;
        }

        public string GetTreeText()
        {
            return Path;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<GrpcStorageFolder> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => ConnectedstorageReflection.Descriptor.MessageTypes[1];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcStorageFolder()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcStorageFolder(GrpcStorageFolder other) : this()
        {
            _hasBits0 = other._hasBits0;
            grpcConnectorId_ = other.grpcConnectorId_;
            grpcName_ = other.grpcName_;
            grpcPath_ = other.grpcPath_;
            grpcParentFolder_ = other.grpcParentFolder_ != null ? other.grpcParentFolder_.Clone() : null;
            grpcIsRoot_ = other.grpcIsRoot_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcStorageFolder Clone()
        {
            return new GrpcStorageFolder(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string GrpcConnectorId
        {
            get { return grpcConnectorId_; }
            set { grpcConnectorId_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string GrpcName
        {
            get { return grpcName_; }
            set { grpcName_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string GrpcPath
        {
            get { return grpcPath_; }
            set { grpcPath_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcStorageFolder GrpcParentFolder
        {
            get { return grpcParentFolder_; }
            set { grpcParentFolder_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool GrpcIsRoot
        {
            get { return (_hasBits0 & 1) != 0 && grpcIsRoot_; }
            set
            {
                _hasBits0 |= 1;
                grpcIsRoot_ = value;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool HasGrpcIsRoot => (_hasBits0 & 1) != 0;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void ClearGrpcIsRoot()
        {
            _hasBits0 &= ~1;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as GrpcStorageFolder);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(GrpcStorageFolder other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            if (GrpcConnectorId != other.GrpcConnectorId)
            {
                return false;
            }
            if (GrpcName != other.GrpcName)
            {
                return false;
            }
            if (GrpcPath != other.GrpcPath)
            {
                return false;
            }
            if (!object.Equals(GrpcParentFolder, other.GrpcParentFolder))
            {
                return false;
            }
            if (GrpcIsRoot != other.GrpcIsRoot)
            {
                return false;
            }
            return object.Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode()
        {
            int hash = 1;
            if (GrpcConnectorId.Length != 0)
            {
                hash ^= GrpcConnectorId.GetHashCode();
            }
            if (GrpcName.Length != 0)
            {
                hash ^= GrpcName.GetHashCode();
            }
            if (GrpcPath.Length != 0)
            {
                hash ^= GrpcPath.GetHashCode();
            }
            if (grpcParentFolder_ != null)
            {
                hash ^= GrpcParentFolder.GetHashCode();
            }
            if (HasGrpcIsRoot)
            {
                hash ^= GrpcIsRoot.GetHashCode();
            }
            if (_unknownFields != null)
            {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override string ToString()
        {
            return JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output)
        {
            if (GrpcConnectorId.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(GrpcConnectorId);
            }
            if (GrpcName.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(GrpcName);
            }
            if (GrpcPath.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(GrpcPath);
            }
            if (grpcParentFolder_ != null)
            {
                output.WriteRawTag(34);
                output.WriteMessage(GrpcParentFolder);
            }
            if (HasGrpcIsRoot)
            {
                output.WriteRawTag(40);
                output.WriteBool(GrpcIsRoot);
            }
            if (_unknownFields != null)
            {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int CalculateSize()
        {
            int size = 0;
            if (GrpcConnectorId.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(GrpcConnectorId);
            }
            if (GrpcName.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(GrpcName);
            }
            if (GrpcPath.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(GrpcPath);
            }
            if (grpcParentFolder_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(GrpcParentFolder);
            }
            if (HasGrpcIsRoot)
            {
                size += 1 + 1;
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(GrpcStorageFolder other)
        {
            if (other == null)
            {
                return;
            }
            if (other.GrpcConnectorId.Length != 0)
            {
                GrpcConnectorId = other.GrpcConnectorId;
            }
            if (other.GrpcName.Length != 0)
            {
                GrpcName = other.GrpcName;
            }
            if (other.GrpcPath.Length != 0)
            {
                GrpcPath = other.GrpcPath;
            }
            if (other.grpcParentFolder_ != null)
            {
                if (grpcParentFolder_ == null)
                {
                    GrpcParentFolder = new GrpcStorageFolder();
                }
                GrpcParentFolder.MergeFrom(other.GrpcParentFolder);
            }
            if (other.HasGrpcIsRoot)
            {
                GrpcIsRoot = other.GrpcIsRoot;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input)
        {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input)
        {
            uint tag;
            while ((tag = input.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        GrpcConnectorId = input.ReadString();
                        break;
                    case 18:
                        GrpcName = input.ReadString();
                        break;
                    case 26:
                        GrpcPath = input.ReadString();
                        break;
                    case 34:
                        if (grpcParentFolder_ == null)
                        {
                            GrpcParentFolder = new GrpcStorageFolder();
                        }
                        input.ReadMessage(GrpcParentFolder);
                        break;
                    case 40:
                        GrpcIsRoot = input.ReadBool();
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
