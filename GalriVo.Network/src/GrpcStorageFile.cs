using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using GalriVo.Base.Editables;
using GalriVo.Base.Macros;
using GalriVo.Base.Storages;

namespace GalriVo.Network
{
    public sealed class GrpcStorageFile : IStorageFile, IMessage<GrpcStorageFile>, IBufferMessage
    {
        public const int GrpcConnectorIdFieldNumber = 1;
        public const int GrpcNameFieldNumber = 2;
        public const int GrpcPathFieldNumber = 3;
        public const int GrpcExtFieldNumber = 4;
        public const int GrpcThumbnailFieldNumber = 5;

        private static readonly MessageParser<GrpcStorageFile> _parser = new MessageParser<GrpcStorageFile>(() => new GrpcStorageFile());

        private UnknownFieldSet _unknownFields;
        private string grpcConnectorId_ = "";
        private string grpcName_ = "";
        private string grpcPath_ = "";
        private string grpcExt_ = "";
        private GrpcStorageFile grpcThumbnail_;

        public StorageItemType ItemType => StorageItemType.File;

        public Guid ConnectorId => Guid.Parse(this.GrpcConnectorId);

        public string Path => GrpcPath;

        public string LocalizedPath => Path;

        public string PathDescription => Path;

        public string Name => GrpcName;

        public string LocalizedName => Name;

        public string Ext => GrpcExt;

        public string ReadFileExt => Ext;

        public IStorageFile Thumbnail => GrpcThumbnail;

        public IMacroAction CreateMacroAction()
        {
            return null;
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
        public static MessageParser<GrpcStorageFile> Parser => _parser;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor => ConnectedstorageReflection.Descriptor.MessageTypes[2];

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor => Descriptor;

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcStorageFile()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcStorageFile(GrpcStorageFile other) : this()
        {
            grpcConnectorId_ = other.grpcConnectorId_;
            grpcName_ = other.grpcName_;
            grpcPath_ = other.grpcPath_;
            grpcExt_ = other.grpcExt_;
            grpcThumbnail_ = other.grpcThumbnail_ != null ? other.grpcThumbnail_.Clone() : null;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcStorageFile Clone()
        {
            return new GrpcStorageFile(this);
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
        public string GrpcExt
        {
            get { return grpcExt_; }
            set { grpcExt_ = ProtoPreconditions.CheckNotNull(value, "value"); }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcStorageFile GrpcThumbnail
        {
            get { return grpcThumbnail_; }
            set { grpcThumbnail_ = value; }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as GrpcStorageFile);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(GrpcStorageFile other)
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
            if (GrpcExt != other.GrpcExt)
            {
                return false;
            }
            if (!object.Equals(GrpcThumbnail, other.GrpcThumbnail))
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
            if (GrpcExt.Length != 0)
            {
                hash ^= GrpcExt.GetHashCode();
            }
            if (grpcThumbnail_ != null)
            {
                hash ^= GrpcThumbnail.GetHashCode();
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
            if (GrpcExt.Length != 0)
            {
                output.WriteRawTag(34);
                output.WriteString(GrpcExt);
            }
            if (grpcThumbnail_ != null)
            {
                output.WriteRawTag(42);
                output.WriteMessage(GrpcThumbnail);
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
            if (GrpcExt.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(GrpcExt);
            }
            if (grpcThumbnail_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(GrpcThumbnail);
            }
            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(GrpcStorageFile other)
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
            if (other.GrpcExt.Length != 0)
            {
                GrpcExt = other.GrpcExt;
            }
            if (other.grpcThumbnail_ != null)
            {
                if (grpcThumbnail_ == null)
                {
                    GrpcThumbnail = new GrpcStorageFile();
                }
                GrpcThumbnail.MergeFrom(other.GrpcThumbnail);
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
                        GrpcExt = input.ReadString();
                        break;
                    case 42:
                        if (grpcThumbnail_ == null)
                        {
                            GrpcThumbnail = new GrpcStorageFile();
                        }
                        input.ReadMessage(GrpcThumbnail);
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
