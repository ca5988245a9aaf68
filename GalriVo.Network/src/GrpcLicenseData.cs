using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using GalriVo.Base.Data;
using GalriVo.Base.Licenses;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace GalriVo.Network
{
    public sealed class GrpcLicenseData : IDisplayableLicense, IMessage<GrpcLicenseData>, IMessage, IEquatable<GrpcLicenseData>, IDeepCloneable<GrpcLicenseData>, IBufferMessage
    {
        public const int GrpcIdentifierFieldNumber = 1;
        public const int GrpcProductFieldNumber = 2;
        public const int GrpcDeviceIdFieldNumber = 3;
        public const int GrpcLicenseTypeFieldNumber = 4;
        public const int GrpcQuantityFieldNumber = 5;
        public const int GrpcExpirationFieldNumber = 6;
        public const int GrpcFeaturesFieldNumber = 7;

        private static readonly MessageParser<GrpcLicenseData> _parser = new MessageParser<GrpcLicenseData>(() => new GrpcLicenseData());
        private static readonly FieldCodec<GrpcFeature> _repeated_grpcFeatures_codec = FieldCodec.ForMessage(58, GrpcFeature.Parser);

        private UnknownFieldSet _unknownFields;
        private string grpcIdentifier_ = "";
        private string grpcProduct_ = "";
        private string grpcDeviceId_ = "";
        private int grpcLicenseType_;
        private int grpcQuantity_;
        private Timestamp grpcExpiration_;
        private readonly RepeatedField<GrpcFeature> grpcFeatures_ = new RepeatedField<GrpcFeature>();

        public Guid Identifier
        {
            get
            {
                if (Guid.TryParse(grpcIdentifier_, out Guid identifier))
                {
                    return identifier;
                }

                return Guid.Empty;
            }
        }
        public string Product { get => grpcProduct_; }
        public string DeviceId { get => grpcDeviceId_; }
        public string[] FeatureArray
        {
            get
            {
                if (grpcFeatures_ == null)
                {
                    return null;
                }

                return grpcFeatures_.Select(f => f.Value).ToArray();
            }
        }
        public DateTime Deadline { get => grpcExpiration_.ToDateTime(); }
        public bool Revoked { get => false; }

        public GalriVo.Base.Licenses.LicenseType LicenseType { get => (GalriVo.Base.Licenses.LicenseType)(byte)grpcLicenseType_; }
        public DateTime Expiration { get => grpcExpiration_.ToDateTime(); }
        public Dictionary<string, string> Features
        {
            get
            {
                Dictionary<string, string> features = new Dictionary<string, string>();

                foreach (var feature in grpcFeatures_)
                {
                    features.Add(feature.Key, feature.Value);
                }

                return features;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageParser<GrpcLicenseData> Parser { get => _parser; }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor { get => ConnectedstorageReflection.Descriptor.MessageTypes[5]; }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor { get => Descriptor; }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcLicenseData()
        {
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcLicenseData(GrpcLicenseData other) : this()
        {
            grpcIdentifier_ = other.grpcIdentifier_;
            grpcProduct_ = other.grpcProduct_;
            grpcDeviceId_ = other.grpcDeviceId_;
            grpcLicenseType_ = other.grpcLicenseType_;
            grpcQuantity_ = other.grpcQuantity_;
            grpcExpiration_ = other.grpcExpiration_ != null ? other.grpcExpiration_.Clone() : null;
            grpcFeatures_ = other.grpcFeatures_.Clone();
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public GrpcLicenseData Clone()
        {
            return new GrpcLicenseData(this);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string GrpcIdentifier
        {
            get => grpcIdentifier_;
            set => grpcIdentifier_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string GrpcProduct
        {
            get => grpcProduct_;
            set => grpcProduct_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public string GrpcDeviceId
        {
            get => grpcDeviceId_;
            set => grpcDeviceId_ = ProtoPreconditions.CheckNotNull(value, "value");
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int GrpcLicenseType
        {
            get => grpcLicenseType_;
            set => grpcLicenseType_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public int GrpcQuantity
        {
            get => grpcQuantity_;
            set => grpcQuantity_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public Timestamp GrpcExpiration
        {
            get => grpcExpiration_;
            set => grpcExpiration_ = value;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public RepeatedField<GrpcFeature> GrpcFeatures { get => grpcFeatures_; }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other)
        {
            return Equals(other as GrpcLicenseData);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public bool Equals(GrpcLicenseData other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (GrpcIdentifier != other.GrpcIdentifier)
            {
                return false;
            }

            if (GrpcProduct != other.GrpcProduct)
            {
                return false;
            }

            if (GrpcDeviceId != other.GrpcDeviceId)
            {
                return false;
            }

            if (GrpcLicenseType != other.GrpcLicenseType)
            {
                return false;
            }

            if (GrpcQuantity != other.GrpcQuantity)
            {
                return false;
            }

            if (!object.Equals(GrpcExpiration, other.GrpcExpiration))
            {
                return false;
            }

            if (!grpcFeatures_.Equals(other.grpcFeatures_))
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

            if (GrpcIdentifier.Length != 0)
            {
                hash ^= GrpcIdentifier.GetHashCode();
            }

            if (GrpcProduct.Length != 0)
            {
                hash ^= GrpcProduct.GetHashCode();
            }

            if (GrpcDeviceId.Length != 0)
            {
                hash ^= GrpcDeviceId.GetHashCode();
            }

            if (GrpcLicenseType != 0)
            {
                hash ^= GrpcLicenseType.GetHashCode();
            }

            if (GrpcQuantity != 0)
            {
                hash ^= GrpcQuantity.GetHashCode();
            }

            if (grpcExpiration_ != null)
            {
                hash ^= GrpcExpiration.GetHashCode();
            }

            hash ^= grpcFeatures_.GetHashCode();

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
            if (GrpcIdentifier.Length != 0)
            {
                output.WriteRawTag(10);
                output.WriteString(GrpcIdentifier);
            }

            if (GrpcProduct.Length != 0)
            {
                output.WriteRawTag(18);
                output.WriteString(GrpcProduct);
            }

            if (GrpcDeviceId.Length != 0)
            {
                output.WriteRawTag(26);
                output.WriteString(GrpcDeviceId);
            }

            if (GrpcLicenseType != 0)
            {
                output.WriteRawTag(32);
                output.WriteInt32(GrpcLicenseType);
            }

            if (GrpcQuantity != 0)
            {
                output.WriteRawTag(40);
                output.WriteInt32(GrpcQuantity);
            }

            if (grpcExpiration_ != null)
            {
                output.WriteRawTag(50);
                output.WriteMessage(GrpcExpiration);
            }

            grpcFeatures_.WriteTo(ref output, _repeated_grpcFeatures_codec);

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

            if (GrpcIdentifier.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(GrpcIdentifier);
            }

            if (GrpcProduct.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(GrpcProduct);
            }

            if (GrpcDeviceId.Length != 0)
            {
                size += 1 + CodedOutputStream.ComputeStringSize(GrpcDeviceId);
            }

            if (GrpcLicenseType != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(GrpcLicenseType);
            }

            if (GrpcQuantity != 0)
            {
                size += 1 + CodedOutputStream.ComputeInt32Size(GrpcQuantity);
            }

            if (grpcExpiration_ != null)
            {
                size += 1 + CodedOutputStream.ComputeMessageSize(GrpcExpiration);
            }

            size += grpcFeatures_.CalculateSize(_repeated_grpcFeatures_codec);

            if (_unknownFields != null)
            {
                size += _unknownFields.CalculateSize();
            }

            return size;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(GrpcLicenseData other)
        {
            if (other == null)
            {
                return;
            }

            if (other.GrpcIdentifier.Length != 0)
            {
                GrpcIdentifier = other.GrpcIdentifier;
            }

            if (other.GrpcProduct.Length != 0)
            {
                GrpcProduct = other.GrpcProduct;
            }

            if (other.GrpcDeviceId.Length != 0)
            {
                GrpcDeviceId = other.GrpcDeviceId;
            }

            if (other.GrpcLicenseType != 0)
            {
                GrpcLicenseType = other.GrpcLicenseType;
            }

            if (other.GrpcQuantity != 0)
            {
                GrpcQuantity = other.GrpcQuantity;
            }

            if (other.grpcExpiration_ != null)
            {
                if (grpcExpiration_ == null)
                {
                    GrpcExpiration = new Timestamp();
                }

                GrpcExpiration.MergeFrom(other.GrpcExpiration);
            }

            grpcFeatures_.Add(other.grpcFeatures_);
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
                        GrpcIdentifier = input.ReadString();
                        break;
                    case 18:
                        GrpcProduct = input.ReadString();
                        break;
                    case 26:
                        GrpcDeviceId = input.ReadString();
                        break;
                    case 32:
                        GrpcLicenseType = input.ReadInt32();
                        break;
                    case 40:
                        GrpcQuantity = input.ReadInt32();
                        break;
                    case 50:
                        if (grpcExpiration_ == null)
                        {
                            GrpcExpiration = new Timestamp();
                        }

                        input.ReadMessage(GrpcExpiration);
                        break;
                    case 58:
                        grpcFeatures_.AddEntriesFrom(ref input, _repeated_grpcFeatures_codec);
                        break;
                    default:
                        _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                }
            }
        }
    }
}
