/*
 * Holds one user device record (friendly name, id and operating system) as an editable object that
 * raises a property-change notification when a setter stores a new value. Property setters hand
 * their store-and-notify lambda to SetValue, while constructors write fields directly. Equals
 * compares the three values field by field and then defers to the base class. Equalise pulls
 * differing values from another instance through the setters and reports whether anything changed.
 * The known-object members supply a type identifier and a factory for blank instances, and the
 * serializer's known types come from the application's known-object factory.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Base.Data
{
    /// <summary>
    /// POD for user's devices.
    /// </summary>
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public sealed class UserDeviceData : ObjectInEditable, IUserDeviceData
    {
        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for this type.
        /// </summary>
        static readonly Guid TypeIdentifier = new Guid("B5C46AFE-CECD-41A2-AF47-2A6AA0C378A3");

        /// <summary>
        /// Serialized under the short key "N", with Id under "I" and OperatingSystem under "S";
        /// data written under these keys only binds back while the names stay the same.
        /// </summary>
        private string friendlyName;
        /// <summary>
        /// Friendly name.
        /// </summary>
        [StringParameterType(Name = nameof(Properties.Resources.UserDeviceData_FriendlyName),
                             ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "N", EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string FriendlyName
        {
            get { return friendlyName; }
            // The field write and the notification happen only inside the lambda given to
            // SetValue, so writing the field directly skips the notification.
            set { this.SetValue(friendlyName, value, v => { friendlyName = v; OnPropertyChanged("FriendlyName"); }, "FriendlyName"); }
        }

        private string id;
        /// <summary>
        /// ID.
        /// </summary>
        [StringParameterType(Name = nameof(Properties.Resources.UserDeviceData_Id),
                             ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "I", EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string Id
        {
            get { return id; }
            set { this.SetValue(id, value, v => { id = v; OnPropertyChanged("Id"); }, "Id"); }
        }

        private string operatingSystem;
        /// <summary>
        /// Operating system.
        /// </summary>
        [StringParameterType(Name = nameof(Properties.Resources.UserDeviceData_OperatingSystem),
                             ResourceType = typeof(Properties.Resources))]
        [DataMember(Name = "S", EmitDefaultValue = false)]
        [System.ComponentModel.DefaultValue(null)]
        public string OperatingSystem
        {
            get { return operatingSystem; }
            set { this.SetValue(operatingSystem, value, v => { operatingSystem = v; OnPropertyChanged("OperatingSystem"); }, "OperatingSystem"); }
        }

        #region Constructors

        /// <summary>
        /// Ctr.
        /// </summary>
        public UserDeviceData()
        {
            // Fields are set directly so that construction raises no change notifications.
            friendlyName = null;
            id = null;
            operatingSystem = null;
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inEditable"></param>
        public UserDeviceData(IEditable inEditable)
            : base(inEditable)
        {
            friendlyName = null;
            id = null;
            operatingSystem = null;
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inDeviceData"></param>
        public UserDeviceData(IUserDeviceData inDeviceData)
        {
            // Copies only the three values from any implementation; base state is not copied, and
            // a null argument throws.
            friendlyName = inDeviceData.FriendlyName;
            id = inDeviceData.Id;
            operatingSystem = inDeviceData.OperatingSystem;
        }

        /// <summary>
        /// Ctr.
        /// </summary>
        /// <param name="inDeviceData"></param>
        public UserDeviceData(UserDeviceData inDeviceData)
            : base(inDeviceData)
        {
            // Also passes the source to the base copy constructor, so base state is copied too;
            // this is the path Clone uses.
            friendlyName = inDeviceData.friendlyName;
            id = inDeviceData.id;
            operatingSystem = inDeviceData.operatingSystem;
        }
        #endregion

        public override string ToString()
        {
            // Null fields become empty text, so "Tablet", null and "42" give "Tablet  42".
            return friendlyName + " " + operatingSystem + " " + id;
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a UserDeviceData becomes null and so compares unequal.
            return Equals(obj as UserDeviceData);
        }

        public override int GetHashCode()
        {
            // Returns the runtime identity hash of this instance, whatever its field values.
            return RuntimeHelpers.GetHashCode(this);
        }

        public bool IsContained(IList<IUserDeviceData> inDevices)
        {
            // Matches on Id alone with a case-sensitive ordinal comparison, so ids "ab" and "AB"
            // differ, two null Ids match, an empty list gives false and a null list throws.
            foreach (var data_i in inDevices)
            {
                if (string.Equals(data_i.Id, this.Id, StringComparison.Ordinal))
                {
                    return true;
                }
            }

            return false;
        }

        #region Static methods

        /// <summary>
        /// Named by the KnownType attribute; it returns every type registered with the known-object
        /// factory, so it needs ApplicationContext.Current to be set whenever the serializer asks
        /// for known types.
        /// </summary>
        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region IEquatable<UserDeviceData> Members

        public bool Equals(UserDeviceData other)
        {
            if (other == null) { return false; }

            // Name and operating system use the current culture, while Id uses ordinal comparison,
            // so only Id is matched exactly by character code.
            if (!string.Equals(friendlyName, other.friendlyName, StringComparison.CurrentCulture)) { return false; }
            if (!string.Equals(id, other.id, StringComparison.Ordinal)) { return false; }
            if (!string.Equals(operatingSystem, other.operatingSystem, StringComparison.CurrentCulture)) { return false; }

            // Base state is checked last, after all three values match.
            return base.Equals(other);
        }

        #endregion

        #region IEqualisable Members

        public override bool Equalise(Object inOther)
        {
            var otherObj = inOther as UserDeviceData;
            if (otherObj == null) { return false; }

            bool hasDiverged = false;

            // Each differing value is assigned through its property, so each change raises its own
            // notification; a null or differently typed argument changes nothing and returns
            // false.
            if (!string.Equals(friendlyName, otherObj.friendlyName, StringComparison.CurrentCulture)) { FriendlyName = otherObj.friendlyName; hasDiverged = true; }
            if (!string.Equals(id, otherObj.id, StringComparison.Ordinal)) { Id = otherObj.id; hasDiverged = true; }
            if (!string.Equals(operatingSystem, otherObj.operatingSystem, StringComparison.CurrentCulture)) { OperatingSystem = otherObj.operatingSystem; hasDiverged = true; }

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
            // Produces a blank instance through the parameterless constructor.
            return () => new UserDeviceData();
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(UserDeviceData) };
        }
        #endregion

        #region ICloneable Members

        public override object Clone()
        {
            // Builds the copy through the concrete copy constructor, so base state is included.
            return new UserDeviceData(this);
        }
        #endregion
    }
}
