/*
 * Holds one user license subscription record: license id, purchaser number, product, license type,
 * features, deadline, device id and revoked flag. Features is stored as a single string joined
 * with Separator, and FeatureArray splits it on every read. Property setters route through
 * SetValue with a change notification, while constructors write fields directly. Equals compares
 * every field, with strings compared ordinally and the deadline compared through EqualsWithTol
 * with a 0.001 tolerance, and then defers to the base class. Equalise copies any differing fields
 * through the setters. The class also serves as an IDisplayableLicense, with Identifier returning
 * LicenseId.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Licenses;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// POD for user's License.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class UserSubscriptionData : ObjectInEditable, IUserSubscriptionData, IDisplayableLicense
    {
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for this type.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("F2698D9E-E87B-4C9E-A246-FD5330352AE1");

        /// <summary>
        /// Splits Features into FeatureArray, so a feature name that contains this character is
        /// split in two.
        /// </summary>
        public const char Separator = '|';

        /// <summary>
        /// Without EmitDefaultValue = false the id is always written, even when it is Guid.Empty;
        /// Deadline under "T" is handled the same way.
        /// </summary>
        private Guid licenseId;
        /// <summary>
        /// Identifier for the license.
        /// </summary>
        [GuidParameterType(Name = nameof(Properties.Resources.UserSubscriptionData_LicenseId),
                           ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "I")]
        public Guid LicenseId
        {
            get { return licenseId; }
            set { this.SetValue(licenseId, value, v => { licenseId = v; OnPropertyChanged("LicenseId"); }, "LicenseId"); }
        }
        /// <summary>
        /// Read-only mirror of LicenseId for the displayable-license interface; it has no
        /// DataMember attribute, so it is not serialized on its own.
        /// </summary>
        public Guid Identifier { get { return licenseId; } }

        /// <summary>
        /// A purchaser number of 0 is not written and reads back as 0.
        /// </summary>
        private int purchaserId;
        /// <summary>
        /// ID of the owner.
        /// </summary>
        [IntegerParameterType(Name = nameof(Properties.Resources.UserSubscriptionData_PurchaserId),
                              ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "B", EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(0)]
        public int PurchaserId
        {
            get { return purchaserId; }
            set { this.SetValue(purchaserId, value, v => { purchaserId = v; OnPropertyChanged("PurchaserId"); }, "PurchaserId"); }
        }

        private string product;
        /// <summary>
        /// ID of the product.
        /// </summary>
        [StringParameterType(Name = nameof(Properties.Resources.UserSubscriptionData_Product),
                             ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "P", EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string Product
        {
            get { return product; }
            set { this.SetValue(product, value, v => { product = v; OnPropertyChanged("Product"); }, "Product"); }
        }

        /// <summary>
        /// Serialized under "L"; LicenseType is also listed in GetKnownTypes.
        /// </summary>
        private LicenseType licenseType;
        /// <summary>
        /// License Type.
        /// </summary>
        [EnumByteParameterType(Name = nameof(Properties.Resources.UserSubscriptionData_Product),
                         ResourceType = typeof(Properties.Resources),
                         EnumType = typeof(LicenseType))]
        [DataMember(Name = "L", EmitDefaultValue = false)]
        public LicenseType LicenseType
        {
            get { return licenseType; }
            set { this.SetValue(licenseType, value, v => { licenseType = v; OnPropertyChanged("LicenseType"); }, "LicenseType"); }
        }

        private string features;
        /// <summary>
        /// Detailed features available.
        /// </summary>
        [StringParameterType(Name = nameof(Properties.Resources.UserSubscriptionData_Features),
                             ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "F", EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string Features
        {
            get { return features; }
            set { this.SetValue(features, value, v => { features = v; OnPropertyChanged("Features"); }, "Features"); }
        }

        /// <summary>
        /// Splits the text again on each read and returns a new array each time.
        /// </summary>
        public string[] FeatureArray
        {
            get
            {
                // Null features give null, while an empty string gives one empty entry; "A|B||C"
                // gives "A", "B", "", "C".
                if (features == null) { return null; }
                return features.Split(Separator);
            }
        }

        private DateTime deadline;
        /// <summary>
        /// Expiration date of the license.
        /// </summary>
        [DateTimeParameterType(Name = nameof(Properties.Resources.UserSubscriptionData_Deadline),
                               ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "T")]
        public DateTime Deadline
        {
            get { return deadline; }
            set { this.SetValue(deadline, value, v => { deadline = v; OnPropertyChanged("Deadline"); }, "Deadline"); }
        }

        private string deviceId;
        /// <summary>
        /// ID of the device on which the license applies.
        /// </summary>
        [StringParameterType(Name = nameof(Properties.Resources.UserSubscriptionData_DeviceId),
                             ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "D", EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string DeviceId
        {
            get { return deviceId; }
            set { this.SetValue(deviceId, value, v => { deviceId = v; OnPropertyChanged("DeviceId"); }, "DeviceId"); }
        }

        /// <summary>
        /// False is not written, so a missing member reads back as not revoked.
        /// </summary>
        private bool revoked;
        /// <summary>
        /// true if the license has been revoked.
        /// </summary>
        [BooleanParameterType(Name = nameof(Properties.Resources.UserSubscriptionData_Revoked),
                              ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "R", EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(false)]
        public bool Revoked
        {
            get { return revoked; }
            set { this.SetValue(revoked, value, v => { revoked = v; OnPropertyChanged("Revoked"); }, "Revoked"); }
        }



        #region Constructors

        /// <summary>
        /// Ctr.
        /// </summary>
        public UserSubscriptionData()
        {
            // Fields are set directly so that construction raises no change notifications; the
            // license type starts as Standard and the deadline as DateTime.MinValue.
            licenseId = Guid.Empty;
            purchaserId = 0;
            product = null;
            licenseType = LicenseType.Standard;
            features = null;
            deadline = DateTime.MinValue;
            deviceId = null;
            revoked = false;
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inEditable"></param>
        public UserSubscriptionData(IEditable inEditable)
            : base(inEditable)
        {
            licenseId = Guid.Empty;
            purchaserId = 0;
            product = null;
            licenseType = LicenseType.Standard;
            features = null;
            deadline = DateTime.MinValue;
            deviceId = null;
            revoked = false;
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inSubscriptionData"></param>
        public UserSubscriptionData(IUserSubscriptionData inSubscriptionData)
        {
            // Copies every field from any implementation; base state is not copied, and a null
            // argument throws.
            licenseId = inSubscriptionData.LicenseId;
            purchaserId = inSubscriptionData.PurchaserId;
            product = inSubscriptionData.Product;
            licenseType = inSubscriptionData.LicenseType;
            features = inSubscriptionData.Features;
            deadline = inSubscriptionData.Deadline;
            deviceId = inSubscriptionData.DeviceId;
            revoked = inSubscriptionData.Revoked;
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inSubscriptionData"></param>
        public UserSubscriptionData(UserSubscriptionData inSubscriptionData)
            : base(inSubscriptionData)
        {
            // Also passes the source to the base copy constructor, so base state is copied too;
            // this is the path Clone uses.
            licenseId = inSubscriptionData.licenseId;
            purchaserId = inSubscriptionData.purchaserId;
            product = inSubscriptionData.product;
            licenseType = inSubscriptionData.licenseType;
            features = inSubscriptionData.features;
            deadline = inSubscriptionData.deadline;
            deviceId = inSubscriptionData.deviceId;
            revoked = inSubscriptionData.revoked;
        }
        #endregion

        public override string ToString()
        {
            // Only id, product, type and deadline are shown; device id, features, purchaser and
            // revoked are left out.
            return licenseId.ToString() + " " + product + " " + licenseType.ToString() +  " " + deadline.ToString();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserSubscriptionData);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        #region Static methods

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IEquatable<UserSubscriptionData> Members

        public bool Equals(UserSubscriptionData other)
        {
            if (other == null) { return false; }

            // Checks fields in declaration order and returns false on the first mismatch.
            if (licenseId != other.licenseId) { return false; }
            if (purchaserId != other.purchaserId) { return false; }
            // Product, features and device id use ordinal comparison, so they must match exactly,
            // case included.
            if (!string.Equals(product, other.product, StringComparison.Ordinal)) { return false; }
            if (licenseType != other.licenseType) { return false; }
            if (!string.Equals(features, other.features, StringComparison.Ordinal)) { return false; }
            // Deadlines are compared through EqualsWithTol with tolerance 0.001 rather than
            // exactly.
            if (!deadline.EqualsWithTol(other.deadline, 0.001)) { return false; }
            if (!string.Equals(deviceId, other.deviceId, StringComparison.Ordinal)) { return false; }
            if (revoked != other.revoked) { return false; }

            // Base state is checked last, after all eight fields match.
            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        public override bool Equalise(Object inOther)
        {
            UserSubscriptionData otherObj = inOther as UserSubscriptionData;
            if (otherObj == null) { return false; }

            bool hasDiverged = false;

            // Each differing field is written through its setter, so each change raises its own
            // notification, and a new LicenseId also changes what Identifier returns.
            if (licenseId != otherObj.licenseId) { LicenseId = otherObj.licenseId; hasDiverged = true; }
            if (purchaserId != otherObj.purchaserId) { PurchaserId = otherObj.purchaserId; hasDiverged = true; }
            if (!string.Equals(product, otherObj.product, StringComparison.Ordinal)) { Product = otherObj.product; hasDiverged = true; }
            if (licenseType != otherObj.licenseType) { LicenseType = otherObj.licenseType; hasDiverged = true; }
            if (!string.Equals(features, otherObj.features, StringComparison.Ordinal)) { Features = otherObj.features; hasDiverged = true; }
            // A deadline within the 0.001 tolerance is left unchanged and is not counted as a
            // difference.
            if (!deadline.EqualsWithTol(otherObj.deadline, 0.001)) { Deadline = otherObj.deadline; hasDiverged = true; }
            if (!string.Equals(deviceId, otherObj.deviceId, StringComparison.Ordinal)) { DeviceId = otherObj.deviceId; hasDiverged = true; }
            if (revoked != otherObj.revoked) { Revoked = otherObj.revoked; hasDiverged = true; }

            return hasDiverged;
        }


        #endregion

        #region IKnownObject Members

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Produces a blank instance with the constructor defaults, such as Standard and
            // DateTime.MinValue.
            return () => new UserSubscriptionData();
        }

        public override Type[] GetKnownTypes()
        {
            // Lists the LicenseType enum alongside this type because a LicenseType member is
            // serialized.
            return new Type[] { typeof(UserSubscriptionData), typeof(LicenseType) };
        }
        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // Builds the copy through the concrete copy constructor, so base state is included.
            return new UserSubscriptionData(this);
        }
        #endregion
    }
}
