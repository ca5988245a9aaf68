/*
 * Describes a license as a bindable data-contract object on an editable: identifier, device,
 * product, license type, quantity, expiration and a feature dictionary. Each setter hands SetValue
 * (SetDateTime for the expiration) a callback that stores the field and raises PropertyChanged.
 * The dictionary is hidden from serializers and goes out through SerializedFeatures, a list of
 * Feature key/value pairs written under the name Features. Equals compares every field, the
 * expiration with a tolerance, and Equalise copies each differing field through its setter.
 * Constructors start blank, copy another license or build one from a user subscription.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Licenses;
using GalriVo.Base.Properties;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace GalriVo.Base.Data
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class LicenseData : ObjectInEditable, ILicenseData, IDisplayableLicense, IEquatable<LicenseData>
    {
        /// <summary>
        /// Key/value pair used as the element type of SerializedFeatures.
        /// </summary>
        [DataContract]
        public sealed class Feature
        {
            [DataMember(EmitDefaultValue = false)]
            [DefaultValue(null)]
            public string Key { get; set; }
            [DataMember(EmitDefaultValue = false)]
            [DefaultValue(null)]
            public string Value { get; set; }

            public Feature()
            {
                Key = null;
                Value = null;
            }

            public Feature(string inKey, string inValue)
            {
                Key = inKey;
                Value = inValue;
            }
        }

        private Guid identifier;
        private string deviceId;
        private string product;
        private LicenseType licenseType;
        private int quantity;
        /// <summary>
        /// Read back through both Expiration and Deadline.
        /// </summary>
        private DateTime expiration;
        private Dictionary<string, string> features;

        [GuidParameterType(ResourceType = typeof(Resources), Name = nameof(LicenseData) + "_" + nameof(Identifier))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public Guid Identifier
        {
            get { return identifier; }
            set { this.SetValue(identifier, value, (v) => { identifier = v; OnPropertyChanged(nameof(Identifier)); }, nameof(Identifier)); }
        }

        [StringParameterType(ResourceType = typeof(Resources), Name = nameof(LicenseData) + "_" + nameof(DeviceId))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string DeviceId
        {
            get { return deviceId; }
            set { this.SetValue(deviceId, value, (v) => { deviceId = v; OnPropertyChanged(nameof(DeviceId)); }, nameof(DeviceId)); }
        }
        [StringParameterType(ResourceType = typeof(Resources), Name = nameof(LicenseData) + "_" + nameof(Product))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public string Product
        {
            get { return product; }
            set { this.SetValue(product, value, (v) => { product = v; OnPropertyChanged(nameof(Product)); }, nameof(Product)); }
        }
        [EnumByteParameterType(ResourceType = typeof(Resources), Name = nameof(LicenseData) + "_" + nameof(LicenseType), EnumType = typeof(LicenseType))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public LicenseType LicenseType
        {
            get { return licenseType; }
            set { this.SetValue(licenseType, value, (v) => { licenseType = v; OnPropertyChanged(nameof(LicenseType)); }, nameof(LicenseType)); }
        }
        [IntegerParameterType(ResourceType = typeof(Resources), Name = nameof(LicenseData) + "_" + nameof(Quantity))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public int Quantity
        {
            get { return quantity; }
            set { this.SetValue(quantity, value, (v) => { quantity = v; OnPropertyChanged(nameof(Quantity)); }, nameof(Quantity)); }
        }
        [DateTimeParameterType(ResourceType = typeof(Resources), Name = nameof(LicenseData) + "_" + nameof(Expiration))]
        [DataMember(EmitDefaultValue = false)]
        [DefaultValue(null)]
        public DateTime Expiration
        {
            get { return expiration; }
            set { this.SetDateTime(expiration, value, (v) => { expiration = v; OnPropertyChanged(nameof(Expiration)); }, nameof(Expiration)); }
        }
        /// <summary>
        /// Read-only alias for Expiration, with no serialization attributes of its own.
        /// </summary>
        public DateTime Deadline
        {
            get { return expiration; }
        }

        /// <summary>
        /// The getter builds a new list on each call, so editing the returned list does not change
        /// Features; e.g. {"A":"1"} yields [Feature("A","1")]. The setter rebuilds a dictionary and
        /// assigns it through Features so notifications fire; a null list clears Features, and a
        /// duplicate or null key makes ToDictionary throw.
        /// </summary>
        [DataMember(Name = nameof(Features), EmitDefaultValue = false)]
        [XmlAttribute("Features")]
        public List<Feature> SerializedFeatures { get { return Features?.Select(f => new Feature(f.Key, f.Value)).ToList(); } set { Features = value?.ToDictionary(f => f.Key, f => f.Value); } }

        [XmlIgnore]
        [IgnoreDataMember]
        [IgnoreEntityFramework]
        public Dictionary<string, string> Features
        {
            get { return features; }
            // Notifies for both properties because SerializedFeatures is computed from this one.
            set { this.SetValue(features, value, (v) => { features = v; OnPropertyChanged(nameof(Features)); OnPropertyChanged(nameof(SerializedFeatures)); }, nameof(Features)); }
        }

        /// <summary>
        /// Feature names only, with the values dropped; null when there is no dictionary.
        /// </summary>
        public string[] FeatureArray { get { return features?.Select(f => f.Key).ToArray(); } }

        /// <summary>
        /// Fixed at false for this type.
        /// </summary>
        public bool Revoked { get { return false; } }

        /// <summary>
        /// New license: a fresh random identifier, Standard type, quantity 1 and an expiration at
        /// the local time of creation.
        /// </summary>
        public LicenseData()
        {
            identifier = Guid.NewGuid();
			product = null;
			deviceId = null;
			licenseType = LicenseType.Standard;
			quantity = 1;
			expiration = DateTime.Now;
            features = null;
        }

        public LicenseData(IEditable inEditable) : base(inEditable)
        {
            identifier = Guid.NewGuid();
            product = null;
            deviceId = null;
			licenseType = LicenseType.Standard;
			quantity = 1;
            expiration = DateTime.Now;
            features = null;
        }

        /// <summary>
        /// The feature dictionary is copied into a new one, so later edits to either side do not
        /// affect the other; the base default constructor runs, so no inherited state is taken from
        /// the source.
        /// </summary>
        public LicenseData(ILicenseData inLicenseData)
        {
            identifier = inLicenseData.Identifier;
            product = inLicenseData.Product;
            deviceId = inLicenseData.DeviceId;
			licenseType = inLicenseData.LicenseType;
			quantity = inLicenseData.Quantity;
			expiration = inLicenseData.Expiration;
			features = (inLicenseData.Features == null) ? null : new Dictionary<string, string>(inLicenseData.Features);
        }

        /// <summary>
        /// Subscriptions carry only feature names, so each name becomes a key with value "yes",
        /// e.g. ["A","B"] gives {"A":"yes","B":"yes"}; a repeated name makes Dictionary.Add throw.
        /// Quantity is fixed at 1, and the subscription's Deadline becomes the expiration.
        /// </summary>
        public LicenseData(IUserSubscriptionData inUserSubscriptionData)
        {
            identifier = inUserSubscriptionData.LicenseId;
            product = inUserSubscriptionData.Product;
            deviceId = inUserSubscriptionData.DeviceId;
            licenseType = inUserSubscriptionData.LicenseType;
			quantity = 1;
            expiration = inUserSubscriptionData.Deadline;
            // This local hides the field, hence the explicit this.features below.
            string[] features = inUserSubscriptionData.FeatureArray;
            if (features != null)
            {
                this.features = new Dictionary<string, string>(features.Length);
                for (int i = 0; i < features.Length; i++)
                {
                    this.features.Add(features[i], "yes");
                }
            }
            else
            {
                this.features = null;
            }
        }

        /// <summary>
        /// Used by Clone; the dictionary is duplicated so clone and source can be edited
        /// independently.
        /// </summary>
        public LicenseData(LicenseData inLicenseData) : base(inLicenseData)
        {
            identifier = inLicenseData.identifier;
            this.product = inLicenseData.product;
            this.deviceId = inLicenseData.deviceId;
			licenseType = inLicenseData.licenseType;
			quantity = inLicenseData.quantity;
			expiration = inLicenseData.expiration;
			features = (inLicenseData.features == null) ? null : new Dictionary<string, string>(inLicenseData.features);
        }

        public override string ToString()
        {
            return identifier.ToString();
        }
        public override bool Equals(object obj) { return Equals(obj as LicenseData); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        #region KnownObjects

        static readonly Guid TypeIdentifier = new Guid("82B73DC3-0880-4C29-AFA0-E3C156819845");

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        /// <summary>
        /// Strings compare ordinally, the expiration passes when EqualsWithTol accepts it with a
        /// tolerance of 1, and the dictionaries go through the DictionaryEquals extension, which
        /// receives a null features field rather than having it dereferenced here. The base
        /// comparison runs last.
        /// </summary>
        public bool Equals(LicenseData other)
        {
            if (other == null)
            {
                return false;
            }
            if (!identifier.Equals(other.identifier))
            {
                return false;
            }
            if (!string.Equals(deviceId, other.deviceId, StringComparison.Ordinal))
            {
                return false;
            }
            if (!string.Equals(product, other.product, StringComparison.Ordinal))
            {
                return false;
            }
            if (!licenseType.Equals(other.licenseType))
            {
                return false;
            }
            if (!quantity.Equals(other.quantity))
            {
                return false;
            }
            if (!expiration.EqualsWithTol(other.expiration, 1d))
            {
                return false;
            }
            if (!features.DictionaryEquals(other.features, StringComparison.Ordinal))
            {
                return false;
            }

            return base.Equals(other);
        }
        /// <summary>
        /// Makes the same comparisons as Equals, but copies each difference through the public
        /// setter so notifications fire; it returns true if at least one field changed and false
        /// for an argument that is not a LicenseData. Base state is neither compared nor copied.
        /// </summary>
        public override bool Equalise(object inOther)
        {
            LicenseData licenseData = inOther as LicenseData;
            if (licenseData == null)
            {
                return false;
            }
            var result = false;
            if (!identifier.Equals(licenseData.identifier))
            {
                Identifier = licenseData.identifier;
                result = true;
            }
            if (!string.Equals(deviceId, licenseData.deviceId, StringComparison.Ordinal))
            {
                DeviceId = licenseData.deviceId;
                result = true;
            }
            if (!string.Equals(product, licenseData.product, StringComparison.Ordinal))
            {
                Product = licenseData.product;
                result = true;
            }
            if (!licenseType.Equals(licenseData.licenseType))
            {
                LicenseType = licenseData.licenseType;
                result = true;
            }
            if (!quantity.Equals(licenseData.quantity))
            {
                Quantity = licenseData.quantity;
                result = true;
            }
            // A difference within the tolerance is not copied, so the two expirations can stay
            // slightly apart.
            if (!expiration.EqualsWithTol(licenseData.expiration, 1d))
            {
                Expiration = licenseData.expiration;
                result = true;
            }
            if (!features.DictionaryEquals(licenseData.features, StringComparison.Ordinal))
            {
                Features = licenseData.features;
                result = true;
            }

            return result;
        }
        public override Guid GetTypeIdentifier() { return TypeIdentifier; }
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() =>
            {
                return new LicenseData();
            });
        }
        public override Type[] GetKnownTypes()
        {
            // Lists the LicenseType enum alongside the class itself.
            return new Type[] { typeof(LicenseData), typeof(LicenseType) };
        }

        public override object Clone()
        {
            return new LicenseData(this);
        }
    }
}
